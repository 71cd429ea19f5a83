// The start: builds in code the scene that Gravityball's scripts expect, in place of Unity's
// scene and prefab files (which are not in the repository), with every object and field the
// scripts use. Art is blank; animations are given as states and lengths (see stubs/).
using System.Collections.Generic;
using Spine.Unity;
using TallaFen.Tools.Shop;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene graph in code and keeps the few objects the host drives from outside:
/// Root, the mode scroll, the FPS text and the gated buttons. Build is the only entry point; the
/// helpers below are private or static.
/// </summary>
public class Scene
{
    /// <summary>
    /// Parent of every object made by Node. It stays inactive while Create wires the fields and is
    /// switched on only at the end.
    /// </summary>
    public GameObject Root;
    public StartUIScroll Scroll;
    public ScrollRect ScrollRect;
    public Text FpsText;
    // Buttons whose handler runs only while the button is enabled and shown.
    public Dictionary<string, Behaviour> Buttons = new Dictionary<string, Behaviour>();

    /// <summary>
    /// Returns a scene that is fully wired and already active, so callers have no separate init
    /// step.
    /// </summary>
    public static Scene Build()
    {
        var scene = new Scene();
        scene.Create();
        return scene;
    }

    void Create()
    {
        Root = new GameObject("Scene");
        // Components added under an inactive root do not wake until it is activated at the end of
        // Create, so every field below is set before any Awake can read it.
        Root.SetActive(false);
        Transform root = Root.transform;

        // Awake order: AudioController and Shop before GameMgr, which loads the config into them.
        var audio = Add<AudioController>(Node("AudioController", root));
        audio.m_BackgroundAudio = Source("BackgroundAudio", audio.transform, 60f, true);
        audio.m_ButtonAudio = Source("ButtonAudio", audio.transform, 0.2f);
        audio.m_StrikeAudio_1 = Source("StrikeAudio_1", audio.transform, 0.5f);
        audio.m_StrikeAudio_2 = Source("StrikeAudio_2", audio.transform, 0.5f);
        audio.m_StrikeAudio_3 = Source("StrikeAudio_3", audio.transform, 0.5f);
        audio.m_CrackAudio_1 = Source("CrackAudio_1", audio.transform, 0.3f);
        audio.m_CrackAudio_2 = Source("CrackAudio_2", audio.transform, 0.3f);
        audio.m_CrackAudio_3 = Source("CrackAudio_3", audio.transform, 0.3f);
        audio.m_WinAudio = Source("WinAudio", audio.transform, 2f);
        audio.m_FailAudio = Source("FailAudio", audio.transform, 2f);
        audio.m_End_Audio = Source("EndAudio", audio.transform, 1f);
        audio.m_NewBest_Audio = Source("NewBestAudio", audio.transform, 2f);
        audio.m_Grade_Audio = Source("GradeAudio", audio.transform, 1f);
        audio.m_Perfect_Audio = Source("PerfectAudio", audio.transform, 1f);
        audio.m_Score_Audio = Source("ScoreAudio", audio.transform, 1f);
        audio.m_Down_floor_Audio = Source("DownFloorAudio", audio.transform, 0.5f);
        // Left empty: no crack clips are attached to this list.
        audio.m_CrackAudioList_1 = new List<AudioSource>();

        var shop = Add<Shop>(Node("Shop", root));
        // The chained assignment gives the Android and iOS fields the same value; the name and app
        // ID below follow the same pattern.
        shop.m_NoadsID_Android = shop.m_NoadsID_IOS = "com.example.crazystriker.noads";
        shop.m_AppName_Android = shop.m_AppName_IOS = "Crazy Striker";
        shop.m_AppID_Android = shop.m_AppID_IOS = "com.example.crazystriker";
        // The item catalogue is a child of the Shop and holds a single ShopItem named NoAds.
        shop.m_ItemModels = Add<ShopItems>(Node("Items", shop.transform));
        Add<ShopItem>(Node("NoAds", shop.m_ItemModels.transform)).m_Name = "NoAds";

        // BuildUI must run first. It creates the shared AnimatorController and sets m_Slider, and
        // BuildWorld then stores the world's animators in that same controller.
        var animators = BuildUI(root);
        BuildWorld(root, animators);

        // One TearGroup array for each planet size from 2 to 12, which covers every m_Size in
        // BuildGameMgr's size table.
        var tearData = Add<TearData>(Node("TearData", root));
        tearData.m_TearTwo = Tears(2);
        tearData.m_TearThree = Tears(3);
        tearData.m_TearFour = Tears(4);
        tearData.m_TearFive = Tears(5);
        tearData.m_TearSix = Tears(6);
        tearData.m_TearSeven = Tears(7);
        tearData.m_TearEight = Tears(8);
        tearData.m_TearNine = Tears(9);
        tearData.m_TearTen = Tears(10);
        tearData.m_TearEleven = Tears(11);
        tearData.m_TearTwelve = Tears(12);
        // Three cusp prefabs, each with exactly two children in the fixed order Spike, Piece.
        tearData.m_Cusp = new GameObject[3];
        for (int i = 0; i < tearData.m_Cusp.Length; i++)
        {
            // A cusp: the spike on the planet (child 0) and its piece on the surface (child 1).
            tearData.m_Cusp[i] = Prefab("Cusp_" + i);
            Node("Spike", tearData.m_Cusp[i].transform);
            Node("Piece", tearData.m_Cusp[i].transform);
        }

        var shot = Add<ShopScreenShotUtil>(Node("ShopScreenShotUtil", root));
        // The capture camera is a child of the util; the Camera stub's Render only fills its
        // target with backgroundColor.
        shot.captureCamera = Add<Camera>(Node("CaptureCamera", shot.transform));

        // Reads m_Player, the two planets and m_Camera from BuildWorld and m_Slider from BuildUI;
        // called any earlier, GameMgr would receive nulls.
        BuildGameMgr(root);

        for (int i = 1; i <= 3; i++)
            Engine.RegisterResource("Detail/Detail_" + i, Detail(i));
        Root.SetActive(true);
    }

