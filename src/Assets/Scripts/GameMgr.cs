using System;
using System.Xml;
using UnityEngine;
using System.Collections;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;

public class GameMgr : MonoBehaviour {

    private static GameMgr _Inst;
    private Texture2D nextSprite;

    private float mForceWaveSpeed;

    private float mNormForce = 0.6f;    
    private float mPlayerForce;

    private int mPlanetNum;
    private int mPlanetCount;
    private int mCombo;
    private int mTotalScore;
    private int mLastPlanet;         //记录上一个球
    private int mDestroyCount;

    private float mLastPlanetHeight;

    private bool ExitDown;
    private bool mImageAdsShow;

    public Player m_Player;          //引用玩家对象
    public PlanetController m_PlanetOne;    //引用行星1
    public PlanetController m_PlanetTwo;    //引用行星2
    public SliderController m_SliderCon;    //引用压力指针
    public CamearController m_Camear;       //引用相机
    public Planet[] m_PlantArray;           //引用行星数据
    public int[] m_LevelPlantArray;         //关卡行星数组

    public Texture2D StartAlpha;         //开始界面透明度变换

    [HideInInspector]
    public Vector3 m_camGoalPos; 
    [HideInInspector]
    public Vector3 mNormForceSginPos;

    public TextMesh m_CaptureScore;      //截图得分
	
	public Coroutine mCoroutine{get; set;}

	public int Pause 
    {
        get
        {
			// Returns 0 while paused and 1 otherwise, the opposite sense of mPause.
			if(mPause)
				return 0;
			else
				return 1;
        }
    }
    public int PlanetNum
    {
        get
        {
            return mPlanetNum;
        }
    }
    public int DestroyCount
    {
        get
        {
            return mDestroyCount;
        }
        set
        {
            mDestroyCount = value;
        }
    }
    public float ForceWaveSpeed       //压力值波动速度
    {
        get
        {
            return mForceWaveSpeed;
        }
    }
    public float NormForce             //标准压力值
    {
        get
        {
            return mNormForce;
        }
        set
        {
            mNormForce = value;
        }
    }
    public float PlayerForce           //玩家压力值
    {
        get
        {
            return mPlayerForce;
        }
        set
        {
            mPlayerForce = value;
        }
    }
    public float PlanetHeight        { get; set; }
    public float PlanetExitSpeed     { get; set; }
    public bool  LevelStart          { get; set; }
    public bool LongLevelStart       { get; set; }
    public bool  GameStart           { get; set; }
    public bool  BackGroundChange    { get; set; }
    public bool  Win                 { get; set; }
    public bool  End                 { get; set; }
    public bool  mEscape             { get; set; }
    public bool LongLevel_on         { get; set; }
    public bool Endless_on           { get; set; }
    public float LastPlanetHeight
    {
        get{
            return mLastPlanetHeight;
        }
        set{
            mLastPlanetHeight = value;
        }
    }
    public int LevelNum { get; set; }               //关卡数
    private bool mPause;                             //游戏是否暂停
    public GameState mGameState        { get; set; } //游戏状态
    public bool backgroundRolling      { get; set; } //后续需求背景在关卡过关需要
    public PlayingState PlayingState   { get; set; } //游戏进行中的状态
	public bool FpsUp                  { get; set; } //是否开启fps查看器
    public bool FpsCheck               { get; set; } //检查是否开启过fps查看器
    public bool FinallyTear            { get; set; } //最终爆炸效果开启标志
	
    public static GameMgr Inst
    {
        get
        {
            return _Inst;
        }
    }
    
    void Awake()
    {
        // The instance is set first, because ConfigHelper and later callers reach it through Inst.
        _Inst = this;
        // Config must load before the check below, because GameCount comes from the saved file.
        ConfigHelper.LoadConfig();
        //第一次打开游戏拷贝图片
        if (GameData.Inst.GameCount == 0)
        {
            ShopScreenShotUtil.CopyPictureToPicturePath();
        }
        Application.targetFrameRate = 60;
    }
    
