using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滑块运动相关逻辑
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class SliderController : MonoBehaviour
{
    public GameObject m_NormForceSgin;                  // 均衡线
    public Slider m_Slider;                             // 滑块

    private int WaveDirection;							// 方向控制
    private float mValue;								// 滑块
    private float posDifference;						// 均衡线和初始位置切换差值
    private Vector3 velocity = Vector3.zero;			// 大小初始化为0
    public float Value									// 转属性
    {
        get
        {
            // Returns the raw mValue, which can lie slightly outside 0..1 by one step; the Slider
            // itself clamps what it shows.
            return mValue;
        }
    }
    private Vector3 mStartPos;							// 初始位置

    void Awake()
    {
    }

    void Start()
    {
        mStartPos = m_NormForceSgin.transform.localPosition;									// 获得均衡线的相对位置
        // Initial distance guess. ResetSlider replaces it with the measured distance to the
        // target.
        posDifference = GameMgr.Inst.NormForce * 1000f;											// 获得差值

        mValue = 0.0f;
        WaveDirection = 1;
    }
    void FixedUpdate()
    {
        // Runs per fixed tick, so the wave speed does not depend on frame rate.
        StateJudge();
    }
    /// <summary>
    /// 游戏状态切换（STRIKE/WAVE/FLY/WAIT）
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 游戏状态切换
    void StateJudge()
    {
        switch (GameMgr.Inst.PlayingState)
        {
            case PlayingState.STRIKE:
                break;
            case PlayingState.WAVE:
                Wave();
                break;
            case PlayingState.FLY:
                NormForceSginPos();
                break;
            case PlayingState.WAIT:
                break;
        }
    }
    /// <summary>
    /// 滑块的运动(包含方向)
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 滑块的运动
    void Wave()
    {
        //方向判断
        if (mValue >= 1.0f)
        {
            // The direction flips only once a bound is reached or passed, so mValue can overshoot
            // 1 or dip below 0 by one step.
            WaveDirection = -1;
        }
        else if (mValue <= 0.0f)
        {
            WaveDirection = 1;
        }
        //滑块运动（ 步进随当前滑块值变化 * 常量0.02f * 暂停状态）
        mValue += WaveDirection * ((GameMgr.Inst.ForceWaveSpeed - 0.2f) * mValue + 0.2f) * 0.02f * GameMgr.Inst.Pause;
        // The step above is ((ForceWaveSpeed - 0.2) * mValue + 0.2) * 0.02 * Pause, so speed grows
        // with the value. With ForceWaveSpeed 1.2 it is 0.004 at 0 and 0.024 at 1. Pause 0 freezes
        // the slider.
        m_Slider.value = mValue;															// 获取当前力度值 赋值，滑块移动
    }
    /// <summary>
    /// 滑块过冲满值
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 滑块过冲满值
    public void SliderFull()
    {
        // Sets only the displayed value; mValue is left unchanged.
        m_Slider.value = 1;
    }
    /// <summary>
    /// 滑块运动速度的重置
    /// 防止单次运动结束是。3-”WAIT“切换为“STRIKE”时速度继续改变
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    public void ResetSlider()
    {
        if (GameMgr.Inst.PlayingState == PlayingState.WAIT)
        {
            // Outside WAIT the line keeps its current position, and the distance below is measured
            // from there.
            m_NormForceSgin.transform.localPosition = mStartPos;							// 均衡线相对坐标重置
        }
        mValue = 0;
        m_Slider.value = 0;

        // 重载以后 当前均衡线坐标和初始坐标的差值
        posDifference = Mathf.Abs(m_NormForceSgin.transform.localPosition.y - GameMgr.Inst.mNormForceSginPos.y);
    }
    /// <summary>
    /// 均衡线的运动
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 均衡线的运动
    private void NormForceSginPos()
    {
        // 目标坐标差值
        m_NormForceSgin.transform.localPosition = Vector3.MoveTowards(m_NormForceSgin.transform.localPosition,
            GameMgr.Inst.mNormForceSginPos, posDifference * 0.1f);
    }
}
