/*
 * Start-screen checks on a fresh TestGame or on one seeded through WithBests. A first start saves
 * a game count of 1 and sound on, keeps the two later modes locked and leaves the scroller at 0.
 * Saved bests unlock both modes and park the scroller at 1. The level button leads to the playing
 * screen in WAVE with the slider moving.
 */
using UnityEngine;
using Xunit;

public class GameStartTests
{
    [Fact]
    public void FirstStartSavesConfigAndLocksLaterModes()
    {
        var game = new TestGame();

        Assert.Equal("1", game.Saved("GameCount"));
        Assert.Equal("True", game.Saved("Sound"));
        Assert.True(game.Shown(UIController.Inst.m_StartUI));
        Assert.False(UIController.Inst.m_StartUI.m_LongLevel.enabled);
        Assert.False(UIController.Inst.m_StartUI.m_Endless.enabled);
        Assert.False(GameMgr.Inst.LongLevel_on || GameMgr.Inst.Endless_on);
        Assert.Equal(0f, game.Host.Scene.ScrollRect.horizontalNormalizedPosition);
        // A click on the still-locked long-level button gives back a message containing "the
        // button is locked".
        Assert.Contains("the button is locked", game.Run("click StartUI.LongLevelStartBtn_OnClick"));
    }

    [Fact]
    public void SavedBestScoresOpenModesAndScrollerRestsOnTheFurthest()
    {
        var game = TestGame.WithBests(120, 300);

        Assert.Equal(2, GameData.Inst.GameCount);
        Assert.True(UIController.Inst.m_StartUI.m_LongLevel.enabled);
        Assert.True(UIController.Inst.m_StartUI.m_Endless.enabled);
        Assert.True(GameMgr.Inst.LongLevel_on && GameMgr.Inst.Endless_on);
        // With both later modes open the scroller rests at 1, its furthest position.
        Assert.Equal(1f, game.Host.Scene.ScrollRect.horizontalNormalizedPosition);
    }

    [Fact]
    public void LevelButtonBringsTheFirstPlanetAndTheSliderMoves()
    {
        var game = new TestGame();
        game.Run("click StartUI.LevelStartBtn_OnClick");
        game.Run("wait 3");

        Assert.True(game.Shown(UIController.Inst.m_PlayingUI));
        Assert.Equal(PlayingState.WAVE, GameMgr.Inst.PlayingState);
        float before = GameMgr.Inst.m_SliderCon.Value;
        // A tenth of a second in WAVE is enough for the slider value to change.
        game.Run("wait 0.1");
        Assert.NotEqual(before, GameMgr.Inst.m_SliderCon.Value);
    }
}
