/*
 * Drives the home-screen panel, with its mode-start buttons and its social, rating, share,
 * leaderboard, no-ads and settings buttons. Start and OnShow read the saved best scores to lock or
 * unlock the long-level and endless modes, and they mirror that result into GameMgr flags. Each
 * button handler returns early while mSkip is set. The three start handlers set mSkip, record the
 * chosen mode in GameMgr, and hide the panel. They then schedule StartPlane at 0.5 s and StartGame
 * at m_FadeAnimationDuration. StartGame clears mSkip, shows the playing UI and starts the round.
 */
using UnityEngine;
using UnityEngine.UI;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;

public class StartUI : UIPlane
{
    /// <summary>
    /// Index 0 is shown until the button's first click is recorded in GameData, and index 1 is
    /// shown afterwards.
    /// </summary>
    public Sprite[] m_FacebookImageArray;
    public Sprite[] m_GradeImageArray;

    /// <summary>
    /// Index 0 is the locked look and index 1 is the unlocked look.
    /// </summary>
    public Sprite[] m_LongLevelImageArray;
    public Sprite[] m_EndlessImageArray;

    public Button m_LongLevel;
    public Button m_Endless;

    /// <summary>
    /// This is deactivated whenever Shop reports that no-ads is already owned, and nothing in this
    /// class turns it back on.
    /// </summary>
    public GameObject m_NoAdsButton;

    public Image m_LongLevelImage;
    public Image m_EndlessImage;

    public Image m_FacebookImage;
    public Image m_GradeImage;

    /// <summary>
    /// The start and settings handlers set this to true, so later taps are ignored during the
    /// transition. StartGame or OnShow clears it.
    /// </summary>
    bool mSkip;

    /// <summary>
    /// Delay in seconds before StartGame runs. It must stay above the 0.5 s used for StartPlane so
    /// that the start plane is gone before play begins.
    /// </summary>
    private float m_FadeAnimationDuration = 1.0f;

    private void Start()
    {
        m_LongLevel.gameObject.SetActive(true);
        m_Endless.transform.parent.gameObject.SetActive(true);

        // A negative LevelBestScore locks both later modes. For example, LevelBestScore 12 with
        // LongLevelBestScore -1 unlocks long-level and leaves endless locked. Disabling the Button
        // component keeps the object visible but ignores clicks.
        if (GameData.Inst.LevelBestScore < 0)
        {
            m_LongLevel.enabled = false;
            m_LongLevelImage.sprite = m_LongLevelImageArray[0];

            m_Endless.enabled = false;
            // The endless icon itself is hidden, and the locked sprite goes on the Image of its
            // parent.
            m_EndlessImage.gameObject.SetActive(false);
            m_EndlessImage.transform.parent.GetComponent<Image>().sprite = m_EndlessImageArray[0];

            GameMgr.Inst.LongLevel_on = false;
            GameMgr.Inst.Endless_on = false;
        }
        else
        {
            m_LongLevel.enabled = true;
            m_LongLevelImage.sprite = m_LongLevelImageArray[1];

            GameMgr.Inst.LongLevel_on = true;

            if (GameData.Inst.LongLevelBestScore < 0)
            {
                m_Endless.enabled = false;
                m_EndlessImage.gameObject.SetActive(false);
                m_EndlessImage.transform.parent.GetComponent<Image>().sprite = m_EndlessImageArray[0];

                GameMgr.Inst.Endless_on = false;
            }
            else
            {
                m_Endless.enabled = true;
                m_EndlessImage.gameObject.SetActive(true);
                m_EndlessImage.transform.parent.GetComponent<Image>().sprite = m_EndlessImageArray[1];

                GameMgr.Inst.Endless_on = true;
            }
        }

        if (GameData.Inst.FacebookOnClick)
        {
            m_FacebookImage.sprite = m_FacebookImageArray[1];
        }
        else
        {
            m_FacebookImage.sprite = m_FacebookImageArray[0];
        }

        if (GameData.Inst.GradeOnClick)
        {
            m_GradeImage.sprite = m_GradeImageArray[1];
        }
        else
        {
            m_GradeImage.sprite = m_GradeImageArray[0];
        }

        if (Shop.Inst.IsNoAds)
        {
            m_NoAdsButton.SetActive(false);
        }
    }