    // The five UI planes, the shade curtain and the start plane.
    AnimatorController BuildUI(Transform root)
    {
        // UIController and AnimatorController sit side by side under the root; the returned
        // AnimatorController is filled further by BuildWorld.
        var ui = Add<UIController>(Node("UIController", root));
        var animators = Add<AnimatorController>(Node("AnimatorController", root));

        var startPlane = Node("StartPlane", ui.transform);
        ui.m_StartPlane = startPlane;
        var background = Add<UIBackground>(startPlane);
        background.m_Child = Node("Stars", startPlane.transform).transform;
        // The star is made by Prefab, so it sits outside Root, while m_Child points at the empty
        // Stars node under the start plane.
        background.m_Star = Add<UIStar>(Prefab("UIStar"));
        Add<Image>(background.m_Star.gameObject);
        // Star lasts 3 s without looping and sends DestroyStar at 3 s, in the update where its
        // time reaches the end, because the Animator stub fires an event once the new time is at
        // or past e.time.
        Animated(background.m_Star.gameObject, "Star", 3f, false, Event(3f, "DestroyStar"));
        // Idle is added first, so it is the state the Animator enters by itself; One and Two are
        // one-shots.
        animators.m_UIBackgroundStarAni = Animated(startPlane, "Idle", 1f, true);
        animators.m_UIBackgroundStarAni.AddState("One", 1f, false);
        animators.m_UIBackgroundStarAni.AddState("Two", 1f, false);
        for (int i = 0; i < 2; i++)
        {
            var planet = Add<UIPlanetController>(Node("UIPlanet_" + i, startPlane.transform));
            Add<Image>(planet.gameObject);
            // Two orbits: planet 0 gets a 500 x 300 ellipse at speed 0.3, planet 1 a 600 x 350
            // ellipse at speed 0.5.
            planet.m_EllipseW = 500 + 100 * i;
            planet.m_EllipseH = 300 + 50 * i;
            planet.m_Speed = 0.3f + 0.2f * i;
        }

        var start = Add<StartUI>(Node("StartUI", ui.transform));
        ui.m_StartUI = start;
        // The names only label blank 1 x 1 sprites; what a script sees is the order within each
        // array.
        start.m_FacebookImageArray = Sprites("Facebook", "Instagram");
        start.m_GradeImageArray = Sprites("Rate", "Store");
        start.m_LongLevelImageArray = Sprites("LongLevel_Locked", "LongLevel_Open");
        start.m_EndlessImageArray = Sprites("Endless_Locked", "Endless_Open");
        start.m_NoAdsButton = Add<Button>(Node("NoAds", start.transform)).gameObject;
        start.m_FacebookImage = Add<Image>(Node("Facebook", start.transform));
        start.m_GradeImage = Add<Image>(Node("Grade", start.transform));

        var scrollObject = Node("ModeScroll", start.transform);
        Add<Image>(scrollObject);
        // ScrollRect and StartUIScroll share one GameObject; the lock, the arrow images, the mode
        // buttons and the Endless panel are its children.
        ScrollRect = Add<ScrollRect>(scrollObject);
        Scroll = Add<StartUIScroll>(scrollObject);
        Scroll.mLock = Node("Lock", scrollObject.transform);
        Scroll.m_BackgroundImageArray = Sprites("Mode_Locked", "Mode_Open");
        Scroll.m_ArrowsImageArray = Sprites("Arrow_End", "Arrow_More");
        Scroll.m_Left = Add<Image>(Node("Left", scrollObject.transform));
        Scroll.m_Right = Add<Image>(Node("Right", scrollObject.transform));
        Add<Button>(Node("Level", scrollObject.transform));
        start.m_LongLevel = Add<Button>(Node("LongLevel", scrollObject.transform));
        // Both states loop; Lock is the default and Wait is the second state.
        Animated(start.m_LongLevel.gameObject, "Lock", 1f, true).AddState("Wait", 1f, true);
        Add<LongLevelAni>(start.m_LongLevel.gameObject);
        start.m_LongLevelImage = Add<Image>(Node("LongLevelImage", start.m_LongLevel.transform));
        var endlessPanel = Node("EndlessPanel", scrollObject.transform);
        Add<Image>(endlessPanel);
        // Unlike LongLevel, the Endless button sits one level deeper, inside EndlessPanel, and its
        // image is a child of the panel rather than of the button.
        start.m_Endless = Add<Button>(Node("Endless", endlessPanel.transform));
        Animated(start.m_Endless.gameObject, "Lock", 1f, true).AddState("Wait", 1f, true);
        Add<EndlessAni>(start.m_Endless.gameObject);
        start.m_EndlessImage = Add<Image>(Node("EndlessImage", endlessPanel.transform));
        // Keys are Type.Handler names, and each value is the component whose enabled and active
        // state gates that handler. m_NoAdsButton holds a GameObject, hence the GetComponent call.
        Buttons["StartUI.LongLevelStartBtn_OnClick"] = start.m_LongLevel;
        Buttons["StartUI.EndlessStartBtn_OnClick"] = start.m_Endless;
        Buttons["StartUI.AdsBtn_OnClick"] = start.m_NoAdsButton.GetComponent<Button>();

        // Every plane except StartUI and the start plane is created inactive, so the scene opens
        // on the start screen.
        var playing = Add<PlayingUI>(Node("PlayingUI", ui.transform, false));
        ui.m_PlayingUI = playing;
        playing.m_ScoreText = Add<Text>(Node("Score", playing.transform));
        playing.m_TotalScoreText = Add<Text>(Node("TotalScore", playing.transform));
        playing.m_CountText = Add<Text>(Node("Count", playing.transform));
        playing.m_PlayerForceText = Add<Text>(Node("PlayerForce", playing.transform));
        playing.m_OutlineEx = Add<OutlineEx>(playing.m_PlayerForceText.gameObject);
        playing.m_EvaluateText = Add<Text>(Node("Evaluate", playing.transform));
        playing.m_EvaluateImage = Add<Image>(Node("EvaluateImage", playing.transform));
        playing.m_EvaluateSprite = Sprites("Perfect", "Great", "Good", "TooEarly");
        var slider = Add<SliderController>(Node("Slider", playing.transform));
        slider.m_Slider = Add<Slider>(slider.gameObject);
        slider.m_NormForceSgin = Node("NormForceSign", slider.transform);
        // Node resets each new object to its parent's origin, so a non-zero position has to be set
        // afterwards, as here and for the camera rig and the planets.
        slider.m_NormForceSgin.transform.localPosition = new Vector3(-102f, 100f, 0f);
        // Kept for BuildGameMgr, which hands it to GameMgr.
        m_Slider = slider;
        // GuidanceAni, the default, and One both loop; Two and the 0.1 s Reset are one-shots.
        animators.m_GuidanceAni = Animated(Node("Guidance", playing.transform), "GuidanceAni", 1f, true);
        animators.m_GuidanceAni.AddState("One", 1f, true);
        animators.m_GuidanceAni.AddState("Two", 1f, false);
        animators.m_GuidanceAni.AddState("Reset", 0.1f, false);
        animators.m_Guidance_2Ani = Animated(Node("Guidance_2", playing.transform), "Idle", 1f, true);
        animators.m_Guidance_2Ani.AddState("GuidanceAni_2", 1.5f, false);
        animators.m_ScoreAni = Animated(Node("ScoreAni", playing.transform), "pingfendonghua", 1f, false);
        animators.m_UIShakeAni = Animated(Node("UIShake", playing.transform), "PerfectAni", 0.5f, false);
        animators.m_UIShakeAni.AddState("Play", 0.5f, false);
        // Spine objects get their animations by name. Asking the Spine stub's SetAnimation for a
        // name not added here throws ArgumentException.
        animators.m_PerfectAni = Add<SkeletonGraphic>(Node("Perfect", playing.transform));
        animators.m_PerfectAni.AnimationState.AddAnimation(new Spine.Animation("jin du tiao", 1f));
        animators.m_PerfectTxtAni = Add<SkeletonGraphic>(Node("PerfectTxt", playing.transform));
        animators.m_PerfectTxtAni.AnimationState.AddAnimation(new Spine.Animation("animation", 1f));
        animators.m_PerfectTxtAni.AnimationState.AddAnimation(new Spine.Animation("xiao shi", 0.5f));

        var end = Add<EndUI>(Node("EndUI", ui.transform, false));
        ui.m_EndUI = end;
        end.m_TotalScoreText = Add<Text>(Node("TotalScore", end.transform));
        end.m_BestScoreText = Add<Text>(Node("BestScore", end.transform));
        animators.m_GradeAni = Animated(Node("Grade", end.transform), "Idle", 1f, true);
        animators.m_GradeAni.AddState("Play", 1f, false);
        animators.m_NewBestAni = Add<SkeletonGraphic>(Node("NewBest", end.transform));
        animators.m_NewBestAni.AnimationState.AddAnimation(new Spine.Animation("tan chu", 1f));
        animators.m_NewBestAni.AnimationState.AddAnimation(new Spine.Animation("dai ji", 1f));
        animators.m_NewBestAni.AnimationState.AddAnimation(new Spine.Animation("xiaoshi", 0.3f));

        var pause = Add<PauseUI>(Node("PauseUI", ui.transform, false));
        ui.m_PauseUI = pause;
        pause.m_SoundSprite = Sprites("Sound_On", "Sound_Off");
        pause.m_SoundImage = Add<Image>(Node("Sound", pause.transform));

        var set = Add<SetUI>(Node("SetUI", ui.transform, false));
        ui.m_SetUI = set;
        set.m_SoundSprite = Sprites("Sound_On", "Sound_Off");
        set.m_SoundImage = Add<Image>(Node("Sound", set.transform));

        // The curtain between screens, drawn over the planes.
        var shade = Add<ShadeUI>(Node("ShadeUI", ui.transform, false));
        shade.m_Ani = Animated(shade.gameObject, "Idle", 1f, true);
        // Start runs for 1 s and sends ShadeUIHide at its end; Idle, the default, loops.
        shade.m_Ani.AddState("Start", 1f, false, Event(1f, "ShadeUIHide"));
        // One curtain is shared by the start, end and pause screens; SetUI gets no reference to
        // it.
        start.m_ShadeUI = end.m_ShadeUI = pause.m_ShadeUI = shade;
        return animators;
    }

