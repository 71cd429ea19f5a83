using System.Xml;
using UnityEngine;
using Xunit;

public class GameStartTests
{
    [Fact]
    public void FirstStartSavesConfigAndLocksLaterModes()
    {
        var game = new TestGame();

        var config = new XmlDocument();
        config.Load(game.ConfigPath);
        var data = (XmlElement)config.SelectSingleNode("Planet/Data");
        Assert.Equal("1", data.GetAttribute("GameCount"));
        Assert.Equal("True", data.GetAttribute("Sound"));
        Assert.True(game.Shown(UIController.Inst.m_StartUI));
        Assert.False(UIController.Inst.m_StartUI.m_LongLevel.enabled);
        Assert.False(UIController.Inst.m_StartUI.m_Endless.enabled);
        Assert.False(GameMgr.Inst.LongLevel_on || GameMgr.Inst.Endless_on);
        Assert.Equal(0f, game.Host.Scene.ScrollRect.horizontalNormalizedPosition);
        Assert.Contains("the button is locked", game.Run("click StartUI.LongLevelStartBtn_OnClick"));
    }

    [Fact]
    public void SavedBestScoresOpenModesAndScrollerRestsOnTheFurthest()
    {
        var first = new TestGame();
        GameData.Inst.LevelBestScore = 120;
        GameData.Inst.LongLevelBestScore = 300;
        ConfigHelper.SeveConfig();

        var game = new TestGame(first.DataDir);

        Assert.Equal(2, GameData.Inst.GameCount);
        Assert.True(UIController.Inst.m_StartUI.m_LongLevel.enabled);
        Assert.True(UIController.Inst.m_StartUI.m_Endless.enabled);
        Assert.True(GameMgr.Inst.LongLevel_on && GameMgr.Inst.Endless_on);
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
        game.Run("wait 0.1");
        Assert.NotEqual(before, GameMgr.Inst.m_SliderCon.Value);
    }
}
