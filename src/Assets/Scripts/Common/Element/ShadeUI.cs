using UnityEngine;

/// <summary>
/// 用于背景动作的播放
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class ShadeUI : UIPlane                                         // 主要用于界面过渡的黑幕效果
{
    public Animator m_Ani;
    /// <summary>
    /// 界面显示的逻辑
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    protected override void OnShow()
    {
        base.OnShow();
        // Fires "Start" on every showing, so the Animator must define a trigger with exactly this
        // name.
        m_Ani.SetTrigger("Start");
    }
    /// <summary>
    /// 界面隐藏的逻辑
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    public void ShadeUIHide()
    {
        // Deactivates the object directly rather than going through Hide.
        this.gameObject.SetActive(false);
    }
}
