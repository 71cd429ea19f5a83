/*
 * Runs the in-play HUD for a strike. The strike button stores the slider force, moves the game
 * from WAVE to STRIKE and starts the attack animation. The Spine event and completion callbacks
 * attached in Start then play sound and effects by force band, switch the camera, trigger planet
 * wear and restore the player animation. Score, force and total-score readouts count up in
 * coroutines that tick at fixed intervals, while the real round total is written to RoundData at
 * once. mTotalScore and mExtraScore are shared between these coroutines and the text methods, and
 * EvaluateText prints whatever bonus the last score computation stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine;
using Spine.Unity;

/// <summary>
/// PlayingUI相关展示的脚本
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class PlayingUI : UIPlane
{

    public Text m_ScoreText;                                    // 本轮单次得分
    public Text m_TotalScoreText;                               // 总得分
    public Text m_CountText;                                    // Tips: 已经磨碎的星球总数
    public Text m_PlayerForceText;                              //Tips: 力度

    public OutlineEx m_OutlineEx;
    public Text m_EvaluateText;
    public Sprite[] m_EvaluateSprite;
    public Image m_EvaluateImage;

    /// <summary>
    /// Counts every Spine event from the player animation, whether or not an attack is playing;
    /// OnShow clears it.
    /// </summary>
    private int mCount;                                         // 打击状态的Event事件触发的次数计数
    /// <summary>
    /// Total currently displayed; the total-score count-up starts from it, and it moves to
    /// RoundData's total only after that animation has begun.
    /// </summary>
    private int mTotalScore;									// 初始 总得分

    /// <summary>
    /// Bonus part of the last computed score, filled through ScoreCompute's ref parameter and
    /// printed by EvaluateText.
    /// </summary>
    private int mExtraScore;                                    // 单次得分
    void Start()
    {
        // The effect object is enabled around the subscriptions and disabled again, so it starts
        // hidden; state_Complete_Effect hides it after each effect ends.
        AnimatorController.Inst.m_EffectAni.gameObject.SetActive(true);
		AnimatorController.Inst.m_PlayerAni.state.Event += state_Event;							//打击状态的Event事件监听
		AnimatorController.Inst.m_PlayerAni.state.Complete += state_Complete;						//当前播放结束执行的方法
		AnimatorController.Inst.m_EffectAni.state.Complete += state_Complete_Effect;					// 打击状态特效

        AnimatorController.Inst.m_EffectAni.gameObject.SetActive(false);
    }
    /// <summary>
    /// Effect_*动画播放结束时隐藏特效
    /// </summary>
    /// <remarks>
    /// @param trackEntry 特效动画
    /// @internal
    /// </remarks>
    /// @function Effect_*动画播放结束时隐藏特效
    private void state_Complete_Effect(TrackEntry trackEntry)
    {
        AnimatorController.Inst.m_EffectAni.gameObject.SetActive(false);
    }
    /// <summary>
    /// Action_*打击状态结束要做的事情
    /// </summary>
    /// <remarks>
    /// @param trackEntry 打击状态(Action_*)
    /// @internal
    /// </remarks>
    /// @function Action_*打击状态结束要做的事情
    private void state_Complete(TrackEntry trackEntry)
    {
        if (AnimatorController.Inst.PlayerAniAttack)
        {
            // Invoke looks the method up by name, so renaming ActionRecover silently stops this
            // recovery half a second later.
            Invoke("ActionRecover", 0.5f);
        }
        // Checked independently of the attack flag, so both branches can run for the same
        // completion.
        if (AnimatorController.Inst.PlayerAniAttackEnd)
        {
            AnimatorController.Inst.PlayerAniPlay(1);							// 切换为Wait动作
        }
    }
    /// <summary>
    /// Action_*打击状态Event触发事件
    /// </summary>
    /// <remarks>
    /// @param trackEntry 打击状态(Action_*)
    /// @param e 当前状态下触发Event的运行次数
    /// @internal
    /// </remarks>
    /// @function Action_*打击状态Event触发事件
    private void state_Event(TrackEntry trackEntry, Spine.Event e)
    {
        mCount++;                                                               // 计数 
        // Every fifth event flags a background change and restarts the count, so events 5, 10 and
        // 15 each set it.
        if (mCount >= 5)                                                        // Event事件第五次触发
        {
            GameMgr.Inst.BackGroundChange = true;								// 切换背景图片
            mCount = 0;															// 重置计数
        }
        if (AnimatorController.Inst.PlayerAniAttack)                            // 打击状态
        {
            // An exact match is possible because StrikeBtn_OnClick snaps any force above 0.999 to
            // 1.
            if (GameMgr.Inst.PlayerForce == 1)                                  // 第四颗
            {
                // 判断力度不等 播放对应音效
                GameMgr.Inst.m_SliderCon.SliderFull();
                AudioController.Inst.PlayStrikeAudio_1();
                AnimatorController.Inst.effectAniPlay(0);						// 播放对应的特效
                AnimatorController.Inst.UIShakeAniPlay();						// 播放光圈的动画
            }
            else
            {
                // 判断力度不等 播放对应音效
                if (GameMgr.Inst.PlayerForce >= 0.9f)
                {
                    AudioController.Inst.PlayStrikeAudio_2();
                    AnimatorController.Inst.effectAniPlay(1);					// 播放对应的特效
                }
                else if (GameMgr.Inst.PlayerForce >= 0.8f)
                {
                    // Reached for forces from 0.8 up to below 0.9, e.g. 0.85, which fails the 0.9
                    // test above and gets effect 2.
                    AudioController.Inst.PlayStrikeAudio_2();
                    AnimatorController.Inst.effectAniPlay(2);					// 播放对应的特效
                }
                else if (GameMgr.Inst.PlayerForce >= 0.7f)
                {
                    AudioController.Inst.PlayStrikeAudio_2();
                    AnimatorController.Inst.effectAniPlay(3);					// 播放对应的特效
                }
                else
                {
                    // Below 0.7 only the weaker strike sound plays and no effect is shown.
                    AudioController.Inst.PlayStrikeAudio_3();
                }

            }
            // Camera, object animations and planet wear follow every strike whatever its band;
            // wear is skipped until GameStart is set.
            GameMgr.Inst.m_Camear.camState = CamState.Strike;					// 摄像机切换状态
            AnimatorController.Inst.ObjectAniPlay();							// 所有动画播放
            if (GameMgr.Inst.GameStart)
            {
                GameMgr.Inst.PlanetTear();										// 天体磨损状态数值计算
            }
        }
    }
    /// <summary>
    /// 击打按钮的点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 击打按钮的点击事件
    public void StrikeBtn_OnClick()
    {
        // Taps outside the WAVE state are ignored, and the state changes to STRIKE below, so a
        // second tap here cannot start another strike.
        if (GameMgr.Inst.PlayingState == PlayingState.WAVE)						// 点击符合条件
        {
            float value = GameMgr.Inst.m_SliderCon.Value;                       // 获取力度

            // 木有Story -- 第一关第一颗
            if (GameData.Inst.LevelBestScore <= 0 && GameMgr.Inst.LevelStart
                && GameMgr.Inst.DestroyCount == 0 && value < GameMgr.Inst.NormForce)
            {
                // First-level tutorial case: with no best score and nothing destroyed yet, a force
                // under NormForce only replays the guidance and leaves the state at WAVE so the
                // player can retry.
                AudioController.Inst.PlayButtonAudio();
                AnimatorController.Inst.m_Guidance_2AniPlay();
                return;
            }
            GameMgr.Inst.PlayingState = PlayingState.STRIKE;					// 修改状态
            GameMgr.Inst.PlayerForce = value;									// 获取力度给PlayerForce变量 

            // Snaps near-full force to exactly 1 so the == 1 checks in state_Event and
            // EvaluateText match the perfect case.
            if(GameMgr.Inst.PlayerForce > 0.999){
                GameMgr.Inst.PlayerForce = 1;
                AnimatorController.Inst.PerfectAniPlay();						// 播放“Perfect”Tips动画
                AudioController.Inst.PlayPerfect_Audio();
            }
            // A force within 0.001 below NormForce is raised to it, e.g. NormForce 0.75 and slider
            // 0.7495 become 0.75, so the NormForce tests in EvaluateText pass.
            if (GameMgr.Inst.NormForce - GameMgr.Inst.PlayerForce < 0.001f
                 && GameMgr.Inst.NormForce > GameMgr.Inst.PlayerForce)
            {
                GameMgr.Inst.PlayerForce = GameMgr.Inst.NormForce;				// （由于滑块会小于均衡线，用来接收 判断） （面向4颗星球的，其他处的变量有其他用处）
            }

            // The rest of the strike runs from the Spine event and completion callbacks attached
            // in Start.
            AnimatorController.Inst.PlayerAniPlay(2);							// 修改Animator中parameter参数，切换玩家的动作
        }
    }
    /// <summary>
    /// 暂停按钮的点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 暂停按钮的点击事件
    public void PauseBtn_OnClick()
    {
        AudioController.Inst.PlayButtonAudio();				// 播放按钮反馈音效

        AudioController.Inst.PauseBackgroundAudio();		// 暂停背景音乐
        AnalysisMgr.Inst.OnUIEvent("UI:Playing_Pause");     // 统计

        // Game logic and animations are frozen before the pause plane is shown.
        GameMgr.Inst.ApplicationPause(true);				// 暂停游戏
        AnimatorController.Inst.Pause();					// 动画暂停，调用Pause方法
        UIController.Inst.m_PauseUI.Show();
    }
    /// <summary>
    /// 根据idle动画协程执行Wait动作
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 根据idle动画协程执行Wait动作
    private void ActionRecover()
    {
        // Reached only through the delayed Invoke in state_Complete.
        AnimatorController.Inst.PlayerAniPlay(3);
    }
    /// <summary>
    /// 获得的得分信息的动态显示
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 判断当前力度与得分的关系
    private IEnumerator DoUpdateScoreText()
    {
        mExtraScore = 0;                                // 得分
        // ScoreCompute returns the score and writes the bonus into mExtraScore, which is zeroed
        // first.
        int score = GameMgr.Inst.ScoreCompute(ref mExtraScore);
        float increment = score * 0.08f;
        // Steps are 8% of the score but at least 1, e.g. 500 counts up by 40 and finishes in 13
        // ticks with the last one clamped, while 10 rises by 1 each tick.
        increment = increment < 1 ? 1 : increment;
        float startScore = 0;
        // The round total is stored right away, while mTotalScore still holds the old value that
        // the total count-up starts from.
        RoundData.Inst.TotalScore = mTotalScore + score;
        // A score of zero or less skips the loop and leaves the previous text.
        while (startScore < score)
        {
            startScore += increment;
            if (startScore > score)
            {
                startScore = score;
            }
            m_ScoreText.text = ((int)startScore).ToString() + "pts";
            yield return new WaitForSeconds(0.035f);
        }

        // The total animates only after this count-up has finished.
        UpdateTotalScoreText();
    }
    /// <summary>
    /// Tips: 已经磨碎的星球总数的显示
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 已经磨碎的星球总数的显示
    public void DestroyCountText(int destroycount)
    {
        // LevelStart is checked before LongLevelStart, so the goal of 10 wins if both are set;
        // otherwise the goal is shown as unlimited.
        if (GameMgr.Inst.LevelStart)
            m_CountText.text = destroycount.ToString() + "/10";
        else if (GameMgr.Inst.LongLevelStart)
            m_CountText.text = destroycount.ToString() + "/30";
        else
            m_CountText.text = destroycount.ToString() + "/∞";
    }

    /// <summary>
    /// 评价Tips，换贴图
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 评价Tips
    public void EvaluateText()
    {
        m_EvaluateText.text = "+" + mExtraScore.ToString() + "pts";

        // Needs at least four sprites: index 0 for exact full force, 1 or 2 for forces of at least
        // 0.9 or 0.7 that also reach NormForce, and 3 otherwise, e.g. 0.92 with NormForce 0.95
        // gets 3.
        if (GameMgr.Inst.PlayerForce == 1)
        {
            m_EvaluateImage.sprite = m_EvaluateSprite[0];
        }
        else if (GameMgr.Inst.PlayerForce >= 0.9f && GameMgr.Inst.PlayerForce >= GameMgr.Inst.NormForce)
        {
            m_EvaluateImage.sprite = m_EvaluateSprite[1];
        }
        else if (GameMgr.Inst.PlayerForce >= 0.7f && GameMgr.Inst.PlayerForce >= GameMgr.Inst.NormForce)
        {
            m_EvaluateImage.sprite = m_EvaluateSprite[2];
        }
        else
        {
            m_EvaluateImage.sprite = m_EvaluateSprite[3];
        }
    }

    /// <summary>
    /// 判断当前力度与得分的关系 正常力度
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 力度显示
    public void UpdatePlayerForceText()
    {
        // Coroutines cannot run on an inactive object, so the animation is skipped while the HUD
        // is hidden.
        if (this.gameObject.activeInHierarchy)
            StartCoroutine(DoUpdatePlayerForceText());
    }

    /// <summary>
    /// 判断当前力度与得分的关系 正常力度
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 判断当前力度与得分的关系
    public IEnumerator DoUpdatePlayerForceText()
    {
        // Force becomes a truncated percentage, e.g. 0.756 gives 75, counted up in steps of 8%
        // with a minimum of 1, here 6 per tick.
        int pleyerForce = (int)(GameMgr.Inst.PlayerForce * 100);
        float increment = pleyerForce * 0.08f;
        increment = increment < 1 ? 1 : increment;
        float startForce = 0;

        m_PlayerForceText.text = "0%";
        while (startForce < pleyerForce)
        {
            startForce += increment;
            if (startForce > pleyerForce)
            {
                startForce = pleyerForce;
            }
            m_PlayerForceText.text = ((int)startForce).ToString() + "%";

            // The outline tint moves linearly from (155, 255, 73) at 0% to (255, 33, 0) at 100% in
            // 0–255 units as the count rises.
            m_OutlineEx.effectColor = new Color((155 + startForce) / 255, ((255 - 2.22f * startForce) / 255), ((73 - 0.73f * startForce) / 255));
            yield return new WaitForSeconds(0.035f);
        }
    }
    
    /// <summary>
    /// 获得的得分信息的动态（调用）显示
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 动态的显示得分信息
    public void UpdateScoreText()
    {
        if (this.gameObject.activeInHierarchy)
            StartCoroutine(DoUpdateScoreText());
    }
    /// <summary>
    /// 获得的得分信息的动态显示
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 动态显示总分
    private IEnumerator DoUpdateTotalScoreText()
    {
        int newTotalScore = RoundData.Inst.TotalScore;
        if (newTotalScore > mTotalScore)
        {
            // The gain is counted up in steps of 7% with a minimum of 1, e.g. 1000 to 1500 climbs
            // 35 per tick; no gain means no animation.
            float increment = (newTotalScore - mTotalScore) * 0.07f;
            increment = increment < 1 ? 1 : increment;
            float totalScore = mTotalScore;
            while (totalScore < newTotalScore)
            {
                totalScore += increment;
                if (totalScore > newTotalScore)
                {
                    totalScore = newTotalScore;
                }
                m_TotalScoreText.text = ((int)totalScore).ToString();
                yield return new WaitForSeconds(0.04f);
            }
        }
    }
    /// <summary>
    /// 获得的得分信息的动态（方法调用）显示
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 动态的显示总分
    public void UpdateTotalScoreText()
    {
        // StartCoroutine runs the coroutine up to its first yield at once, so it captures the old
        // mTotalScore before the next line replaces it; on an inactive object only the final total
        // is written.
        if (this.gameObject.activeInHierarchy)
            StartCoroutine(DoUpdateTotalScoreText());
        mTotalScore = RoundData.Inst.TotalScore;
        m_TotalScoreText.text = mTotalScore.ToString();
    }
    /// <summary>
    /// 总分重置
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 总分重置
    public void Reset()
    {
        // Clears only the displayed total; RoundData is not touched here.
        mTotalScore = 0;
        m_TotalScoreText.text = "0";
    }
    /// <summary>
    /// 判断UI界面隐藏时要做的事情
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 判断UI界面隐藏时要做的事情
    protected override void OnHide()
    {
        base.OnHide();
    }
    /// <summary>
    /// 判断UI界面开始显示时要做的事情
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 判断UI界面开始显示时要做的事情
    protected override void OnShow()
    {
        // Restarts the five-event background cadence and the destroyed count for the new round.
        mCount = 0;
        base.OnShow();
        DestroyCountText(0);

        // 第一关第一颗
        if (GameMgr.Inst.LevelStart && GameData.Inst.LevelBestScore <= 0)
        {
            // Tutorial animations play only on the first level while no best score exists.
            AnimatorController.Inst.GuidanceAniOnePlay();					// 滑块左右移动引导
            AnimatorController.Inst.PerfectTxtAniPlay();					// 播放“Too early”和“Perfect”Tips中文字的动画效果
        }
    }
}
