/*
 * Runs the settings panel: a persisted sound toggle, purchase restore, a back button to the start
 * screen, and link buttons that call the SDK. Only BackBtn_OnClick sets mSkip; the other buttons
 * just check it, and OnShow clears it. Unlike the pause panel, the toggle here changes only the
 * flag, the icon and the saved config, and never starts or stops the background music. The icon
 * uses the same mapping: sprite 0 for on, 1 for off.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.IAP;

/// <summary>
/// 设置界面的展示脚本
/// </summary>
/// <remarks>
/// @internal
/// </remarks>
public class SetUI : UIPlane
{
    public Sprite[] m_SoundSprite;								// 背景音乐开关按钮图片数组
    public Image m_SoundImage;									// 背景音乐开关图片展示
    /// <summary>
    /// Set only by BackBtn_OnClick and cleared in OnShow. Once back is pressed, the toggle and link
    /// buttons do nothing until the panel opens again.
    /// </summary>
    private bool mSkip;											// 防止连击

    void Start()
    {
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
    /// Has no mSkip guard, so it still reaches the SDK after back has been pressed, and repeated
    /// taps each call restore.
    /// </summary>
    public void RestoreBtn_OnClick()
    {
        AudioController.Inst.PlayButtonAudio();
        IxlatorIAPSDK.restorePurchase();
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
        // Only the flag and the icon change here. Background music is left alone, while PauseUI's
        // toggle also stops or resumes it.
        if (AudioController.Inst.IsAudioOn)
        {
            AudioController.Inst.IsAudioOn = false;
            m_SoundImage.sprite = m_SoundSprite[1];
        }
        else
        {
            AudioController.Inst.IsAudioOn = true;
            m_SoundImage.sprite = m_SoundSprite[0];
            AudioController.Inst.PlayButtonAudio();										// 打开声音时 播放按钮反馈音效
        }
        AnalysisMgr.Inst.OnUIEvent("UI:Settings_Sound");								// 统计
        ConfigHelper.SeveConfig();
    }
    /// <summary>
    /// 返回按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 返回按钮点击事件
    public void BackBtn_OnClick()
    {
        // Checked before mSkip, so an ignored click does not lock the panel and a later back press
        // still works.
        if (UIController.Inst.m_StartUI.gameObject.activeInHierarchy)						// 防止游戏在进入当前界面立刻由动画判断跳转到Start界面
        {
            return;
        }
        if (mSkip)																			// 防连击
        {
            return;
        }
        mSkip = true;
        AudioController.Inst.PlayButtonAudio();												// 播放按钮反馈音效

        AnalysisMgr.Inst.OnUIEvent("UI:Setting_Back");										// 统计
        // The start-screen background animation resumes before the start UI is shown, so it is
        // already running when that UI appears.
        AnimatorController.Inst.UIBackgroundStarAniTwoPlay();								// star界面background动画继续

        Hide();
        UIController.Inst.m_StartUI.Show();
    }
    /// <summary>
    /// Facebook官方链接按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function Facebook官方链接按钮点击事件
    public void FaceBookBtn_OnCDlick()
    {
        // The link buttons check mSkip but never set it, so each repeated tap calls the SDK and
        // logs the event again.
        if (mSkip)
        {
            return;
        }
        AudioController.Inst.PlayButtonAudio();												// 播放按钮反馈音效
        IxlatorIAPSDK.faceBook("studio_example", "000000000000000");						// 跳转官网

        AnalysisMgr.Inst.OnUIEvent("UI:Settings_Facebook");									// 统计
    }
    /// <summary>
    /// Twitter官方链接按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function Twitter官方链接按钮点击事件
    public void TwitterBtn_OnCDlick()
    {
        if (mSkip)
        {
            return;
        }
        AudioController.Inst.PlayButtonAudio();												// 播放按钮反馈音效
        IxlatorIAPSDK.twitter("team_example");											// 跳转官网

        AnalysisMgr.Inst.OnUIEvent("UI:Settings_Twitter");									// 统计
    }
    /// <summary>
    /// Instagram官方链接按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function Instagram官方链接按钮点击事件
    public void InstagramBtn_OnCDlick()
    {
        if (mSkip)
        {
            return;
        }
        AudioController.Inst.PlayButtonAudio();												// 播放按钮反馈音效
        IxlatorIAPSDK.twitter("team_example");											// 跳转官网

        AnalysisMgr.Inst.OnUIEvent("UI:Settings_Instagram");								// 统计
    }
    /// <summary>
    /// 邮箱链接按钮点击事件
    /// </summary>
    /// <remarks>
    /// @internal
    /// </remarks>
    /// @function 邮箱链接按钮点击事件
    public void EmailBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        AudioController.Inst.PlayButtonAudio();												// 播放按钮反馈音效
        IxlatorIAPSDK.emailTo("contact@studio.example", "CrazyStriker_Feedback");		// 邮箱反馈

        AnalysisMgr.Inst.OnUIEvent("UI:Settings_Email");									// 统计
    }
    /// <summary>
    /// Same reset as PauseUI.OnShow. mSkip is cleared and the icon is re-synced, since the pause
    /// panel can change the sound flag in between.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        mSkip = false;
        if (AudioController.Inst.IsAudioOn)
        {
            m_SoundImage.sprite = m_SoundSprite[0];
        }
        else
        {
            m_SoundImage.sprite = m_SoundSprite[1];
        }
    }
}
