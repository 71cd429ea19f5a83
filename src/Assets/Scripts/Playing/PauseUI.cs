/*
 * Runs the in-game pause panel: continue, replay, home and a sound toggle. Each exit button sets
 * mSkip, plays feedback, hides the panel and the native banner, then uses Invoke to run its second
 * half (Continue, StartGame or Home) after m_FadeAnimationDuration. Replay and home share one
 * teardown: reset the playing animations, stop the coroutine on GameMgr, hide the playing UI and
 * show the shade. Replay then restarts a round, while home resets the level and opens the start
 * UI. The sound icon always follows AudioController.Inst.IsAudioOn, with sprite index 0 for on and
 * 1 for off.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;

/// <summary>
/// 暂停界面的展示脚本
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class PauseUI : UIPlane
{

    public Sprite[] m_SoundSprite;						// 背景音乐开关按钮图片数组
    public Image m_SoundImage;							// 背景音乐开关图片展示
    /// <summary>
    /// The three exit buttons set this, and only OnShow clears it. After one exit, every button
    /// here, the audio toggle included, is ignored until the panel opens again.
    /// </summary>
    private bool mSkip;                                 // 防止连击

    /// <summary>
    /// Delay in seconds handed to Invoke. The second half of each exit runs this long after the
    /// click, while the shade covers the screen.
    /// </summary>
    private float m_FadeAnimationDuration = 0.5f;       // 界面过渡的时间

    void Start()
    {
        // m_SoundSprite needs at least two entries. Index 0 means sound on and index 1 means off,
        // and AudioBtn_OnClick and OnShow use the same mapping.
        if (AudioController.Inst.IsAudioOn)
        {
            m_SoundImage.sprite = m_SoundSprite[0];
        }
        else
        {
            m_SoundImage.sprite = m_SoundSprite[1];
        }
    }

    /// <summary>
    /// 继续按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 继续按钮点击事件
    public void ContinueBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        mSkip = true;
        AudioController.Inst.PlayButtonAudio();				// 播放按钮反馈音效
        AudioController.Inst.PlayBackgroundAudio();			// 开启背景音效

        AnalysisMgr.Inst.OnUIEvent("UI:Pause_Continue");	// 统计

        Hide();
        IxlatorIAPSDK.hideNativeBanner();
        // Invoke finds the method by its name string, so renaming Continue would break this call
        // without a compile error.
        Invoke("Continue", m_FadeAnimationDuration);        // 设置时间间隔
    }
    /// <summary>
    /// 继续游戏
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 继续游戏
    private void Continue()
    {
        // The pause state is cleared only here, after the delay, so gameplay stays paused while
        // the panel fades out.
        GameMgr.Inst.ApplicationPause(false);			// 继续游戏 暂停状态统一修改
        AnimatorController.Inst.Continue();				// Guidance对象动画继续
    }
    /// <summary>
    /// 重抛按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 重抛按钮点击事件
    public void RepeatBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        mSkip = true;
        AudioController.Inst.PlayButtonAudio();				// 播放按钮反馈音效
        AnalysisMgr.Inst.OnUIEvent("UI:Pause_Replay");		// 统计

        AudioController.Inst.StopBackgroundAudio();			// 关闭背景音效
        AudioController.Inst.PlayBackgroundAudio();			// 开启背景音效

        // Set to false before the teardown so the round stays stopped during the fade. StartGame
        // sets it back to true.
        GameMgr.Inst.GameStart = false;						// 游戏暂停

        Hide();
        IxlatorIAPSDK.hideNativeBanner();
        AnimatorController.Inst.PlayingAniReset();			// Guidance和Player动画重置  （此处表示tips*一直在，重抛缩放不对）

        AnimatorController.Inst.PlayerAniPlay(1);           
        // 关闭星球最后一张图的协程
        GameMgr.Inst.mStopCoroutine();
        UIController.Inst.m_PlayingUI.Hide();
        AnimatorController.Inst.GuidanceAniOneReset();		// Guidance重置

        // Shows the transition cover. StartGame is invoked after the same delay, so the round
        // restarts behind it.
        ShadeShow();					// start界面background重置
        Invoke("StartGame", m_FadeAnimationDuration);
    }
    private void StartGame()
    {
        UIController.Inst.m_PlayingUI.Show();
        GameMgr.Inst.GameStart = true;						// 开启游戏
        // The playing UI and GameStart are restored first. Then the level data is reset before
        // StartRound, so the new round begins from fresh values.
        Reset();
        GameMgr.Inst.StartRound();
    }
    /// <summary>
    /// 重抛 相关数值重置
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 相关数值重置
    private void Reset()
    {
        // Shared by replay and home. Both reach it only through Invoke, after the fade delay.
        GameMgr.Inst.LevelReset();                          // 重置数据   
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
        AudioController.Inst.PlayButtonAudio();				// 播放按钮反馈音效
        AnalysisMgr.Inst.OnUIEvent("UI:Pause_Home");		// 统计

        AudioController.Inst.StopBackgroundAudio();			// 关闭背景音效

        GameMgr.Inst.GameStart = false;						// 游戏暂停

        Hide();
        IxlatorIAPSDK.hideNativeBanner();
        AnimatorController.Inst.PlayingAniReset();			// Guidance和Player动画重置
        AnimatorController.Inst.PlayerAniPlay(1);
        // 关闭星球最后一张图的协程
        GameMgr.Inst.mStopCoroutine();
        UIController.Inst.m_PlayingUI.Hide();
        AnimatorController.Inst.GuidanceAniOneReset();		// Guidance重置

        ShadeShow();										// start界面background

        Invoke("Home", m_FadeAnimationDuration);
    }
    private void Home()
    {
        // Unlike StartGame, this path leaves GameStart false, so gameplay stays stopped while the
        // start UI is shown.
        Reset();											// playing界面的数据重置
        UIController.Inst.m_StartUI.Show();
    }
    /// <summary>
    /// 背景音乐开关按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 背景音乐开关按钮点击事件
    public void AudioBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        // Turning sound off stops the music only if it is playing. Turning it on first sets the
        // flag, so the feedback sound can play. Music restarts only when GameStart is true and
        // Pause equals 1, the same factor SliderController multiplies the slider step by.
        if (AudioController.Inst.IsAudioOn)
        {
            AudioController.Inst.IsAudioOn = false;
            m_SoundImage.sprite = m_SoundSprite[1];
            if (AudioController.Inst.m_BackgroundAudio.isPlaying)						// 根据背景音乐的开关关闭贴图的播放
            {
                AudioController.Inst.StopBackgroundAudio();
            }
        }
        else
        {
            AudioController.Inst.IsAudioOn = true;
            m_SoundImage.sprite = m_SoundSprite[0];
            AudioController.Inst.PlayButtonAudio();										// 打开声音时 播放按钮反馈音效
            if (GameMgr.Inst.GameStart && GameMgr.Inst.Pause == 1)						// 满足条件下的播放背景音乐的播放
            {
                AudioController.Inst.PlayBackgroundAudio();
            }
        }
        // Each toggle is logged and written through ConfigHelper.SeveConfig, so the choice
        // persists.
        AnalysisMgr.Inst.OnUIEvent("UI:Pause_Sound");									// 统计
        ConfigHelper.SeveConfig();
    }
    /// <summary>
    /// 界面显示的逻辑
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    protected override void OnShow()
    {
        // Clearing mSkip re-enables the buttons on every open. The icon is refreshed because the
        // settings panel can also change the sound flag.
        base.OnShow();
        mSkip = false;
        showNativeBanner();
        if (AudioController.Inst.IsAudioOn)
        {
            m_SoundImage.sprite = m_SoundSprite[0];
        }
        else
        {
            m_SoundImage.sprite = m_SoundSprite[1];
        }

    }

	/// <summary>
	/// The banner appears only when no-ads has not been bought. Each exit button hides it again.
	/// </summary>
	private void showNativeBanner(){
		if (!Shop.Inst.IsNoAds) {
			IxlatorIAPSDK.showNativeBanner ();
		}
	}
}
