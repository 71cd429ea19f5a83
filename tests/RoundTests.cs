/*
 * Whole rounds played through TestGame: a level-mode win, the long level's planet order, an
 * endless round ended by a short strike, the first-level guidance that refuses a short strike,
 * ScoreCompute's branches, and replay from the end screen. Results are read from GameMgr,
 * RoundData and GameData, from screen texts and saved values, and from audio and animation state.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void WinningLevelSettlesTheBestAndOpensLongLevel()
    {
        var game = new TestGame();
        game.Run("click StartUI.LevelStartBtn_OnClick");
        // After PlayToWin the count reads "10/10" and the playing screen is hidden. As this is the
        // first win, the round total becomes the level best, both on the end screen and in saved
        // data.
        game.PlayToWin();

        Assert.True(GameMgr.Inst.Win);
        Assert.Equal("10/10", UIController.Inst.m_PlayingUI.m_CountText.text);
        Assert.False(game.Shown(UIController.Inst.m_PlayingUI));
        int total = RoundData.Inst.TotalScore;
        Assert.True(total > 0);
        Assert.Equal(total, GameData.Inst.LevelBestScore);
        Assert.Equal(total.ToString(), UIController.Inst.m_EndUI.m_TotalScoreText.text);
        Assert.Equal(total.ToString(), game.Saved("LevelBestScore"));
        Assert.True(AudioController.Inst.m_WinAudio.isPlaying);
        // The new-best animation runs its "tan chu" state, and the screenshot written for sharing
        // must hold more than 100 bytes.
        Assert.Equal("tan chu", AnimatorController.Inst.m_NewBestAni.AnimationState.Current.Animation.Name);
        Assert.True(new System.IO.FileInfo(ShopScreenShotUtil.GetPicturePath()).Length > 100);

        game.Run("click EndUI.HomeBtn_OnClick");
        game.Run("wait 1");
        // Going home resets the round total to 0 and unlocks the long level.
        Assert.True(game.Shown(UIController.Inst.m_StartUI));
        Assert.True(UIController.Inst.m_StartUI.m_LongLevel.enabled);
        Assert.True(GameMgr.Inst.LongLevel_on);
        Assert.Equal(0, RoundData.Inst.TotalScore);
    }

    [Fact]
    public void LongLevelTakesThePlanetsInOrder()
    {
        var game = TestGame.WithBests(50, -1);
        game.Run("click StartUI.LongLevelStartBtn_OnClick");
        // Each hit moves to the next planet: the count reads "n/30" and NormForce takes m_Forces
        // from m_PlantArray at that index.
        for (int planet = 1; planet <= 3; planet++)
        {
            game.StrikeHit();
            game.WaitUntil(() => GameMgr.Inst.PlanetNum == planet && GameMgr.Inst.PlayingState == PlayingState.WAVE);
            Assert.Equal(planet + "/30", UIController.Inst.m_PlayingUI.m_CountText.text);
            Assert.Equal(GameMgr.Inst.m_PlantArray[planet].m_Forces, GameMgr.Inst.NormForce);
        }
        // Planet 2 has a detail: its parts came from the prefab at Resources "Detail/Detail_1".
        Assert.Equal("LeftDetail", GameMgr.Inst.m_PlanetOne.m_LeftChild.GetChild(0).name);
        Assert.Equal("Halo", GameMgr.Inst.m_PlanetOne.m_HaloChild.GetChild(0).name);
        // The halo sprite is tinted with m_HeloColor of planet 2.
        Color halo = GameMgr.Inst.m_PlanetOne.m_HaloChild.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color;
        Assert.Equal(GameMgr.Inst.m_PlantArray[2].m_HeloColor, halo);
    }

    [Fact]
    public void EndlessRunsUntilAStrikeFallsShortAndSavesTheBest()
    {
        var game = TestGame.WithBests(50, 80);
        game.Run("click StartUI.EndlessStartBtn_OnClick");
        game.StrikeHit();
        game.WaitUntil(() => GameMgr.Inst.LevelNum == 1 && GameMgr.Inst.PlayingState == PlayingState.WAVE);
        Assert.Equal("1/∞", UIController.Inst.m_PlayingUI.m_CountText.text);
        // After one hit the count reads "1/∞", and PlanetNum modulo 10 must fall between 0 and 3.
        Assert.InRange(GameMgr.Inst.PlanetNum % 10, 0, 3);

        game.StrikeShort();
        game.WaitUntil(() => game.Shown(UIController.Inst.m_EndUI));
        Assert.True(GameMgr.Inst.End);
        Assert.True(AudioController.Inst.m_FailAudio.isPlaying);
        int total = RoundData.Inst.TotalScore;
        // The short strike ends the round with the fail sound. The round total becomes the endless
        // best, both on GameData and in saved data.
        Assert.Equal(total, GameData.Inst.BestScore);
        Assert.Equal(total.ToString(), game.Saved("BestScore"));
    }

    [Fact]
    public void FirstLevelPlayRefusesAStrikeBelowTheTarget()
    {
        var game = new TestGame();
        game.Run("click StartUI.LevelStartBtn_OnClick");
        // In the first level a short strike is refused: the state stays WAVE and the second
        // guidance animation plays.
        game.StrikeShort();

        Assert.Equal(PlayingState.WAVE, GameMgr.Inst.PlayingState);
        Assert.True(AnimatorController.Inst.m_Guidance_2Ani.GetCurrentAnimatorStateInfo(0).IsName("GuidanceAni_2"));
    }

    [Theory]
    [InlineData(1.0f, 0, 30, 60)]      // at full force the extra equals the score
    [InlineData(0.95f, 1, 17, 67)]     // above 90: (P-70)% plus 2 x (P-90)%
    [InlineData(0.8f, 0, 3, 33)]       // above 70: (P-70)%
    [InlineData(0.35f, 2, 0, 35)]      // otherwise the score shrinks by P/70 and no extra
    public void ScoreComputeBranches(float force, int destroyed, int extra, int score)
    {
        new TestGame();
        GameMgr.Inst.PlayerForce = force;
        GameMgr.Inst.DestroyCount = destroyed;
        int extraScore = 0;
        // ScoreCompute returns the score and hands the extra back through its ref argument.
        Assert.Equal(score, GameMgr.Inst.ScoreCompute(ref extraScore));
        Assert.Equal(extra, extraScore);
    }

    [Fact]
    public void EndScreenReplayStartsTheSameModeAnew()
    {
        var game = TestGame.WithBests(50, 80);
        game.Run("click StartUI.EndlessStartBtn_OnClick");
        game.StrikeShort();
        game.WaitUntil(() => game.Shown(UIController.Inst.m_EndUI));

        game.Run("click EndUI.ReplayBtn_OnClick");
        game.WaitUntil(() => GameMgr.Inst.PlayingState == PlayingState.WAVE);
        Assert.True(game.Shown(UIController.Inst.m_PlayingUI));
        Assert.False(game.Shown(UIController.Inst.m_EndUI));
        Assert.True(GameMgr.Inst.GameStart);
        // Replay keeps endless mode: neither level flag is set, LevelNum is back at 0, and
        // ThisGameCount is 2 for the second game.
        Assert.False(GameMgr.Inst.LevelStart || GameMgr.Inst.LongLevelStart);
        Assert.Equal(0, GameMgr.Inst.LevelNum);
        Assert.Equal(2, GameData.Inst.ThisGameCount);
    }
}
