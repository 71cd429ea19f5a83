/// <summary>
/// 相机状态
/// </summary>
public enum CamState
{
    /// <summary>
    /// Read by CamearController.FixedUpdate. StarController moves stars only in FlyOne.
    /// </summary>
    Wait,       //等待
    Strike,     //被击中时
    Crack,      //开裂时
    Follow,     //跟随碎片
    FlyOne,     //开始飞行
    FlyTwo,     //开始回归
}
