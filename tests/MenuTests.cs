/*
 * Menu and button flows driven by text commands on TestGame, which name a handler to click,
 * seconds to wait, or a drag, key or app event. Results are read from the screens shown, GameMgr
 * state, saved values and the SDK lines collected in game.Log. The flows cover pause, continue,
 * replay and home from the pause screen, the settings screen, the no-ads purchase, the social and
 * share buttons, the mode scroller, the interstitial count over eight endless rounds, and the exit
 * wall on Escape.
 */
using System.IO;
using System.Linq;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Starts level mode and waits for WAVE, the state in which the pause and app-event tests
    /// begin.
    /// </summary>
    static TestGame InRound()
    {
        var game = new TestGame();
        game.Run("click StartUI.LevelStartBtn_OnClick");
        game.WaitUntil(() => GameMgr.Inst.PlayingState == PlayingState.WAVE);
        return game;
    }

    [Fact]
    public void PauseFreezesTheRoundThenContinueReplayAndHome()
    {
        var game = InRound();
        game.Run("click PlayingUI.PauseBtn_OnClick");
        float slider = GameMgr.Inst.m_SliderCon.Value;
        game.Run("wait 1");
        // Pause reads 0 while the pause screen is up and 1 again after Continue. The slider value
        // copied just before must not change during the paused second.
        Assert.Equal(0, GameMgr.Inst.Pause);
        Assert.True(game.Shown(UIController.Inst.m_PauseUI));
        Assert.Equal(slider, GameMgr.Inst.m_SliderCon.Value);

        game.Run("click PauseUI.ContinueBtn_OnClick");
        // The checks after Continue wait 0.6 s, so the round is expected to run again within that
        // time.
        game.Run("wait 0.6");
        Assert.Equal(1, GameMgr.Inst.Pause);
        Assert.False(game.Shown(UIController.Inst.m_PauseUI));
        Assert.NotEqual(slider, GameMgr.Inst.m_SliderCon.Value);

        game.StrikeHit();
        // One hit brings LevelNum to 1, so the Repeat check below can see it reset to 0 with the
        // count back at "0/10".
        game.WaitUntil(() => GameMgr.Inst.LevelNum == 1);
        game.Run("click PlayingUI.PauseBtn_OnClick");
        game.Run("click PauseUI.RepeatBtn_OnClick");
        game.WaitUntil(() => GameMgr.Inst.PlayingState == PlayingState.WAVE && GameMgr.Inst.GameStart);
        Assert.Equal(0, GameMgr.Inst.LevelNum);
        Assert.Equal("0/10", UIController.Inst.m_PlayingUI.m_CountText.text);

        game.Run("click PlayingUI.PauseBtn_OnClick");
        // The pause screen's audio button saves the same "Sound" value as the settings screen.
        game.Run("click PauseUI.AudioBtn_OnClick");
        Assert.Equal("False", game.Saved("Sound"));
        game.Run("click PauseUI.HomeBtn_OnClick");
        // Home needs the wait before the start screen shows; the round then drops back to no game
        // and WAIT.
        game.Run("wait 1");
        Assert.True(game.Shown(UIController.Inst.m_StartUI));
        Assert.False(GameMgr.Inst.GameStart);
        Assert.Equal(PlayingState.WAIT, GameMgr.Inst.PlayingState);
    }

    [Fact]
    public void SettingsToggleAndSaveSoundAndReachTheSdk()
    {
        var game = new TestGame();
        game.Run("click StartUI.SetBtn_OnClick");
        Assert.True(game.Shown(UIController.Inst.m_SetUI));
        game.Run("click SetUI.AudioBtn_OnClick");
        // Each click flips the sound flag and saves it as "True" or "False", so two clicks return
        // it to on.
        Assert.False(AudioController.Inst.IsAudioOn);
        Assert.Equal("False", game.Saved("Sound"));
        game.Run("click SetUI.AudioBtn_OnClick");
        Assert.Equal("True", game.Saved("Sound"));

        // Handler names such as FaceBookBtn_OnCDlick are used as the code spells them.
        game.Run("click SetUI.FaceBookBtn_OnCDlick");
        game.Run("click SetUI.TwitterBtn_OnCDlick");
        game.Run("click SetUI.EmailBtn_OnClick");
        game.Run("click SetUI.RestoreBtn_OnClick");
        Assert.Contains("IxlatorIAPSDK.faceBook(studio_example, 000000000000000)", game.Log);
        Assert.Contains("IxlatorIAPSDK.twitter(team_example)", game.Log);
        Assert.Contains("IxlatorIAPSDK.emailTo(contact@studio.example, CrazyStriker_Feedback)", game.Log);
        Assert.Contains("IxlatorIAPSDK.restorePurchase()", game.Log);
        // Restore only logs the request; without a paid answer from the store IsNoAds stays false.
        Assert.False(Shop.Inst.IsNoAds);

        game.Run("click SetUI.BackBtn_OnClick");
        Assert.True(game.Shown(UIController.Inst.m_StartUI));
        Assert.False(game.Shown(UIController.Inst.m_SetUI));
    }

    [Fact]
    public void NoAdsStaysUnpaidUnlessTheStoreAnswersPaid()
    {
        var game = new TestGame();
        game.Run("click StartUI.AdsBtn_OnClick");
        // While AnswerPaid is unset, the purchase call is logged with the no-ads product id and a
        // 0, but no-ads stays off and its button stays visible.
        Assert.Contains("IxlatorIAPSDK.purchase(com.example.crazystriker.noads, 0)", game.Log);
        Assert.False(Shop.Inst.IsNoAds);
        Assert.True(UIController.Inst.m_StartUI.m_NoAdsButton.activeSelf);

        // With AnswerPaid set, the second click goes through. After 0.1 s no-ads is on and saved
        // under "IsNoADS", the banner is hidden and the button is gone.
        IxlatorIAPSDK.AnswerPaid = true;
        game.Run("click StartUI.AdsBtn_OnClick");
        game.Run("wait 0.1");
        Assert.True(Shop.Inst.IsNoAds);
        Assert.Equal("True", game.Saved("IsNoADS"));
        Assert.Contains("IxlatorIAPSDK.hideBanner()", game.Log);
        Assert.False(UIController.Inst.m_StartUI.m_NoAdsButton.activeSelf);
    }

    [Fact]
    public void FacebookGradeAndRankButtons()
    {
        var game = new TestGame();
        var start = UIController.Inst.m_StartUI;
        game.Run("click StartUI.FaceBookBtn_OnClick");
        game.Run("click StartUI.GradeBtn_Onclick");
        // The first Facebook and grade clicks open the page and the rating dialog, and save a flag
        // for each. They also switch the Facebook image to its second sprite.
        Assert.Contains("IxlatorIAPSDK.faceBook(ixlatorstudios, YOUR_FACEBOOK_PAGE_ID)", game.Log);
        Assert.Contains("IxlatorIAPSDK.showRateApp(YOUR_ANDROID_PACKAGE_ID, YOUR_APP_STORE_ID)", game.Log);
        Assert.Equal("True", game.Saved("FacebookOnClick"));
        Assert.Equal("True", game.Saved("GradeOnClick"));
        Assert.Same(start.m_FacebookImageArray[1], start.m_FacebookImage.sprite);

        game.Run("click StartUI.FaceBookBtn_OnClick");
        game.Run("click StartUI.GradeBtn_Onclick");
        game.Run("click StartUI.RankBtn_OnClick");
        // With both flags saved, the same two buttons log Instagram and the store page instead, so
        // the Facebook page is requested only once.
        Assert.Contains("IxlatorIAPSDK.instagram(tallafens)", game.Log);
        Assert.Contains("IxlatorIAPSDK.openStore()", game.Log);
        Assert.Contains("IxlatorIAPSDK.showGameCenter()", game.Log);
        Assert.Single(game.Log, line => line.StartsWith("IxlatorIAPSDK.faceBook"));
    }

    [Fact]
    public void ShareSendsTheBestScoreTextAndTheBundledPicture()
    {
        var game = TestGame.WithBests(120, 300);
        game.Run("click StartUI.ShareBtn_OnClick");

        // The shared picture is the capture file under the game's data directory, and its first
        // four bytes must be the PNG signature.
        string picture = Path.Combine(game.DataDir, ShopScreenShotUtil.CAPTURE_FILE_NAME);
        // The localized template's "**" is replaced by 300, the second of the two bests given to
        // WithBests.
        Assert.Contains("IxlatorIAPSDK.shareApp(I scored 300 points in Crazy Striker! Can you beat me?, " + picture + ", Crazy Striker, com.example.crazystriker)", game.Log);
        byte[] png = File.ReadAllBytes(picture);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
    }

    [Fact]
    public void ModeButtonHidesTheStartPlane()
    {
        var game = new TestGame();
        game.Run("click StartUI.LevelStartBtn_OnClick");
        Assert.True(UIController.Inst.m_StartPlane.activeSelf);
        // The start plane is still up right after the click and is hidden by 0.55 s.
        game.Run("wait 0.55");
        Assert.False(UIController.Inst.m_StartPlane.activeSelf);
    }

    [Fact]
    public void ScrollerMovesBetweenModesAndShowsTheLock()
    {
        var game = new TestGame();
        var scroll = game.Host.Scene.ScrollRect;
        var scroller = game.Host.Scene.Scroll;

        // The scroller has three rests, at 0, 0.5 and 1. One right click reaches the middle one,
        // where a fresh game shows the lock.
        game.Run("click StartUIScroll.RightBtn_OnClick");
        game.Run("wait 1");
        Assert.Equal(0.5f, scroll.horizontalNormalizedPosition);
        Assert.True(scroller.mLock.activeSelf);

        // A drag to 0.9 settles on 1 within a second. The right arrow then shows sprite 0 of
        // m_ArrowsImageArray.
        game.Run("drag 0.9");
        game.Run("wait 1");
        Assert.Equal(1f, scroll.horizontalNormalizedPosition);
        Assert.True(scroller.mLock.activeSelf);
        Assert.Same(scroller.m_ArrowsImageArray[0], scroller.m_Right.sprite);

        // Two left clicks return to 0, the first mode, which shows no lock.
        game.Run("click StartUIScroll.LeftBtn_OnClick");
        game.Run("click StartUIScroll.LeftBtn_OnClick");
        game.Run("wait 1");
        Assert.Equal(0f, scroll.horizontalNormalizedPosition);
        Assert.False(scroller.mLock.activeSelf);
    }

    [Fact]
    public void InterstitialAfterEveryFourthGameUnlessNoAds()
    {
        var game = TestGame.WithBests(50, 80);
        game.Run("click StartUI.EndlessStartBtn_OnClick");
        // The ad count is taken over the whole log. Rounds 1 to 3 expect none and round 4 expects
        // one. Rounds 5 to 8 still expect only one, because no-ads is switched on at round 5, so
        // the ad due after round 8 never comes.
        for (int round = 1; round <= 8; round++)
        {
            if (round == 5)
                Shop.Inst.IsNoAds = true;
            game.StrikeShort();
            game.WaitUntil(() => game.Shown(UIController.Inst.m_EndUI));
            // The 0.6 s wait after the end screen appears gives the interstitial time to be
            // logged.
            game.Run("wait 0.6");
            Assert.Equal(round >= 4 ? 1 : 0, game.Log.Count(line => line == "IxlatorIAPSDK.showBigAd()"));
            game.Run("click EndUI.ReplayBtn_OnClick");
        }
    }

    [Fact]
    public void EscapeShowsTheExitWallThatQuits()
    {
        var game = new TestGame();
        game.Run("key Escape");
        // Escape both logs the exit-wall call and sets the host's Quit flag.
        Assert.Contains("IxlatorIAPSDK.ShowAppWallExit()", game.Log);
        Assert.True(game.Host.Quit);
    }

    [Fact]
    public void AdsAndTheAppGoingToTheBackgroundPauseTheRound()
    {
        var game = InRound();
        // The "resume" event logs an interstitial and leaves the round paused with the pause
        // screen up. The "pause" event below pauses the same way, with no ad.
        game.Run("resume");
        Assert.Contains("IxlatorIAPSDK.showBigAd()", game.Log);
        Assert.Equal(0, GameMgr.Inst.Pause);
        Assert.True(game.Shown(UIController.Inst.m_PauseUI));

        game.Run("click PauseUI.ContinueBtn_OnClick");
        game.Run("wait 0.6");
        Assert.Equal(1, GameMgr.Inst.Pause);
        game.Run("pause");
        Assert.Equal(0, GameMgr.Inst.Pause);
        Assert.True(game.Shown(UIController.Inst.m_PauseUI));
    }
}