    // Use this for initialization
    void Start () {

            ExitDown = false;
		
        // On the first launch audio is switched on. The count is then raised and saved so later
        // launches skip both steps.
        if(GameData.Inst.GameCount==0)
        {
            AudioController.Inst.IsAudioOn = true;
        }
        GameData.Inst.GameCount++;
        ConfigHelper.SeveConfig();

        // mPlanetNum is still 0 here, so the first planet sets the starting speed.
        mForceWaveSpeed = m_PlantArray[mPlanetNum].m_AcceleratedSpeed * 12f;
        NormForce = 0.6f;
        mPlanetCount = m_PlantArray.Length;
        mNormForceSginPos = new Vector3(-102f, NormForce * 1000 - 500f, 0f);
        LevelNum = 0;

        PlanetHeight = 1.5f;
        PlayingState = PlayingState.WAIT;
        mLastPlanetHeight = 1.5f;
        m_camGoalPos = new Vector3(0f, 2f, -6f);
        //IAP: 获取游戏中心授权
        IxlatorIAPSDK.authenticateLocalPlayer();
        //IAP: 退出回调
        IxlatorIAPSDK.setAppWallExitApplicaitonCallBack(this.gameObject.name, GameExit);
        IxlatorIAPSDK.setAppWallCallBack(this.gameObject.name, AppWallClick,AppWallClose);
        IxlatorIAPSDK.setAdShowAndHideCallBack(this.gameObject.name, ShowAd, CloseAd);
        IxlatorIAPSDK.setPushADCallBack(gameObject.name, ClosePushad, ShowPushad);
        //IAP: 显示推送广告
        if(!Shop.Inst.IsNoAds)
        {
            StartCoroutine(ShowPushAd());
        }
    }

    private void Update()
    {
        GameEscapeDown();
    }

    void ShowAd()
    {
        if(AudioController.Inst.IsAudioOn)
        {
            AudioListener.pause = true;
        }
        if(Inst.GameStart && !Inst.mPause)
        {
            Inst.ApplicationPause(true);
            AnimatorController.Inst.Pause();
            UIController.Inst.m_PauseUI.Show();
        }
    }

    void ClosePushad()
    {

    }

    void ShowPushad()
    {
        if(Inst.GameStart && !Inst.mPause)
        {
            Inst.ApplicationPause(true);
            AnimatorController.Inst.Pause();
            UIController.Inst.m_PauseUI.Show();
        }
    }

    void CloseAd()
    {
        if(AudioController.Inst.IsAudioOn)
        {
            AudioListener.pause = false;
        }
        if (Inst.GameStart && !Inst.mPause)
        {
            // Closing an ad also leaves a running game paused behind the pause UI.
            Inst.ApplicationPause(true);
            AnimatorController.Inst.Pause();
            UIController.Inst.m_PauseUI.Show();
        }
    }

    void GameExit()
    {
        Application.Quit();
    }

    void AppWallClose()
    {
        ExitDown = false;
    }

    void AppWallClick(string appName)
    {
    }

    /// <summary>
    /// 显示推送广告
    /// </summary>
    IEnumerator ShowPushAd()
    {
        // Until a push ad has been fetched, this requests one and checks again a second later.
        // Each retry starts a new coroutine, and there is no limit on retries.
        if (IxlatorIAPSDK.ifSucFetchPushAd()==true)
        {
            IxlatorIAPSDK.showPushAd();
            if (Inst.GameStart && !Inst.mPause)
            {
                Inst.ApplicationPause(true);
                AnimatorController.Inst.Pause();
                UIController.Inst.m_PauseUI.Show();
            }
        }
        else
        {
            IxlatorIAPSDK.fetchPushAd("http://203.0.113.10:12345/interstitiel_android_portrait?app=sampleapp", 2);
            yield return new WaitForSeconds(1.0f);
            StartCoroutine(ShowPushAd());
        }
    }

    /// <summary>
    /// 检查游戏退出键是否被按下
    /// </summary>
    private void GameEscapeDown()
    {
        // ExitDown stops the exit wall from opening again until AppWallClose clears it.
        if (Input.GetKeyUp(KeyCode.Escape) && !ExitDown)
        {
            mEscape = true;
            ExitDown = true;
            IxlatorIAPSDK.ShowAppWallExit();
        }
    }

    /// <summary>
    /// 按下返回键的log
    /// </summary>
    private void EscapeBtn_OnClick()
    {

        // The first active UI in this order decides which event is logged.
        if (UIController.Inst.m_PlayingUI.gameObject.activeInHierarchy)
        {
            AnalysisMgr.Inst.OnUIEvent("UI:Playing_Escape");
        }
        else if (UIController.Inst.m_EndUI.gameObject.activeInHierarchy)
        {
            AnalysisMgr.Inst.OnUIEvent("UI:End_Escape");
        }
        else if (UIController.Inst.m_StartUI.gameObject.activeInHierarchy)
        {
            AnalysisMgr.Inst.OnUIEvent("UI:Home_Escape");
        }
        else if (UIController.Inst.m_SetUI.gameObject.activeInHierarchy)
        {
            AnalysisMgr.Inst.OnUIEvent("UI:Settings_Escape");
        }
        else if (UIController.Inst.m_PauseUI.gameObject.activeInHierarchy)
        {
            AnalysisMgr.Inst.OnUIEvent("UI:Pause_Escape");
        }
    }

