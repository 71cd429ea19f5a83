using UnityEngine;

/// <summary>
/// 用于控制动画的播放的脚本
/// </summary>
/// <remarks>
/// @description :playing界面中动画的播放 <br/>
/// @internal 添加播放动画控制的方法
/// </remarks>
public class EndlessAni : MonoBehaviour
{
    private Animator mAni;   //本脚本控制的动画

    // Use this for initialization
    void Start()
    {
        mAni = this.GetComponent<Animator>();
        if (GameMgr.Inst.Endless_on)
        {
            mAni.SetTrigger("Wait");
        }
    }
    /// <summary>
    /// 播放默认状态
    /// </summary>
    /// @function 播放默认状态
    public void WaitPlay()
    {
        if (GameMgr.Inst.Endless_on)
        {
            mAni.SetTrigger("Wait");
        }
    }
}