    /// <summary>
    /// Set by BuildUI and BuildWorld and read only by BuildGameMgr, which is why Create calls them
    /// in that order.
    /// </summary>
    SliderController m_Slider;
    Player m_Player;
    PlanetController m_PlanetOne, m_PlanetTwo;
    CamearController m_Camera;

    // The player, the two planets, the camera, backgrounds, stars, fog, FPS text, planet pool.
    void BuildWorld(Transform root, AnimatorController animators)
    {
        var world = Node("World", root);

        var background = Add<backgroundController>(Node("Background", world.transform));
        animators.m_BackgroundAni = Animated(background.gameObject, "Idle", 1f, true);
        animators.m_BackgroundAni.AddState("BackgroundAni", 0.5f, false);
        background.m_Backgroundmat = new Material(Shader.Find("Custom/BackgroundAlpha"));
        // Three background layers, the children Background_0 to Background_2 of the background
        // object.
        background.m_BackgroundSprite = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
            background.m_BackgroundSprite[i] = Add<SpriteRenderer>(Node("Background_" + i, background.transform));
        background.m_SterParent = Node("Stars", background.transform).transform;
        background.m_Star = Add<StarController>(Prefab("Star"));
        Add<SpriteRenderer>(background.m_Star.gameObject);
        // The world star lasts 2 s against the UI star's 3 s, and each ends with DestroyStar.
        Animated(background.m_Star.gameObject, "Star", 2f, false, Event(2f, "DestroyStar"));

        var objects = Node("Objects", world.transform);
        animators.m_ObjectAni = Animated(objects, "Idle", 1f, true);
        animators.m_ObjectAni.AddState("ShakeAni_1", 0.6f, false);

        m_Player = Add<Player>(Node("Player", objects.transform));
        // Box colliders default to 1 x 1. The player sits at the origin and each planet at (0, -4)
        // with scale 1.5, so the half-heights add up to 0.5 + 0.75 = 1.25, less than the gap of 4;
        // they do not overlap at the start.
        Add<BoxCollider2D>(m_Player.gameObject);
        animators.m_PlayerAni = Add<SkeletonAnimation>(Node("PlayerSpine", m_Player.transform));
        // These animations are registered, not played. gongji (1 s) is the only one with an event,
        // at 0.5 s, which the stub raises when the track time passes it.
        animators.m_PlayerAni.state.AddAnimation(new Spine.Animation("xiajiang", 0.5f));
        animators.m_PlayerAni.state.AddAnimation(new Spine.Animation("daiji", 1f));
        animators.m_PlayerAni.state.AddAnimation(new Spine.Animation("gongji", 1f, 0.5f));
        animators.m_PlayerAni.state.AddAnimation(new Spine.Animation("gongjiwancheng", 0.5f));
        // Effect starts inactive; its four animations are texiao 1 to texiao 4, 0.5 s each.
        animators.m_EffectAni = Add<SkeletonAnimation>(Node("Effect", objects.transform, false));
        for (int i = 1; i <= 4; i++)
            animators.m_EffectAni.state.AddAnimation(new Spine.Animation("texiao " + i, 0.5f));

        // Each planet gets its own crack state name, so each Animator answers to a different Play
        // call.
        m_PlanetOne = Planet("PlanetOne", objects.transform, "PlanetCrackAnimator");
        animators.m_PlanetOne = m_PlanetOne.GetComponent<Animator>();
        m_PlanetTwo = Planet("PlanetTwo", objects.transform, "PlanetCrackAnimatorTwo");
        animators.m_PlanetTwo = m_PlanetTwo.GetComponent<Animator>();

        m_Camera = Add<CamearController>(Node("CameraRig", world.transform));
        // The rig sits at (0, 2, -6), with its three cameras at its own origin.
        m_Camera.transform.localPosition = new Vector3(0f, 2f, -6f);
        m_Camera.m_RightCam = Add<Camera>(Node("RightCamera", m_Camera.transform));
        m_Camera.m_LeftCam = Add<Camera>(Node("LeftCamera", m_Camera.transform));
        m_Camera.m_DetailCam = Add<Camera>(Node("DetailCamera", m_Camera.transform));

        for (int i = 0; i < 2; i++)
        {
            var fog = Add<FogConltroller>(Node("Fog_" + i, world.transform));
            fog.m_Sprite = Add<SpriteRenderer>(fog.gameObject);
            fog.m_Speed = 0.5f;
        }

        var fps = Add<FpsTest>(Node("Fps", world.transform));
        // The same Text serves FpsTest and the host's FpsText.
        fps.m_fps = FpsText = Add<Text>(fps.gameObject);

        var loader = Add<PlanetLoader>(Node("PlanetLoader", world.transform));
        // Three pool prefabs, plus three empty children of the loader named 0, 1 and 2.
        loader.m_PlanetPool = new GameObject[3];
        for (int i = 0; i < loader.m_PlanetPool.Length; i++)
        {
            loader.m_PlanetPool[i] = Prefab("PooledPlanet_" + i);
            Add<SpriteRenderer>(loader.m_PlanetPool[i]);
            Node(i.ToString(), loader.transform);
        }
        // GetChild(0) is the node named 0, added first above. It alone starts with a child, named
        // PooledPlanet_0, while nodes 1 and 2 stay empty.
        Node("PooledPlanet_0", loader.transform.GetChild(0));
    }