    /// <summary>
    /// 每一次游戏开始的log
    /// </summary>
    private void Analysis()
    {

        if (LevelStart)
        {
            AnalysisMgr.Inst.OnUIEvent("PlayGame:LevelPlay");
        }
        else if (LongLevelStart)
        {
            AnalysisMgr.Inst.OnUIEvent("PlayGame:LongLevelPlay");
        }
        else
        {
            AnalysisMgr.Inst.OnUIEvent("PlayGame:EndLessPlay");
        }

    }

    /// <summary>
    /// 游戏开始准备方法
    /// </summary>
    public void StartRound()
    {
        Analysis();
        GameData.Inst.ThisGameCount++;
        mImageAdsShow = false;
        if (LevelStart)
        {
            // Level mode softens wave speed to 0.8× and long-level mode to 0.9×.
            mForceWaveSpeed *= 0.8f;
        }
        else  if(LongLevelStart)
        {
            mForceWaveSpeed *= 0.9f;
        }
        // The player launch starts only from WAIT, so a repeated call does not relaunch.
        if (Inst.PlayingState == PlayingState.WAIT)
        {
            Inst.PlayingState = PlayingState.FLY;
            Inst.m_Camear.camState = CamState.FlyOne;
            AnimatorController.Inst.PlayerAniPlay(0);
        }
    }

    /// <summary>
    /// 游戏过关通过控制方法
    /// </summary>
    public void PassJudge()
    {
        UIController.Inst.m_PlayingUI.UpdateScoreText();//分数，评价
        UIController.Inst.m_PlayingUI.UpdatePlayerForceText();//压力数值
        UIController.Inst.m_PlayingUI.EvaluateText();//分数，评价
        AnimatorController.Inst.ScoreAniPlay();
        // Reaching the target force passes the round; anything below it ends the game.
        if (PlayerForce >= NormForce)
        {
            // The guidance animations switch only on the first clear of level mode: no best score
            // yet and nothing destroyed.
            if((GameData.Inst.LevelBestScore <= 0) &&(DestroyCount == 0)&&LevelStart)
            {
                AnimatorController.Inst.GuidanceAniOneReset();
                AnimatorController.Inst.GuidanceAniTwoPlay();
                AnimatorController.Inst.PerfectTxtAniEnd();
            }

            // NextRound is what sets Win on the last level, so it must run before the Win check.
            NextRound();
            if (Win)
            {
                SettleAccounts();
            }
            DestroyCount++;
            UIController.Inst.m_PlayingUI.DestroyCountText(DestroyCount);
        }
        else
        {
            SettleAccounts();
            End = true;
            GameStart = false;
        }
        StartCoroutine(RoundEnd());

    }

    private void SettleAccounts()
    {
        if (Inst.LevelStart)
        {
            // The old best is stored before the update so the previous record stays available.
            // Ties also rewrite the best.
            GameData.Inst.OldLevelBestScore = GameData.Inst.LevelBestScore;
            if (GameData.Inst.LevelBestScore <= RoundData.Inst.TotalScore)
            {
                GameData.Inst.LevelBestScore = RoundData.Inst.TotalScore;
            }
        }
        else if (Inst.LongLevelStart)
        {
            GameData.Inst.OldLongLevelBestScore = GameData.Inst.LongLevelBestScore;
            if(GameData.Inst.LongLevelBestScore <= RoundData.Inst.TotalScore)
            {
                GameData.Inst.LongLevelBestScore = RoundData.Inst.TotalScore;
            }
        }
        else
        {
            GameData.Inst.OldBestScore = GameData.Inst.BestScore;
            if (GameData.Inst.BestScore <= RoundData.Inst.TotalScore)
            {
                GameData.Inst.BestScore = RoundData.Inst.TotalScore;
            }
        }
    }
    
   public void mStopCoroutine()
   {
      if(Inst.mCoroutine!= null)
      {
       StopCoroutine(Inst.mCoroutine);
      }
   }