    /// <summary>
    /// The purchase is only requested when no-ads is not yet owned, but the analytics event is
    /// logged on every tap.
    /// </summary>
    public void AdsBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }

        AudioController.Inst.PlayButtonAudio();
        if (!Shop.Inst.IsNoAds)
        {
            Shop.Inst.NoAds();
        }
        AnalysisMgr.Inst.OnUIEvent("UI:Home_NoAds");
    }

    /// <summary>
    /// The first tap opens the Facebook page, swaps the icon and persists the flag. Every later tap
    /// opens Instagram instead.
    /// </summary>
    public void FaceBookBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }

        AudioController.Inst.PlayButtonAudio();
        if (GameData.Inst.FacebookOnClick)
        {
            IxlatorIAPSDK.instagram("tallafens");
        }
        else
        {
            IxlatorIAPSDK.faceBook("ixlatorstudios", "YOUR_FACEBOOK_PAGE_ID");

            AnalysisMgr.Inst.OnUIEvent("UI:Home_FaceBook");

            m_FacebookImage.sprite = m_FacebookImageArray[1];
            GameData.Inst.FacebookOnClick = true;
            // The flag is saved immediately so that the swapped icon and the switch to Instagram
            // survive a restart.
            ConfigHelper.SeveConfig();
        }
    }

    public void ShareBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }

        AudioController.Inst.PlayButtonAudio();
        string t = GetShareText();

        string imgpath = "cloud_ball.png";

        string titil2 = Shop.Inst.AppName;

        imgpath = ShopScreenShotUtil.GetPicturePath();

        // Sends the localized text with the score, the screenshot path, the app name and the app
        // id to the SDK share call.
        IxlatorIAPSDK.shareApp(t, imgpath, titil2, Shop.Inst.AppID);

        AnalysisMgr.Inst.OnUIEvent("UI:Home_Share");

    }

    public void RankBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }

        AudioController.Inst.PlayButtonAudio();

        IxlatorIAPSDK.showGameCenter();

        AnalysisMgr.Inst.OnUIEvent("UI:Home_Rank");
    }
    /// <summary>
    /// Works like the Facebook button: the first tap shows the rating prompt and marks the flag,
    /// and later taps open the store.
    /// </summary>
    public void GradeBtn_Onclick()
    {
        if (mSkip)
        {
            return;
        }

        AudioController.Inst.PlayButtonAudio();

        if (GameData.Inst.GradeOnClick)
        {
            AnalysisMgr.Inst.OnUIEvent("UI:Home_moregames");
            IxlatorIAPSDK.openStore();
        }
        else
        {
            IxlatorIAPSDK.showRateApp("YOUR_ANDROID_PACKAGE_ID", "YOUR_APP_STORE_ID");
            AnalysisMgr.Inst.OnUIEvent("UI:Home_Rate");

            m_GradeImage.sprite = m_GradeImageArray[1];
            GameData.Inst.GradeOnClick = true;
            ConfigHelper.SeveConfig();
        }
    }

    /// <summary>
    /// Returns if the settings panel is already open. mSkip stays true after this, and only OnShow
    /// clears it when this panel is shown again.
    /// </summary>
    public void SetBtn_OnClick()
    {
        if (UIController.Inst.m_SetUI.gameObject.activeInHierarchy)
        {
            return;
        }

        if(mSkip)
        {
            return;
        }

        mSkip = true;

        AudioController.Inst.PlayButtonAudio();
        AnimatorController.Inst.UIBackgroundStarAniOnePlay();

        Hide();

        UIController.Inst.m_SetUI.Show();
    }

    /// <summary>
    /// LevelStart true with LongLevelStart false selects the normal level mode for GameMgr.
    /// </summary>
    public void LevelStartBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }

        mSkip = true;

        AudioController.Inst.PlayButtonAudio();

        AnalysisMgr.Inst.OnUIEvent("UI:Home_LevelStart");

        GameMgr.Inst.LevelStart = true;
        GameMgr.Inst.LongLevelStart = false;

        ShadeShow();
        Hide();
        // Both calls name their targets by string, so renaming StartPlane or StartGame silently
        // breaks the transition.
        Invoke("StartPlane", 0.5f);
        Invoke("StartGame", m_FadeAnimationDuration);
    }

    public void LongLevelStartBtn_OnClick()
    {
        if (mSkip)
        {
            return;
        }
        mSkip = true;

        AudioController.Inst.PlayButtonAudio();

        AnalysisMgr.Inst.OnUIEvent("UI:Home_LongLevelStart");

        // The flags are the reverse of the level-start handler: LongLevelStart is true and
        // LevelStart is false.
        GameMgr.Inst.LongLevelStart = true;
        GameMgr.Inst.LevelStart = false;

        ShadeShow();
        Hide();
        Invoke("StartPlane", 0.5f);
        Invoke("StartGame", m_FadeAnimationDuration);
    }

    public void EndlessStartBtn_OnClick()
    {
        if(mSkip)
        {
            return;
        }

        mSkip = true;

        AudioController.Inst.PlayButtonAudio();

        AnalysisMgr.Inst.OnUIEvent("UI:Home_EndlessLevelStart");

        // Both flags false is what separates endless mode from the other two start handlers.
        GameMgr.Inst.LevelStart = false;
        GameMgr.Inst.LongLevelStart = false;

        Hide();
        ShadeShow();
        Invoke("StartPlane", 0.5f);
        Invoke("StartGame", m_FadeAnimationDuration);
    }

    /// <summary>
    /// Runs 0.5 s after a start tap and deactivates the start plane. OnShow reactivates it later.
    /// </summary>
    private void StartPlane()
    {
        UIController.Inst.m_StartPlane.SetActive(false);
    }

    /// <summary>
    /// Runs after the fade delay. It clears mSkip, shows the playing UI, starts the round, and then
    /// raises GameStart, which stops the background stars from moving and spawning.
    /// </summary>
    private void StartGame()
    {
        AudioController.Inst.PlayBackgroundAudio();
        mSkip = false;
        UIController.Inst.m_PlayingUI.Show();
        GameMgr.Inst.StartRound();
        GameMgr.Inst.GameStart = true;
    }

    /// <summary>
    /// Reactivates the start plane that StartPlane turned off, and it does so before the base show.
    /// It then repeats the unlock and icon logic from Start, so scores saved since the last showing
    /// take effect.
    /// </summary>
    protected override void OnShow()
    {
        if(UIController.Inst.m_StartPlane.activeInHierarchy == false)
        {
            UIController.Inst.m_StartPlane.SetActive(true);
        }
        base.OnShow();

        mSkip = false;

        if (GameData.Inst.LevelBestScore < 0)
        {
            m_LongLevel.enabled = false;
            m_LongLevelImage.sprite = m_LongLevelImageArray[0];

            m_Endless.enabled = false;
            m_EndlessImage.gameObject.SetActive(false);
            m_EndlessImage.transform.parent.GetComponent<Image>().sprite = m_EndlessImageArray[0];

            GameMgr.Inst.LongLevel_on = false;
            GameMgr.Inst.Endless_on = false;
        }
        else
        {
            m_LongLevel.enabled = true;
            m_LongLevelImage.sprite = m_LongLevelImageArray[1];

            GameMgr.Inst.LongLevel_on = true;

            if (GameData.Inst.LongLevelBestScore < 0)
            {
                m_Endless.enabled = false;
                m_EndlessImage.gameObject.SetActive(false);
                m_EndlessImage.transform.parent.GetComponent<Image>().sprite = m_EndlessImageArray[0];

                GameMgr.Inst.Endless_on = false;
            }
            else
            {
                m_Endless.enabled = true;
                m_EndlessImage.gameObject.SetActive(true);
                m_EndlessImage.transform.parent.GetComponent<Image>().sprite = m_EndlessImageArray[1];

                GameMgr.Inst.Endless_on = true;
            }
        }

        if (GameData.Inst.FacebookOnClick)
        {
            m_FacebookImage.sprite = m_FacebookImageArray[1];
        }
        else
        {
            m_FacebookImage.sprite = m_FacebookImageArray[0];
        }

        if (GameData.Inst.GradeOnClick)
        {
            m_GradeImage.sprite = m_GradeImageArray[1];
        }
        else
        {
            m_GradeImage.sprite = m_GradeImageArray[0];
        }

        if (Shop.Inst.IsNoAds)
        {
            m_NoAdsButton.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the highest of the three best scores. With BestScore 40, LevelBestScore 55 and
    /// LongLevelBestScore 0, the else branch gives 55. With LongLevelBestScore 70 instead, the
    /// first branch gives max(40, max(70, 55)) = 70.
    /// </summary>
    private string GetShareText()
    {
        string tmpScore;
        if (GameData.Inst.LongLevelBestScore != 0)
        {
            tmpScore = Mathf.Max(GameData.Inst.BestScore, GameData.Inst.LongLevelBestScore > GameData.Inst.LevelBestScore ? GameData.Inst.LongLevelBestScore : GameData.Inst.LevelBestScore).ToString();
        }
        else
        {
            tmpScore = (GameData.Inst.LevelBestScore > GameData.Inst.BestScore ? GameData.Inst.LevelBestScore : GameData.Inst.BestScore).ToString();
        }

        string temp = Localization.GetText("Text_Start_Share");
         // The localized template marks the spot for the score with "**".
         temp = temp.Replace("**", tmpScore);
        return temp;
    }
}