    /// <summary>
    /// Builds one planet under parent; crackState names its one-shot crack animation.
    /// </summary>
    PlanetController Planet(string name, Transform parent, string crackState)
    {
        var planet = Add<PlanetController>(Node(name, parent));
        planet.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        // StartPos is both stored and applied, so the planet begins at (0, -4, 0) inside Objects;
        // StartScale below repeats the 1.5 of localScale.
        planet.m_StartPos = new Vector3(0f, -4f, 0f);
        planet.transform.localPosition = planet.m_StartPos;
        planet.m_PlanetCollider = Add<BoxCollider2D>(planet.gameObject);
        // idle loops as the default; the crack state runs once for 0.6 s and sends
        // PlanetCrackEvent halfway through, at 0.3 s.
        Animated(planet.gameObject, "idle", 1f, true).AddState(crackState, 0.6f, false, Event(0.3f, "PlanetCrackEvent"));
        planet.m_LeftChild = Node("Left", planet.transform).transform;
        planet.m_RightChild = Node("Right", planet.transform).transform;
        planet.m_CuspChild = Node("Cusp", planet.transform).transform;
        planet.m_HaloChild = Node("Halo", planet.transform).transform;
        planet.m_DetritusChild = Node("Detritus", planet.transform).transform;
        // The left and right halves each render through a MeshRenderer; Cusp and Halo stay bare
        // nodes, and Detritus gets the six pieces below.
        planet.m_RendererLeft = Add<MeshRenderer>(planet.m_LeftChild.gameObject);
        planet.m_RendererRight = Add<MeshRenderer>(planet.m_RightChild.gameObject);
        planet.StartScale = 1.5f;
        // Loaded from Resources by path while the scene is built; StartAlpha is a blank 1 x 1
        // texture.
        planet.StartTexture = Resources.Load<Texture2D>("Ball/ball_1");
        planet.StartAlpha = new Texture2D(1, 1);
        // Six detritus pieces per planet, each with two sprites and size 1.
        for (int i = 0; i < 6; i++)
        {
            var detritus = Add<Detritus>(Node("Detritus_" + i, planet.m_DetritusChild));
            Add<SpriteRenderer>(detritus.gameObject);
            detritus.m_textures = Sprites("Detritus_A", "Detritus_B");
            detritus.m_Size = 1f;
        }
        return planet;
    }