   /// <summary>
   /// Waits out any pause both before and after the 1.5 s delay, since a pause can start during it.
   /// The end screen appears only once GameStart is false, which means a win or a failed round.
   /// </summary>
   IEnumerator RoundEnd()
   {
        while (mPause)
        {
            yield return new WaitForSeconds(0.2f);
        }
        AnimatorController.Inst.Continue();
        yield return new WaitForSeconds(1.5f);
        while (mPause)
        {
            yield return new WaitForSeconds(0.2f);
        }
        if (Inst.Win || Inst.End)
        {
            if (!GameMgr.Inst.GameStart)
            {
                AnimatorController.Inst.PlayingAniReset();
                UIController.Inst.m_PlayingUI.Hide();
                UIController.Inst.m_PauseUI.Hide();
                //释放纹理资源
                Resources.UnloadUnusedAssets();
                yield return new WaitForSeconds(0.5f);
                UIController.Inst.m_EndUI.Show();
                // Delayed so the ad check runs after the end UI is shown.
                Invoke("ShowADS", 0.5f);
            }
        }
    }
    /// <summary>
    /// 显示广告
    /// </summary>
    void ShowADS()
    {
        // ThisGameCount rises in StartRound, so a full-screen ad is tried on every fourth game.
        int remainder = (GameData.Inst.ThisGameCount) % 4;
        switch (remainder)
        {
            case 0:
                ShowImageAds();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 显示图片广告
    /// </summary>
    void ShowImageAds()
    {
        try
        {
            if (!mEscape)//没有按返回键的情况下
            {
                //IAP:判断是否显示广告
                if (!Shop.Inst.IsNoAds)//是否已经付费，付费则不显示广告
                {
                    IxlatorIAPSDK.showBigAd();
                    IxlatorIAPSDK.addBigAd();
                }
            }
            // This is set even when no ad was shown because of Escape or a no-ads purchase.
            mImageAdsShow = true;
        }
        catch (System.Exception e)
        {
            Debug.LogError("fetch video failed:" + e.Message);
        }
    }
    /// <summary>
    /// 下一关
    /// </summary>
    public void NextRound()   
    {
        //切换到下一关
        LevelNum++;
        if (LevelStart)
        {
            // Level mode reads planet indices from m_LevelPlantArray and wins once LevelNum passes
            // its end.
            if (LevelNum >= m_LevelPlantArray.Length)
            {
                Win = true;
                GameStart = false;
            }
            else
            {
                mPlanetNum = m_LevelPlantArray[LevelNum];
                mForceWaveSpeed = m_PlantArray[mPlanetNum].m_AcceleratedSpeed * 12f;
            }
        }
        else if (LongLevelStart)
        {
            if (LevelNum >= m_PlantArray.Length)
            {
                Win = true;
                GameStart = false;
            }
            else
            {
                // In long-level mode the planet index is the level number itself.
                mPlanetNum = LevelNum;
                mForceWaveSpeed = m_PlantArray[mPlanetNum].m_AcceleratedSpeed * 12f;
            }
        }
        else
        {
            // Endless mode picks from bands by LevelNum % 10: levels 0–3 use bases 0–3, 4–6 use
            // bases 4–6, and 7–9 use bases 7–9. A repeat of the last planet is redrawn with an
            // added offset of 0, 10 or 20. Indices can reach 29, so m_PlantArray needs at least 30
            // entries for this mode.
            switch (LevelNum % 10)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    mPlanetNum = UnityEngine.Random.Range(0, 4);
                    while (mPlanetNum == mLastPlanet)
                    {
                        mPlanetNum = UnityEngine.Random.Range(0, 4) + UnityEngine.Random.Range(0, 3) * 10;
                    }
                    break;

                case 4:
                case 5:
                case 6:
                    mPlanetNum = UnityEngine.Random.Range(4, 7);
                    while (mPlanetNum == mLastPlanet)
                    {
                        mPlanetNum = UnityEngine.Random.Range(4, 7) + UnityEngine.Random.Range(0, 3) * 10;
                    }
                    break;

                case 7:
                case 8:
                case 9:
                    mPlanetNum = UnityEngine.Random.Range(7, 10);
                    while (mPlanetNum == mLastPlanet)
                    {
                        mPlanetNum = UnityEngine.Random.Range(7, 10) + UnityEngine.Random.Range(0, 3) * 10;
                    }
                    break;

                default:
                    break;
            }
            mLastPlanet = mPlanetNum;
        }

        // Wave speed grows with the level. With L = LevelNum, the factor is 4 × (2.5 + (L+1)×0.02
        // + ((L+1)/10)×0.2). The division is integer, so the last term steps up once every ten
        // levels. At L=8 the factor is 10.72 and at L=9 it is 11.6, each times m_AcceleratedSpeed.
        mForceWaveSpeed = m_PlantArray[mPlanetNum].m_AcceleratedSpeed * (2.5f + (LevelNum + 1) * 0.02f + ((LevelNum + 1) / 10) * 0.2f) * 4f;
        //简易模式难度调整
        if (LevelStart)
        {
            mForceWaveSpeed *= 0.9f;
        }
        else if(LongLevelStart)
        {
            mForceWaveSpeed *= 0.9f;//滑动波动速度
        }
        PlanetReset();                             //新星球重置
        NormForce = m_PlantArray[mPlanetNum].m_Forces;     //设置目标压力
        // Marker height is NormForce×1000 − 500, so a force of 0.6 puts it at 100.
        mNormForceSginPos.y = NormForce * 1000 - 500f;     //设置压力标记
        mNormForceSginPos.x = -102f;

        m_SliderCon.ResetSlider();            //滑动条重置
    }
    
    /// <summary>
    /// 下一关行星更新
    /// </summary>
    private void PlanetReset()
    {
        nextSprite = SwitchTexture();
        PlanetHeight = m_PlantArray[mPlanetNum].m_Size / 2f;

        Vector3 P = m_PlanetOne.m_StartPos;
        // Starts the new planet below the previous one by half its own height plus the previous
        // height.
        P.y = m_PlanetOne.m_StartPos.y - (PlanetHeight * 0.5f) - mLastPlanetHeight;    //定义行星初始高度
        
        // Sizes the debris of the planet being cracked. With last height h, the tear size is 2h/3
        // when 2h > 3 and 0 otherwise, and MaxSize = (tear + 3)/(2h). For h=1.5 that gives MaxSize
        // 1; for h=3 it gives 5/6.
        float tearsize =  mLastPlanetHeight*2f;
        tearsize =(tearsize > 3f? tearsize:0f)/3f;
        float MaxSize = (tearsize +3f)/(mLastPlanetHeight*2f);
        
        // Even levels crack planet two and bring planet one in; odd levels do the reverse.
        // PlanetTear picks the planet by the same parity, so the two must change together.
        if (LevelNum % 2 != 1)
        {
            AnimatorController.Inst.PlanetTwoPlay();
            m_PlanetTwo.planetCrack = true;
            foreach (var D in m_PlanetTwo.m_DetritusChild)
            {
                D.GetComponent<Detritus>().MiddleActiv(MaxSize);
                D.GetComponent<Detritus>().DownActiv(MaxSize);
            }
            AnimatorController.Inst.PlantOneReset();
            m_PlanetOne.planetCrack = false;
            m_PlanetOne.PlanetPrepare(PlanetHeight, P);
        }
        else
        {
            AnimatorController.Inst.PlanetOnePlay();
            m_PlanetOne.planetCrack = true;
            foreach (var D in m_PlanetOne.m_DetritusChild)
            {
                D.GetComponent<Detritus>().MiddleActiv(MaxSize);
                D.GetComponent<Detritus>().DownActiv(MaxSize);
            }
            AnimatorController.Inst.PlantTwoReset();
            m_PlanetTwo.planetCrack = false;
            m_PlanetTwo.PlanetPrepare(PlanetHeight, P);
        }
        // This must stay last, because P and MaxSize above still need the previous planet's
        // height.
        mLastPlanetHeight = PlanetHeight;
    }
    
    /// <summary>
    /// 更换纹理
    /// </summary>
    /// <returns></returns>
    public Texture2D SwitchTexture()
    {
        return Resources.Load<Texture2D>("Ball/ball_" + m_PlantArray[mPlanetNum].m_TextureNum);
    }

    /// <summary>
    /// 游戏重置
    /// </summary>
    public void LevelReset()
    {
        DestroyCount = 0;
        LevelNum     = 0;
        End          = false;
        Win          = false;
        // The planet index is reset before the wave speed line, so planet 0 is used.
        mPlanetNum   = 0;
        mLastPlanetHeight = 1.5f;
        m_camGoalPos = new Vector3(0f, 2f, -6f);
        PlayingState = PlayingState.WAIT;
        Inst.ApplicationPause(false);
        AnimatorController.Inst.Continue();
        mForceWaveSpeed = m_PlantArray[mPlanetNum].m_AcceleratedSpeed * 12f;
        NormForce = 0.6f;
        m_Player.Reset();
        m_PlanetOne.Reset();
        m_PlanetTwo.Reset();
        m_Camear.Reset();
        RoundData.Inst.Reset();
        UIController.Inst.m_PlayingUI.Reset();
        AnimatorController.Inst.PlantOneReset();
        AnimatorController.Inst.PlantTwoReset();

        // The marker and target come from planet 0's force.
        mNormForceSginPos.y = (m_PlantArray[0].m_Forces * 1000f) - 500f;
        mNormForceSginPos.x = -102f;
        NormForce = m_PlantArray[0].m_Forces;

        m_SliderCon.ResetSlider();

        Resources.UnloadUnusedAssets();
    }

    public void PlanetTear()
    {
        // Exit speed is a quarter of the last height, with a floor of 1. A height of 6 gives 1.5.
        PlanetExitSpeed = LastPlanetHeight / 4f;
        if(PlanetExitSpeed<1f)
        {
            PlanetExitSpeed = 1f;
        }
        // Sizes outside 2–12 fall back to the TearThree set, but the raw size is still passed to
        // CreateTear.
        int T = m_PlantArray[mPlanetNum].m_Size;
        string TStr = "TearThree";
        switch (T)
        {
            case 2:
                TStr = "TearTwo";
                break;
            case 3:
                TStr = "TearThree";
                break;
            case 4:
                TStr = "TearFour";
                break;
            case 5:
                TStr = "TearFive";
                break;
            case 6:
                TStr = "TearSix";
                break;
            case 7:
                TStr = "TearSeven";
                break;
            case 8:
                TStr = "TearEight";
                break;
            case 9:
                TStr = "TearNine";
                break;
            case 10:
                TStr = "TearTen";
                break;
            case 11:
                TStr = "TearEleven";
                break;
            case 12:
                TStr = "TearTwelve";
                break;
            default:
                break;
        }
        int rNum = UnityEngine.Random.Range(0, TearData.Tear[TStr].Length);
        if (LevelNum % 2 != 1)
        {
            // Only the latest tear coroutine is kept, and mStopCoroutine can stop only that one.
            mCoroutine = StartCoroutine(m_PlanetOne.CreateTear(T, TearData.Tear[TStr][rNum]));
        }
        else
        {
            mCoroutine = StartCoroutine(m_PlanetTwo.CreateTear(T, TearData.Tear[TStr][rNum]));
        }
    }

    /// <summary>
    /// 记分方式
    /// </summary>
    /// <returns>分数</returns>
    public int ScoreCompute(ref int extar)
    {
        int basic = 10;                                            //基础分10
        int P = (int)(PlayerForce * 100);                          //玩家压力数*100
        int score = basic*(3 + 2*mDestroyCount);                     //本关分数
        
        if (P >= 100f)                                             //比标准压力数大-获得符合难度分数
        {
            extar = score;                       
        }
        else if (P > 90)
        {
            extar = (int)(score * (((P - 70) * 0.01) + ((P - 90) * 0.02)));
        }
        else if (P > 70)
        {
            extar = (int)(score * (P - 70) * 0.01);             //与标准压力数相差范围获得相应比例分数，仍获得下一关卡
        }
        else
        {
            score = (int)(score * P / 70f);
        }
        score += extar;
        return score;
    }

    void OnApplicationPause(bool isPause)
    {
        if(GameStart && isPause)
        {
            if(!mPause)
            {
                Inst.ApplicationPause(true);
                AnimatorController.Inst.Pause();
                UIController.Inst.m_PauseUI.Show();
            }
        }
        else if(GameStart && !isPause)
        {
            // Returning to the app mid-game goes through the full-screen ad path.
            ShowImageAds();
        }
    }

    public void ApplicationPause(bool pPaused)
    {
        mPause = pPaused;
        if (!pPaused)
        {
            // Unpausing clears the ad flag so the next pause can show one.
            mImageAdsShow = false;
        }
    }
    
    /// <summary>
    /// 截屏
    /// </summary>
    public void TakeScreenShot()
    {
        // Shows the highest of the three bests. While LongLevelBestScore is 0, only the level and
        // endless bests are compared.
        if (GameData.Inst.LongLevelBestScore != 0)
        {
            //判断更高记分标准
            m_CaptureScore.text = Mathf.Max(GameData.Inst.BestScore, GameData.Inst.LongLevelBestScore > GameData.Inst.LevelBestScore ? GameData.Inst.LongLevelBestScore : GameData.Inst.LevelBestScore).ToString();
        }
        else
        {
            //判断更高记分标准
            m_CaptureScore.text = (GameData.Inst.LevelBestScore > GameData.Inst.BestScore ? GameData.Inst.LevelBestScore : GameData.Inst.BestScore).ToString();
        }

        ShopScreenShotUtil.Shot();
    }
    
}

public class ConfigHelper
{
    
