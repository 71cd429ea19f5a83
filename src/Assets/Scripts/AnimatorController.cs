/*
 * Central scene singleton for animation. It holds inspector-assigned Spine skeletons and Unity
 * Animators, and gives other scripts one method per effect that clears, triggers or restarts the
 * right one. Awake stores the instance so callers reach it through Inst, and Start disables the
 * object shake Animator until ObjectAniPlay enables it. Pause zeroes the time scale or speed of a
 * fixed set of these references, and Continue restores them. For the player, Continue uses
 * mPlayerAniSpeed, so a pause keeps the player's current playback rate. PlayerAniPlay alone sets
 * that rate and the two attack flags, reading GameMgr.Inst.PlayerForce as ObjectAniPlay also does.
 */
using UnityEngine;
using Spine.Unity;

public class AnimatorController : MonoBehaviour
{
	public SkeletonAnimation m_PlayerAni;
    public SkeletonAnimation m_EffectAni;
	public SkeletonGraphic m_PerfectAni;
	public SkeletonGraphic m_PerfectTxtAni;
	public SkeletonGraphic m_NewBestAni;
	public Animator m_UIShakeAni;
    public Animator m_BackgroundAni;
    public Animator m_PlanetOne;
    public Animator m_PlanetTwo;
    public Animator m_ObjectAni;
	public Animator m_ScoreAni;
	public Animator m_GradeAni;
	public Animator m_GuidanceAni;
	public Animator m_Guidance_2Ani;
	public Animator m_UIBackgroundStarAni;
	public Animator m_OurGamesAni;
	private static AnimatorController _Inst;
	/// <summary>
	/// Last time scale chosen by PlayerAniPlay: 1 for entrance and idle, 2 or 3 for the attack, 0.5
	/// for the attack finish. Continue writes it back after a pause.
	/// </summary>
	private float mPlayerAniSpeed;
	private float mEffectAniSpeed;
	/// <summary>
	/// True only while the attack animation (index 2) was the last one started; index 3 clears it
	/// and sets PlayerAniAttackEnd instead.
	/// </summary>
	public bool PlayerAniAttack{get;set;}
	public bool PlayerAniAttackEnd{get;set;}
	public static AnimatorController Inst
	{
		get
		{
			return _Inst;
		}
	}
	// Use this for initialization
	void Awake()
	{
		_Inst  = this;
	}
	void Start () 
	{
		// Kept disabled so the shake clip does not run on its own; ObjectAniPlay re-enables it
		// before each play.
		m_ObjectAni.enabled  = false;
	}
	void Update () 
	{
	}
	//游戏开始
	public void Continue()
	{
		if(m_PlayerAni.timeScale== 0)
		{
			// Restores the rate the current player animation was started with, not 1; for example,
			// an attack begun with PlayerForce 1 resumes at 2.
			m_PlayerAni.timeScale = mPlayerAniSpeed;
		}
		// The effect skeleton is only touched while its object is active, matching Pause, which
		// skips it in the same case.
		if(m_EffectAni.gameObject.activeInHierarchy && m_EffectAni.timeScale == 0)
		{
			m_EffectAni.timeScale = 1;
		}
		if(m_PerfectAni.timeScale == 0)
		{
			m_PerfectAni.timeScale =1;
		}
		if(m_PerfectTxtAni.timeScale == 0)
		{
			m_PerfectTxtAni.timeScale =1;
		}
		if(m_PlanetOne.speed == 0)
		{
			m_PlanetOne.speed =1;
		}
		if(m_PlanetTwo.speed == 0)
		{
			m_PlanetTwo.speed =1;
		}
		if(m_ObjectAni.speed == 0)
		{
			m_ObjectAni.speed =1;
		}
		if(m_ScoreAni.speed == 0)
		{
			m_ScoreAni.speed =1;
		}
		if(m_GuidanceAni.speed == 0)
		{
			m_GuidanceAni.speed =1;
		}
		if(m_UIBackgroundStarAni.speed == 0)
		{
			m_UIBackgroundStarAni.speed =1;
		}
		if(m_UIShakeAni.speed == 0)
		{
			m_UIShakeAni.speed = 1;
		}
	}
	//游戏暂停
	public void Pause()
	{
		// Each reference is checked so that a value already at zero is left alone. The effect
		// skeleton is skipped while inactive, and effectAniPlay activates it again later.
		if(m_PlayerAni.timeScale != 0)
		{
			m_PlayerAni.timeScale = 0;
		}
		if(m_EffectAni.gameObject.activeInHierarchy &&m_EffectAni.timeScale != 0)
		{
			m_EffectAni.timeScale = 0;
		}
		if(m_PerfectAni.timeScale != 0)
		{
			m_PerfectAni.timeScale =0;
		}
		if(m_PerfectTxtAni.timeScale != 0)
		{
			m_PerfectTxtAni.timeScale =0;
		}
		if(m_PlanetOne.speed != 0)
		{
			m_PlanetOne.speed =0;
		}
		if(m_PlanetTwo.speed != 0)
		{
			m_PlanetTwo.speed =0;
		}
		if(m_ObjectAni.speed != 0)
		{
			m_ObjectAni.speed =0;
		}
		if(m_ScoreAni.speed != 0)
		{
			m_ScoreAni.speed =0;
		}
		if(m_GuidanceAni.speed != 0)
		{
			m_GuidanceAni.speed =0;
		}
		if(m_UIBackgroundStarAni.speed != 0)
		{
			m_UIBackgroundStarAni.speed =0;
		}
		if(m_UIShakeAni.speed != 0)
		{
			m_UIShakeAni.speed = 0;
		}
	}
	public void GuidanceAniOneReset()
	{
		m_GuidanceAni.SetTrigger("Reset");
	}
	public void UIShakeAniPlay()
	{
		if(m_UIShakeAni != null)
		{
			m_UIShakeAni.SetTrigger("Play");
		}
	}
	public void GuidanceAniOnePlay()
	{
		if(m_GuidanceAni != null)
		{
			m_GuidanceAni.SetTrigger("One");
		}
	}
	public void GuidanceAniTwoPlay()
	{
		if(m_GuidanceAni != null)
		{
			m_GuidanceAni.SetTrigger("Two");
		}
	}
	public void m_Guidance_2AniPlay()
	{
		if(m_Guidance_2Ani!=null)
		{
			// Layer 0 is restarted from time 0 only when it is not already in that state, so
			// repeated calls leave a running clip alone.
			if(!m_Guidance_2Ani.GetCurrentAnimatorStateInfo(0).IsName("GuidanceAni_2"))
			{
				m_Guidance_2Ani.Play("GuidanceAni_2",0,0);
			}
		}
	}
	/// <summary>
	/// 完美摸击特效播放
	/// </summary>
	public void PerfectAniPlay()
	{
		if(m_PerfectAni != null)
		{
			// Clearing the tracks first makes the new animation start at once on an empty track 0
			// instead of mixing in from whatever was playing.
			m_PerfectAni.AnimationState.ClearTracks();
			m_PerfectAni.AnimationState.SetAnimation(0,"jin du tiao",false);
		}
	}
	/// <summary>
	/// 完美特效文本
	/// </summary>
	public void PerfectTxtAniPlay()
	{
		if(m_PerfectTxtAni != null)
		{			
			m_PerfectTxtAni.AnimationState.ClearTracks();
			// Loops until PerfectTxtAniEnd replaces it with a non-looping clip.
			m_PerfectTxtAni.AnimationState.SetAnimation(0,"animation",true);
		}
	}
	/// <summary>
	/// 完美文本消失
	/// </summary>
	public void PerfectTxtAniEnd()
	{
		if(m_PerfectTxtAni != null)
		{			
			m_PerfectTxtAni.AnimationState.ClearTracks();
			m_PerfectTxtAni.AnimationState.SetAnimation(0,"xiao shi",false);
		}
	}
	/// <summary>
	/// 最高分动画
	/// </summary>
	public void NewBestAniPlay()
	{
		if(m_NewBestAni != null)
		{
			m_NewBestAni.AnimationState.ClearTracks();
			// The three NewBest methods share track 0: NewBestAniPlay plays one pass,
			// NewBestAniWait loops, and NewBestAniInit plays one pass of another clip.
			m_NewBestAni.AnimationState.SetAnimation(0,"tan chu",false);
		}
	}
	public void NewBestAniWait()
	{
		if(m_NewBestAni != null)
		{
			m_NewBestAni.AnimationState.ClearTracks();
			m_NewBestAni.AnimationState.SetAnimation(0,"dai ji",true);
		}
	}
	public void NewBestAniInit()
	{
		if(m_NewBestAni != null)
		{
			m_NewBestAni.AnimationState.ClearTracks();
			m_NewBestAni.AnimationState.SetAnimation(0,"xiaoshi",false);
		}
	}
	/// <summary>
	///设置要播放的动画烟花特效的序列号
	/// </summary>
	/// <param name="AniIndex">Ani index.</param>
	public void effectAniPlay(int AniIndex)
	{
		if(m_EffectAni != null)
		{
			// Activated before the animation is set, because Pause and Continue skip this skeleton
			// while it is inactive.
			m_EffectAni.gameObject.SetActive(true);
			m_EffectAni.state.ClearTracks();
			// An index outside 0 to 3 leaves the tracks cleared with nothing set.
			switch(AniIndex)
			{
				case 0:
					m_EffectAni.state.SetAnimation(0,"texiao 1",false);
					break;
				case 1:
					m_EffectAni.state.SetAnimation(0,"texiao 2",false);
					break;
				case 2:
					m_EffectAni.state.SetAnimation(0,"texiao 3",false);
					break;
				case 3:
					m_EffectAni.state.SetAnimation(0,"texiao 4",false);
					break;
			}
		}
	}
	/// <summary>
	/// 设置要播放的动画的队列号
	/// </summary>
	/// <param name="AniIndex">Ani index.</param>
	public void PlayerAniPlay(int AniIndex)
	{
		if(m_PlayerAni != null)
		{
			m_PlayerAni.state.ClearTracks();
			// An index outside 0 to 3 only clears the tracks; the flags and mPlayerAniSpeed keep
			// their old values.
			switch(AniIndex)
			{
				//人物出场动画
				case 0:
					PlayerAniAttack = false;
					PlayerAniAttackEnd = false;
					mPlayerAniSpeed = 1;
					m_PlayerAni.timeScale = mPlayerAniSpeed;
					m_PlayerAni.state.SetAnimation(0,"xiajiang",false);
					break;
				//人物待机动画
				case 1:
					PlayerAniAttack = false;
					PlayerAniAttackEnd = false;
					mPlayerAniSpeed = 1;
					m_PlayerAni.timeScale = mPlayerAniSpeed;
					m_PlayerAni.state.SetAnimation(0,"daiji",true);
					break;
				//人物攻击动画
				case 2:
					PlayerAniAttack = true;
					PlayerAniAttackEnd = false;					
					// A force of exactly 1 gives rate 2; any other value, weaker or stronger,
					// gives rate 3.
					if(GameMgr.Inst.PlayerForce == 1)
					{
						mPlayerAniSpeed = 2;
					}
					else
					{
						mPlayerAniSpeed = 3;
					}
					m_PlayerAni.timeScale = mPlayerAniSpeed;
					m_PlayerAni.state.SetAnimation(0,"gongji",false);
					break;
				case 3:
					PlayerAniAttack = false;
					PlayerAniAttackEnd = true;
					mPlayerAniSpeed = 0.5f;
					m_PlayerAni.timeScale = mPlayerAniSpeed;
					m_PlayerAni.state.SetAnimation(0,"gongjiwancheng",false);
					break;
			}
		}
	}
	/// <summary>
	/// UI背景星星动画第一次播放
	/// </summary>
	public void UIBackgroundStarAniOnePlay()
	{
		if(m_UIBackgroundStarAni != null)
		{
			m_UIBackgroundStarAni.SetTrigger("One");
		}
	}
	/// <summary>
	/// UI背景星星动画第二次播放
	/// </summary>
	public void UIBackgroundStarAniTwoPlay()
	{
		if(m_UIBackgroundStarAni != null)
		{
			m_UIBackgroundStarAni.SetTrigger("Two");
		}
	}
	/// <summary>
	/// 结算动画播放
	/// </summary>
	public void GradeAniPlay()
	{
		if(m_GradeAni != null)
		{
			m_GradeAni.SetTrigger("Play");
		}
	}
	/// <summary>
	/// 播放logo
	/// </summary>
	public void OurGamesPlay()
	{
		if(m_OurGamesAni!=null)
		{
			if( m_OurGamesAni.enabled==false)
			{
				m_OurGamesAni.enabled = true;
			}
			m_OurGamesAni.Play("OurGamesAni",0,0);
		}
		
	}
	/// <summary>
	/// 震动动画播放
	/// </summary>
	public void ObjectAniPlay()
	{
		if( m_ObjectAni.enabled==false)
		{
			m_ObjectAni.enabled = true;
		}
		// The force band picks where in the shake clip playback starts, so weaker strikes play a
		// shorter tail. A force of 1 starts at 0, a force from 0.9 up to but not including 1
		// starts at 0.33, and 0.85 starts at 0.5. Values above 1 fall into the 0.33 band, and
		// forces below 0.6 play nothing. The background clip restarts from 0 in every band that
		// plays.
		if(GameMgr.Inst.PlayerForce == 1)
		{
			m_ObjectAni.Play("ShakeAni_1",0,0);
            m_BackgroundAni.Play("BackgroundAni",0,0);
		}
		else if(GameMgr.Inst.PlayerForce >= 0.9f)
		{
			m_ObjectAni.Play("ShakeAni_1",0,0.33f);
            m_BackgroundAni.Play("BackgroundAni",0,0);
        }
        else if (GameMgr.Inst.PlayerForce >= 0.8f && GameMgr.Inst.PlayerForce < 0.9f)
        {
            m_ObjectAni.Play("ShakeAni_1", 0, 0.5f);
            m_BackgroundAni.Play("BackgroundAni", 0, 0);
        }
        else if (GameMgr.Inst.PlayerForce >= 0.7f && GameMgr.Inst.PlayerForce < 0.8f)
        {
            m_ObjectAni.Play("ShakeAni_1", 0, 0.67f);
            m_BackgroundAni.Play("BackgroundAni", 0, 0);
        }
        else if (GameMgr.Inst.PlayerForce >= 0.6f && GameMgr.Inst.PlayerForce < 0.7f)
        {
            m_ObjectAni.Play("ShakeAni_1", 0, 0.84f);
            m_BackgroundAni.Play("BackgroundAni", 0, 0);
        }
	}
    public void ScoreAniPlay()
    {
        if(m_ScoreAni.enabled == false)
        {
        	m_ScoreAni.enabled = true;
        }
        // The score clip only starts while GameMgr.Inst.GameStart is true, though the Animator is
        // enabled either way.
        if(GameMgr.Inst.GameStart)
        {
		m_ScoreAni.Play("pingfendonghua",0,0);
		}
    }
    public void PlayingAniReset()
    {
    	// Each Play at time 0 followed by speed 0 holds the Animator on its first frame. Continue
    	// later sets these speeds back to 1 because it restores any that are zero.
    	m_ScoreAni.Play("pingfendonghua",0,0);
    	m_ScoreAni.speed =0;

    	m_GuidanceAni.Play("GuidanceAni",0,0);
    	m_GuidanceAni.speed =0;

    	m_UIShakeAni.Play("PerfectAni",0,0);
    	m_UIShakeAni.speed =0;
    }
    /// <summary>
    /// 星球动画播放第一次
    /// </summary>
    public void PlanetOnePlay()
    {
        m_PlanetOne.Play("PlanetCrackAnimator", 0, 0.0f);
        // The sound goes through AudioController, which plays it only when audio is on.
        AudioController.Inst.PlayDown_floor_Audio();
    }
    /// <summary>
    /// 星球动画播放第二次
    /// </summary>
    public void PlanetTwoPlay()
    {
        m_PlanetTwo.Play("PlanetCrackAnimatorTwo", 0, 0.0f);
        AudioController.Inst.PlayDown_floor_Audio();
    }
    /// <summary>
    /// 星球动画播放第一次还原
    /// </summary>
    public void PlantOneReset()
    {
        m_PlanetOne.Play("idle");
    }
    /// <summary>
    /// 星球动画播放第二次还原
    /// </summary>
    public void PlantTwoReset()
    {
        m_PlanetTwo.Play("idle");
    }
}