    void BuildGameMgr(Transform root)
    {
        var game = Add<GameMgr>(Node("GameMgr", root));
        game.m_Player = m_Player;
        game.m_PlanetOne = m_PlanetOne;
        game.m_PlanetTwo = m_PlanetTwo;
        game.m_SliderCon = m_Slider;
        game.m_Camear = m_Camera;
        game.StartAlpha = new Texture2D(1, 1);
        game.m_CaptureScore = Add<TextMesh>(Node("CaptureScore", game.transform));

        // 30 planets: size (2..12) and target force grow with the tier (index % 10) and the round
        // of ten; textures 1..30; every third planet has one of three details.
        int[] sizes = { 3, 2, 4, 3, 5, 4, 6, 5, 7, 6, 4, 5, 6, 7, 8, 7, 9, 8, 10, 9, 6, 7, 8, 9, 10, 9, 11, 10, 12, 11 };
        // Thirty entries, one per sizes value. For example, at i = 13 (tier 3, round 1) the entry
        // gets size 7, texture 14, force 0.6 + 0.09 + 0.02 = 0.71, acceleration 0.18, no detail
        // (13 % 3 = 1), detail number 13 / 3 % 3 + 1 = 2 and halo (0.66, 0.8, 0.74).
        game.m_PlantArray = new Planet[30];
        for (int i = 0; i < 30; i++)
            game.m_PlantArray[i] = new Planet
            {
                m_Size = sizes[i],
                m_TextureNum = i + 1,
                m_Forces = 0.6f + 0.03f * (i % 10) + 0.02f * (i / 10),
                m_AcceleratedSpeed = 0.15f + 0.01f * (i % 10),
                m_HasDetail = i % 3 == 2,
                m_DetailNum = i / 3 % 3 + 1,
                m_HeloColor = new Color(0.4f + 0.02f * i, 0.8f, 1f - 0.02f * i, 1f),
            };
        // Ten indices into m_PlantArray, all below 30; they mix tiers 0 to 6 of the first round
        // with entries 10, 11 and 12 of the second.
        game.m_LevelPlantArray = new[] { 0, 1, 2, 3, 10, 4, 11, 5, 12, 6 };
    }