    //根路径
    private const string RootName       = "Planet";
    //数据节点
    private const string DataName       = "Data";
    //币心数
    private const string COIN_COUNT     = "Coin";
    //历史最高分数
    private const string BEST_SCORE     = "BestScore";
    //历史最高关卡分数
    private const string BEST_LEVELSCORE= "LevelBestScore";
    //历史最高长关模式得分
    private const string BEST_LONGLEVELSCORE = "LongLevelBestScore";
    //是否播放音效
    private const string SOUND          = "Sound";
    //游戏加载后游戏次数
    private const string GAMECOUNT      = "GameCount";
    //游戏本次运行次数
    private const string THISGAMECOUNT  = "ThisGameCount";
    //是否已经付费
    private const string ISNOADS        = "IsNoADS";
    //是否评论应用
    private const string GRADEONCLICK   = "GradeOnClick";
    //是否在FACEBOOK上分享过
    private const string FACEBOOKONCLICK= "FacebookOnClick";
    //配置文件路径
    private const string CONFIG_PATH    = "Resources/Data/Config.xml";
    
    /// <summary>
    /// 往文件写游戏数据
    /// </summary>
    public static void SeveConfig()
    {
        try
        {
            //创建Xml文档
            XmlDocument xmlDoc = new XmlDocument();
            //为该Xml文档附加一个根节点
            XmlElement root = xmlDoc.CreateElement(RootName);
            xmlDoc.AppendChild(root);
            //创建data节点
            XmlElement dataElement = xmlDoc.CreateElement(DataName);
            root.AppendChild(dataElement);


            //记录金币数
            XmlAttribute attribute_coin = xmlDoc.CreateAttribute(COIN_COUNT);
            attribute_coin.Value = GameData.Inst.CoinCount.ToString();
            dataElement.Attributes.Append(attribute_coin);
           
            //记录最高纪录
            XmlAttribute attribute_BestScore = xmlDoc.CreateAttribute(BEST_SCORE);
            attribute_BestScore.Value = GameData.Inst.BestScore.ToString();
            dataElement.Attributes.Append(attribute_BestScore);

            XmlAttribute attribute_LevelBestScore = xmlDoc.CreateAttribute(BEST_LEVELSCORE);
            attribute_LevelBestScore.Value = GameData.Inst.LevelBestScore.ToString();
            dataElement.Attributes.Append(attribute_LevelBestScore);

            XmlAttribute attribute_LongLevelBestScore = xmlDoc.CreateAttribute(BEST_LONGLEVELSCORE);
            attribute_LongLevelBestScore.Value = GameData.Inst.LongLevelBestScore.ToString();
            dataElement.Attributes.Append(attribute_LongLevelBestScore);
            //记录音效
            XmlAttribute attribute_sound = xmlDoc.CreateAttribute(SOUND);
            attribute_sound.Value = AudioController.Inst.IsAudioOn.ToString();
            dataElement.Attributes.Append(attribute_sound);
            
            //记录游戏次数
            XmlAttribute attribute_GameCount = xmlDoc.CreateAttribute(GAMECOUNT);
            attribute_GameCount.Value = GameData.Inst.GameCount.ToString();
            dataElement.Attributes.Append(attribute_GameCount);
            
            XmlAttribute attribute_GradeOnClick = xmlDoc.CreateAttribute(GRADEONCLICK);
            attribute_GradeOnClick.Value = GameData.Inst.GradeOnClick.ToString();
            dataElement.Attributes.Append(attribute_GradeOnClick);

            XmlAttribute attribute_FacebookOnClick = xmlDoc.CreateAttribute(FACEBOOKONCLICK);
            attribute_FacebookOnClick.Value = GameData.Inst.FacebookOnClick.ToString();
            dataElement.Attributes.Append(attribute_FacebookOnClick);

            XmlAttribute attribute_IsNoADS = xmlDoc.CreateAttribute(ISNOADS);
            attribute_IsNoADS.Value = Shop.Inst.IsNoAds.ToString(); ;
            dataElement.Attributes.Append(attribute_IsNoADS);

            //获取路径并保存
            string filePath = GetConfigFilePath();
            string fileDir = GetConfigFileDirectory();
            // The directory under persistentDataPath is created before saving, or Save would fail.
            if (!System.IO.Directory.Exists(fileDir))
            {
                System.IO.Directory.CreateDirectory(fileDir);
            }
            xmlDoc.Save(filePath);
        }
        catch (Exception ex)
        {
            // Save errors are only logged; the caller never sees them.
            Debug.LogError("Saving Config:" + ex.Message);
        }
    }

