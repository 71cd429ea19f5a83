using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game started through the host on a data folder of its own, and a player for it.
public sealed class TestGame
{
    public GameHost Host { get; private set; }
    public string DataDir { get; private set; }
    public List<string> Log { get; } = new List<string>();

    public TestGame(string dataDir = null)
    {
        // Each game gets a fresh temp folder unless one is given, so saved configs of different
        // tests never mix.
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "gravityball-tests", Guid.NewGuid().ToString("N"));
        Host = new GameHost(DataDir);
        // The event is static, so every game made in the process keeps its handler. Each Log holds
        // only the lines since its own game was made.
        Application.logMessageReceived += (text, stack, type) => Log.Add(text);
    }

    // A second start from a saved config that holds these best scores.
    public static TestGame WithBests(int level, int longLevel)
    {
        var first = new TestGame();
        GameData.Inst.LevelBestScore = level;
        GameData.Inst.LongLevelBestScore = longLevel;
        // This writes into the first game's folder. The second game, on the same folder, loads it
        // as a later start.
        ConfigHelper.SeveConfig();
        return new TestGame(first.DataDir);
    }

    public string ConfigPath { get { return Path.Combine(DataDir, "Resources/Data/Config.xml"); } }

    // An attribute of the saved Config.xml.
    public string Saved(string name)
    {
        var config = new System.Xml.XmlDocument();
        config.Load(ConfigPath);
        return ((System.Xml.XmlElement)config.SelectSingleNode("Planet/Data")).GetAttribute(name);
    }

    public string Run(string command) { return Host.Run(command); }

    // Plays frame by frame until the condition holds; fails after the given game time.
    public void WaitUntil(Func<bool> condition, float seconds = 20f)
    {
        for (int frame = 0; !condition(); frame++)
        {
            // At 60 frames per game second the default 20 s allows 1200 frames. The message
            // carries the host's state.
            Assert.True(frame < seconds * 60, "waited " + seconds + " s in vain: " + Host.State());
            Host.Wait(1f / 60f);
        }
    }

    // Waits for the planet, then strikes the moment the slider's value passes the test.
    public void Strike(Func<float, bool> when)
    {
        WaitUntil(() => GameMgr.Inst.PlayingState == PlayingState.WAVE && when(GameMgr.Inst.m_SliderCon.Value));
        Run("click PlayingUI.StrikeBtn_OnClick");
    }

    /// <summary>
    /// A hit is at or above NormForce and below full. A short strike must be more than 0.1 under
    /// NormForce and above 0.1, so it can only fire when NormForce is above 0.2.
    /// </summary>
    public void StrikeHit() { Strike(v => v >= GameMgr.Inst.NormForce && v < 1f); }

    public void StrikeShort() { Strike(v => v < GameMgr.Inst.NormForce - 0.1f && v > 0.1f); }

    public bool Shown(UIPlane plane) { return plane.gameObject.activeInHierarchy; }

    // Strikes home until the end screen shows.
    public void PlayToWin()
    {
        while (!Shown(UIController.Inst.m_EndUI))
        {
            StrikeHit();
            // After each hit, waits for the next planet or for the end screen, whichever comes
            // first.
            WaitUntil(() => GameMgr.Inst.PlayingState == PlayingState.WAVE || Shown(UIController.Inst.m_EndUI));
        }
    }
}
