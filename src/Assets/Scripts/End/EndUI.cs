using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面的展示脚本
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class EndUI : UIPlane
{
    public Text m_TotalScoreText;                       // 本轮总得分
    public Text m_BestScoreText;                        // 当前模式最高分
    private bool mSkip;                                 // 防止连击

    private float m_FadeAnimationDuration = 0.5f;       // 界面过渡的时间

    /// <summary>
    /// 界面显示的逻辑：得分、最高分、新纪录与音效，并保存存档
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    protected override void OnShow()
    {
        base.OnShow();
        // Cleared on every show. The first button press sets it, and repeats are ignored until the
        // next show.
        mSkip = false;

        int best, oldBest;
        // Level takes precedence over LongLevel, and neither flag means Endless. This matches
        // StartUI's mode flags.
        if (GameMgr.Inst.LevelStart)
        {
            best = GameData.Inst.LevelBestScore;
            oldBest = GameData.Inst.OldLevelBestScore;
        }
        else if (GameMgr.Inst.LongLevelStart)
        {
            best = GameData.Inst.LongLevelBestScore;
            oldBest = GameData.Inst.OldLongLevelBestScore;
        }
        else
        {
            best = GameData.Inst.BestScore;
            oldBest = GameData.Inst.OldBestScore;
        }
        m_TotalScoreText.text = RoundData.Inst.TotalScore.ToString();
        m_BestScoreText.text = best.ToString();

        AudioController.Inst.StopBackgroundAudio();
        if (GameMgr.Inst.Win)
        {
            AudioController.Inst.PlayWinAudio();
        }
        else
        {
            AudioController.Inst.PlayFailAudio();
        }
        AudioController.Inst.PlayEndAudio();
        AudioController.Inst.PlayScore_Audio();
        AnimatorController.Inst.GradeAniPlay();                 // 结算动画
        // PlayGradeAudio plays only while GameStart is false.
        AudioController.Inst.PlayGradeAudio();

        // Strictly greater: tying the old best is not a record.
        if (RoundData.Inst.TotalScore > oldBest)                // 打破纪录：新纪录动画、音效与分享截图
        {
            AnimatorController.Inst.NewBestAniPlay();
            AudioController.Inst.PlayNewBestAudio();
            GameMgr.Inst.TakeScreenShot();
        }
        else
        {
            AnimatorController.Inst.NewBestAniInit();
        }
        ConfigHelper.SeveConfig();
    }

    /// <summary>
    /// Home按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function Home按钮点击事件
    public void HomeBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        mSkip = true;
        AudioController.Inst.PlayButtonAudio();             // 播放按钮反馈音效
        AnalysisMgr.Inst.OnUIEvent("UI:End_Home");          // 统计

        // Hidden at once. The named method runs after the fade, so the string must match a method
        // name.
        Hide();
        ShadeShow();
        Invoke("Home", m_FadeAnimationDuration);
    }
    private void Home()
    {
        GameMgr.Inst.LevelReset();                          // 重置数据
        UIController.Inst.m_StartUI.Show();
    }
    /// <summary>
    /// 重玩按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 重玩按钮点击事件
    public void ReplayBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        mSkip = true;
        AudioController.Inst.PlayButtonAudio();             // 播放按钮反馈音效
        AnalysisMgr.Inst.OnUIEvent("UI:End_Replay");        // 统计

        Hide();
        ShadeShow();
        Invoke("StartGame", m_FadeAnimationDuration);
    }
    private void StartGame()
    {
        AudioController.Inst.PlayBackgroundAudio();
        UIController.Inst.m_PlayingUI.Show();
        GameMgr.Inst.GameStart = true;                      // 开启游戏
        GameMgr.Inst.LevelReset();
        GameMgr.Inst.StartRound();
    }
}