    /// <summary>
    /// 读取游戏配置
    /// </summary>
    public static void LoadConfig()
    {
        XmlDocument xmlDoc = new XmlDocument();
        // No external resources are resolved while reading the file.
        xmlDoc.XmlResolver = null;
        try
        {
            string filePath = GetConfigFilePath();            
            xmlDoc.Load(filePath);
        }
        catch (Exception ex)
        {
            Debug.Log("Loading Config:" + ex.Message);
        }

        // If loading failed the document is empty, so this returns and every value keeps its
        // default.
        XmlNode root = xmlDoc.SelectSingleNode(RootName);
        if (root == null)
        {
            return;
        }

        XmlNode dataNodes = root.SelectSingleNode(DataName);
        if (dataNodes != null)
        {
            XmlElement nodeElement = dataNodes as XmlElement;
            if (nodeElement != null)
            {
                //获取金币数
                if (nodeElement.HasAttribute(COIN_COUNT))
                {
                    GameData.Inst.CoinCount = StringToInt32(nodeElement.Attributes[COIN_COUNT].Value);
                }
                //获取最高纪录
                if (nodeElement.HasAttribute(BEST_SCORE))
                {
                    GameData.Inst.BestScore = StringToInt32(nodeElement.Attributes[BEST_SCORE].Value);
                }
                if (nodeElement.HasAttribute(BEST_LEVELSCORE))
                {
                    // A level best that fails to parse keeps its current value; the other integers
                    // fall back to 0.
                    GameData.Inst.LevelBestScore = StringToInt32(nodeElement.Attributes[BEST_LEVELSCORE].Value, GameData.Inst.LevelBestScore);
                }
                if (nodeElement.HasAttribute(BEST_LONGLEVELSCORE))
                {
                    GameData.Inst.LongLevelBestScore = StringToInt32(nodeElement.Attributes[BEST_LONGLEVELSCORE].Value, GameData.Inst.LongLevelBestScore);
                }
                //获取音效
                if (nodeElement.HasAttribute(SOUND))
                {
                    AudioController.Inst.IsAudioOn = StringToBool(nodeElement.Attributes[SOUND].Value);
                }
                
                //获取游戏次数
                if (nodeElement.HasAttribute(GAMECOUNT))
                {
                    GameData.Inst.GameCount = StringToInt32(nodeElement.Attributes[GAMECOUNT].Value);
                }

                if (nodeElement.HasAttribute(GRADEONCLICK))
                {
                    GameData.Inst.GradeOnClick = StringToBool(nodeElement.Attributes[GRADEONCLICK].Value);
                }
                if (nodeElement.HasAttribute(FACEBOOKONCLICK))
                {
                    GameData.Inst.FacebookOnClick = StringToBool(nodeElement.Attributes[FACEBOOKONCLICK].Value);
                }
                if (nodeElement.HasAttribute(ISNOADS))
                {
                    Shop.Inst.IsNoAds = StringToBool(nodeElement.Attributes[ISNOADS].Value);
                }
            }
        }
    }

    /// <summary>
    /// 根据不同平台获取存储xml路径
    /// </summary>
    private static string GetConfigFilePath()
    {
        return Application.persistentDataPath + "/" + CONFIG_PATH;
    }

    /// <summary>
    /// 获取文件路径
    /// </summary>
    private static string GetConfigFileDirectory()
    {
        return Application.persistentDataPath + "/Resources/Data";
    }

    /// <summary>
    /// 字符串转换为整型
    /// </summary>
    private static int StringToInt32(string str, int data = 0)
    {
        try
        {
            data = Convert.ToInt32(str);
        }
        catch (Exception ex)
        {
            Debug.Log("Conversion errors:" + ex);
        }
        return data;
    }

    /// <summary>
    /// 字符串转换为布尔值
    /// </summary>
    private static bool StringToBool(string str)
    {
        bool data = false;
        try
        {
            // This accepts the True/False text that bool.ToString writes, in any case; anything
            // else reads as false.
            data = Convert.ToBoolean(str);
        }
        catch { }
        return data;
    }
    
}
