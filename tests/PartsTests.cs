/*
 * Single parts checked directly or after a short round: localization lookup and language codes,
 * shop item collection, the planet pool, the outline effect's colour and mesh, the background
 * crossfade, start-screen motion, and config files that fail to parse. Most tests build a TestGame
 * only for the scene it sets up, then call the part itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TallaFen.Tools.Shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    [Fact]
    public void LocalizationFollowsTheLanguageFallsBackToEnglishAndNamesMissingKeys()
    {
        new TestGame();
        Assert.Equal("I scored ** points in Crazy Striker! Can you beat me?", Localization.GetText("Text_Start_Share"));

        // Chinese maps to the code "CN" and to its own text.
        Localization.SetLanguage(SystemLanguage.Chinese);
        Assert.Equal("CN", Localization.GetLanguage());
        Assert.Equal("我在疯狂打击中得了**分！你能超过我吗？", Localization.GetText("Text_Start_Share"));

        // For "PT" the English text comes back. A key with no entry gives the key followed by " No
        // Text defined".
        Localization.SetLanguage("PT");
        Assert.Equal("I scored ** points in Crazy Striker! Can you beat me?", Localization.GetText("Text_Start_Share"));
        Assert.Equal("Text_Missing No Text defined", Localization.GetText("Text_Missing"));

        // The codes do not always follow ISO: German gives "GE", Spanish "SP", and Portuguese maps
        // to "EN".
        Assert.Equal("GE", Localization.LanguageEnumToString(SystemLanguage.German));
        Assert.Equal("SP", Localization.LanguageEnumToString(SystemLanguage.Spanish));
        Assert.Equal("EN", Localization.LanguageEnumToString(SystemLanguage.Portuguese));
    }

    [Fact]
    public void ShopItemsAreTheChildrenWithItemsAndNamesAreUnique()
    {
        new TestGame();
        // The scene's shop models hold a single item, "NoAds".
        Assert.Equal(new[] { "NoAds" }, Shop.Inst.m_ItemModels.GetItems().Select(item => item.Name));

        var models = new GameObject("Models").AddComponent<ShopItems>();
        // "Plain" gets no ShopItem, so only the two "Skin" children count as items, and their
        // equal names make GetItems throw.
        foreach (string name in new[] { "Skin", "Plain", "Skin" })
        {
            var child = new GameObject(name);
            child.transform.parent = models.transform;
            if (name != "Plain")
                child.AddComponent<ShopItem>().m_Name = name;
        }
        var error = Assert.Throws<Exception>(() => models.GetItems());
        Assert.Equal("duplicate item name:Skin", error.Message);
    }

    [Fact]
    public void PlanetLoaderTakesThePooledPlanetElseInstantiatesFromThePool()
    {
        new TestGame();
        // Index 0 comes back as the object already placed under the loader's first child.
        GameObject pooled = PlanetLoader._Inst.GetPlanet(0);
        Assert.Same(PlanetLoader._Inst.transform.GetChild(0).GetChild(0).gameObject, pooled);

        // Index 1 is instantiated, so its name carries Unity's "(Clone)" suffix.
        GameObject created = PlanetLoader._Inst.GetPlanet(1);
        Assert.Equal("PooledPlanet_1(Clone)", created.name);
        Assert.NotNull(created.GetComponent<SpriteRenderer>());
    }

    [Fact]
    public void OutlineDrawsFourShiftedCopiesInTheForceColourUnderTheText()
    {
        var game = new TestGame();
        game.Run("click StartUI.LevelStartBtn_OnClick");
        game.StrikeHit();
        game.WaitUntil(() => GameMgr.Inst.LevelNum == 1);
        game.Run("wait 1");
        var outline = UIController.Inst.m_PlayingUI.m_OutlineEx;
        // The force text is a whole percentage. For example, "40%" gives r 195/255, g
        // (255-88.8)/255 and b (73-29.2)/255, which Color32 rounds to 195, 166 and 44.
        float shown = int.Parse(UIController.Inst.m_PlayingUI.m_PlayerForceText.text.TrimEnd('%'));
        Color32 expected = new Color((155 + shown) / 255, (255 - 2.22f * shown) / 255, (73 - 0.73f * shown) / 255);
        Color32 actual = outline.effectColor;
        Assert.Equal(expected, actual);

        // A quad given as 4 vertices and 6 indices.
        var mesh = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 5, 0), new Vector3(0, 5, 0) },
            colors32 = Enumerable.Repeat(new Color32(255, 255, 255, 255), 4).ToArray(),
            triangles = new[] { 0, 1, 2, 2, 3, 0 },
        };
        outline.ModifyMesh(mesh);

        // The effect writes the mesh out as plain triangle corners, 6 per copy. Four shifted
        // copies plus the original make 30 vertices.
        Assert.Equal(30, mesh.vertices.Length);
        Vector2 d = outline.effectDistance;
        // The copies come in the order (+x,+y), (+x,-y), (-x,+y), (-x,-y), with the unshifted
        // original last.
        var shifts = new[] { new Vector2(d.x, d.y), new Vector2(d.x, -d.y), new Vector2(-d.x, d.y), new Vector2(-d.x, -d.y), Vector2.zero };
        int[] corners = { 0, 1, 2, 2, 3, 0 };
        for (int copy = 0; copy < 5; copy++)
            for (int i = 0; i < 6; i++)
            {
                Vector3 original = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 5, 0), new Vector3(0, 5, 0) }[corners[i]];
                Vector3 at = mesh.vertices[copy * 6 + i];
                Assert.Equal(original.x + shifts[copy].x, at.x, 3);
                Assert.Equal(original.y + shifts[copy].y, at.y, 3);
                Color32 colour = mesh.colors32[copy * 6 + i];
                // Only green is compared. The shifted copies take the effect colour's green, while
                // the original keeps the vertex white 255.
                Assert.Equal(copy < 4 ? expected.g : (byte)255, colour.g);
            }
    }

    [Fact]
    public void BackgroundCrossfadesAfterEveryFifthStrikeEvent()
    {
        var game = new TestGame();
        var background = game.Host.Scene.Root.transform.Find("World/Background").GetComponent<backgroundController>();
        // Picks the one active background sprite whose material _Alpha is at least 1; Single
        // throws if none or more than one qualify.
        Func<SpriteRenderer> shown = () => background.m_BackgroundSprite.Single(s => s.gameObject.activeSelf && s.material.GetFloat("_Alpha") >= 1f);
        SpriteRenderer first = shown();

        game.Run("click StartUI.LevelStartBtn_OnClick");
        for (int strike = 1; strike <= 4; strike++)
        {
            game.StrikeHit();
            game.WaitUntil(() => GameMgr.Inst.LevelNum == strike);
        }
        // Four hits leave the first background in place.
        Assert.Same(first, shown());

        game.StrikeHit();
        // The fifth hit raises BackGroundChange. After 1.1 s the flag is down again, another
        // sprite is fully shown and the first one's _Alpha is 0.
        game.WaitUntil(() => GameMgr.Inst.BackGroundChange);
        game.Run("wait 1.1");
        Assert.False(GameMgr.Inst.BackGroundChange);
        Assert.NotSame(first, shown());
        Assert.Equal(0f, first.material.GetFloat("_Alpha"));
        // Stars come every half second at most and leave with their animation.
        Assert.InRange(background.m_SterParent.childCount, 1, 30);
    }

    [Fact]
    public void StartScreenStarsPlanetsFogAndFpsMove()
    {
        var game = new TestGame();
        var plane = UIController.Inst.m_StartPlane.transform;
        var planet = plane.Find("UIPlanet_0").GetComponent<UIPlanetController>();
        var fog = game.Host.Scene.Root.transform.Find("World/Fog_0");
        Vector3 fogStart = fog.localPosition;
        // Twenty seconds of waiting let the stars spawn, the UI planet orbit and the fog drift.
        game.Run("wait 20");

        Assert.InRange(plane.Find("Stars").childCount, 2, 30);
        Vector3 p = planet.transform.localPosition;
        // The UI planet must lie on its ellipse, x*x/(W*W) + y*y/(H*H) = 1 to three places. For
        // example, with W 4, H 2 and x 2, y*y must be 3.
        Assert.Equal(1f, p.x * p.x / (planet.m_EllipseW * planet.m_EllipseW) + p.y * p.y / (planet.m_EllipseH * planet.m_EllipseH), 3);
        Assert.NotEqual(fogStart, fog.localPosition);
        // The fps label must read 60 to two decimals.
        Assert.Equal(60f, float.Parse(game.Host.Scene.FpsText.text), 2);
    }

    [Theory]
    [InlineData("<Planet><Data LevelBestScore=")]
    [InlineData("<Planet><Data LevelBestScore=\"lots\" LongLevelBestScore=\"x\" GameCount=\"?\"/></Planet>")]
    public void BrokenConfigKeepsTheDefaults(string config)
    {
        // Each case writes its config to a fresh folder named by a new GUID, so a broken file
        // cannot reach other tests.
        string dir = Path.Combine(Path.GetTempPath(), "gravityball-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Resources/Data"));
        File.WriteAllText(Path.Combine(dir, "Resources/Data/Config.xml"), config);

        new TestGame(dir);
        // Truncated XML and non-numeric attributes both leave the bests at -1 and GameCount at 1,
        // so the long level stays locked.
        Assert.Equal(-1, GameData.Inst.LevelBestScore);
        Assert.Equal(-1, GameData.Inst.LongLevelBestScore);
        Assert.Equal(1, GameData.Inst.GameCount);
        Assert.False(GameMgr.Inst.LongLevel_on);
    }
}