    // Size N: N tears of three children (right, left, and the piece that stays on the planet).
    static TearGroup[] Tears(int size)
    {
        // Shade names follow the pattern Shade_N_Left and Shade_N_Right; the tear prefabs are
        // named Tear_N_0 to Tear_N_(N-1).
        var group = new TearGroup { m_Tear = new Tear[size], m_ShadeLeft = "Shade_" + size + "_Left", m_ShadeRight = "Shade_" + size + "_Right" };
        for (int i = 0; i < size; i++)
        {
            var tear = Add<Tear>(Prefab("Tear_" + size + "_" + i));
            // The children are added as Right, Left, Elec, so their child indices are 0, 1 and 2
            // in that order.
            tear.m_Right = Node("Right", tear.transform);
            tear.m_Left = Node("Left", tear.transform);
            tear.m_Elec = Node("Elec", tear.transform);
            group.m_Tear[i] = tear;
        }
        // Wrapped in a one-element array, so each size has a single group.
        return new[] { group };
    }

    // Detail_N: left and right parts and a halo whose sprites take the planet's colour.
    static GameObject Detail(int number)
    {
        var prefab = Prefab("Detail_" + number);
        var detail = Add<PlanetDetail>(prefab);
        detail.m_Leftdetail = Node("LeftDetail", prefab.transform);
        detail.m_Rightdetail = Node("RightDetail", prefab.transform);
        detail.m_Halo = Node("Halo", prefab.transform);
        // Only Detail_3 leaves m_ColorChange false.
        detail.m_ColorChange = number != 3;
        foreach (var part in new[] { detail.m_Leftdetail, detail.m_Rightdetail })
            Animated(Node("Part", part.transform), "Idle", 1f, true).AddState("Play", 0.5f, false);
        for (int i = 0; i < 2; i++)
        {
            // Two rings under the halo, each with a sprite, the same Idle/Play animator and a Glow
            // sprite child.
            var ring = Node("Ring_" + i, detail.m_Halo.transform);
            Add<SpriteRenderer>(ring);
            Animated(ring, "Idle", 1f, true).AddState("Play", 0.5f, false);
            Add<SpriteRenderer>(Node("Glow", ring.transform));
        }
        return prefab;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

    /// <summary>
    /// Sets the active flag before parenting, then resets the local position to zero and the scale
    /// to one, so every node starts at its parent's origin at unit scale.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>
    /// Unlike Node, a prefab gets no parent and stays outside Root; it is passed to
    /// Engine.MakeAsset instead.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        Engine.MakeAsset(go);
        return go;
    }

    static AudioSource Source(string name, Transform parent, float seconds, bool loop = false)
    {
        var source = Add<AudioSource>(Node(name, parent));
        // A mono clip at 44100 Hz with seconds x 44100 samples, so its length comes back as the
        // given seconds: 0.5 gives 22050 samples, and 22050 / 44100 = 0.5 s. The cast drops any
        // fraction of a sample.
        source.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        source.loop = loop;
        return source;
    }

    static Animator Animated(GameObject go, string defaultState, float length, bool loop, params AnimationEvent[] events)
    {
        var animator = Add<Animator>(go);
        animator.AddState(defaultState, length, loop, events);
        return animator;
    }

    /// <summary>
    /// time is measured in seconds of the state's own time, not as a normalized fraction.
    /// </summary>
    static AnimationEvent Event(float time, string function) { return new AnimationEvent { time = time, functionName = function }; }

    static Sprite[] Sprites(params string[] names)
    {
        var sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Every sprite gets its own blank 1 x 1 texture, so only the name tells them apart.
            sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprites[i].name = names[i];
        }
        return sprites;
    }
}
