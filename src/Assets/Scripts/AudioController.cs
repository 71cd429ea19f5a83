/*
 * Plays the game's sound effects through inspector-assigned AudioSources, one per sound, reached
 * through the static Inst set in Awake. Each Play method does nothing unless its source is
 * assigned and IsAudioOn is true. Since that flag starts false, nothing sounds until another
 * script sets it. Pausing and stopping the background music ignore the flag. PlayCrackAudio_1
 * plays a fresh clone of its source each time, and Update destroys each clone once it has
 * finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioController : MonoBehaviour
{
	private static AudioController mInst;
	public AudioSource m_BackgroundAudio;
	public AudioSource m_ButtonAudio;
	public AudioSource m_StrikeAudio_1;
	public AudioSource m_StrikeAudio_2;
	public AudioSource m_StrikeAudio_3;
	public AudioSource m_CrackAudio_1;
	public AudioSource m_CrackAudio_2;
	public AudioSource m_CrackAudio_3;
	public AudioSource m_WinAudio;
	public AudioSource m_FailAudio;
	public AudioSource m_End_Audio;
	public AudioSource m_NewBest_Audio;
	public AudioSource m_Grade_Audio;
	public AudioSource m_Perfect_Audio;
	public AudioSource m_Score_Audio;
	public AudioSource m_Down_floor_Audio;
    /// <summary>
    /// Live clones made by PlayCrackAudio_1; Update removes them once they stop playing.
    /// </summary>
    public List<AudioSource> m_CrackAudioList_1;
	private bool mIsAudioOn;

    // Use this for initialization
	void Awake () 
	{
		mInst = this;
	}
	

	void Update ()
    {
        // Walking from the end keeps Remove from shifting an unvisited entry into the current
        // index.
        for (int i = m_CrackAudioList_1.Count - 1; i >= 0; i--)
        {
            if (m_CrackAudioList_1[i] != null && m_CrackAudioList_1[i].isPlaying == false)
            {
                Destroy(m_CrackAudioList_1[i].gameObject);
                m_CrackAudioList_1.Remove(m_CrackAudioList_1[i]);
            }
        }
    }

    public static AudioController Inst 
	{
		get
		{
			return mInst;
		}
	}
	public bool IsAudioOn
	{
		get
		{
			return mIsAudioOn;
		}
		set
		{
			mIsAudioOn = value;
		}
	}
	/// <summary>
	/// 播放碎片音效
	/// </summary>
	public void PlayDown_floor_Audio()
	{
		if(m_Down_floor_Audio != null  && mIsAudioOn)
		{
			m_Down_floor_Audio.Play();
		}
	}
	/// <summary>
	/// 胜利音效
	/// </summary>
	public void PlayWinAudio()
	{
		if(m_WinAudio != null  && mIsAudioOn)
		{
			m_WinAudio.Play();
		}
	}
	/// <summary>
	/// 失败音效
	/// </summary>
	public void PlayFailAudio()
	{
		if(m_FailAudio != null  && mIsAudioOn)
		{
			m_FailAudio.Play();
		}
	}
	/// <summary>
	/// 结算音效
	/// </summary>
	public void PlayEndAudio()
	{
		if(m_End_Audio != null && mIsAudioOn)
		{
			m_End_Audio.Play();
		}
	}
	/// <summary>
	///评分音效
	/// </summary>
	public void PlayScore_Audio()
	{
		if(m_Score_Audio != null && mIsAudioOn)
		{
			m_Score_Audio.Play();
		}
	}
	public void PlayNewBestAudio()
	{
		if(m_NewBest_Audio != null && mIsAudioOn)
		{
			m_NewBest_Audio.Play();
		}
	}
	/// <summary>
	///评分音效
	/// </summary>
	public void PlayGradeAudio()
	{
		// Unlike the other sounds, this one also requires GameMgr.Inst.GameStart to be false, so
		// it stays silent during play.
		if(m_Grade_Audio != null && mIsAudioOn && GameMgr.Inst.GameStart == false)
		{
			m_Grade_Audio.Play();
		}
	}
	/// <summary>
	///完美
	/// </summary>
	public void PlayPerfect_Audio()
	{
		if(m_Perfect_Audio != null && mIsAudioOn)
		{
			m_Perfect_Audio.Play();
		}
	}
	/// <summary>
	/// 游戏背景音效
	/// </summary>
	public void PlayBackgroundAudio()
	{
		if(m_BackgroundAudio != null  && mIsAudioOn)
		{
			m_BackgroundAudio.Play();
		}
	}
	/// <summary>
	///暂停背景音效
	/// </summary>
	public void PauseBackgroundAudio()
	{
		// Pause and Stop run even with audio off, so the music can still be halted after the flag
		// is cleared.
		if(m_BackgroundAudio != null)
		{
			m_BackgroundAudio.Pause();
		}
	}
	/// <summary>
	///停止背景音效
	/// </summary>
	public void StopBackgroundAudio()
	{
		if(m_BackgroundAudio != null)
		{
			m_BackgroundAudio.Stop();
		}
	}
	/// <summary>
	///游戏按钮音效
	/// </summary>
	public void PlayButtonAudio()
	{
		if(mIsAudioOn && m_ButtonAudio != null)
		{
			m_ButtonAudio.Play();
		}
	}
	/// <summary>
	/// 游戏冲击音效
	/// </summary>
	public void PlayStrikeAudio_1()
	{
		if(mIsAudioOn&& m_StrikeAudio_1 != null)
		{
			m_StrikeAudio_1.Play();
		}
	}
	public void PlayStrikeAudio_2()
	{
		if(mIsAudioOn && m_StrikeAudio_2 != null)
		{
			m_StrikeAudio_2.Play();
		}
	}
	public void PlayStrikeAudio_3()
	{
		if(mIsAudioOn && m_StrikeAudio_3 != null)
		{
			m_StrikeAudio_3.Play();
		}
	}
	/// <summary>
	/// 游戏开裂音效
	/// </summary>
	public void PlayCrackAudio_1()
	{
		if(mIsAudioOn&& m_CrackAudio_1 != null)
		{
            // Cloning the whole GameObject gives an independent AudioSource, so a new crack does
            // not cut off one still playing. The clone goes into the list so Update can destroy it
            // when it is done.
            GameObject tFX = Instantiate(m_CrackAudio_1.gameObject);
            AudioSource tAudioSource = tFX.GetComponent<AudioSource>();
            tAudioSource.Play();
            m_CrackAudioList_1.Add(tAudioSource);

        }
    }
	public void PlayCrackAudio_2()
	{
		if(mIsAudioOn && m_CrackAudio_2 != null)
		{
			m_CrackAudio_2.Play();
		}
	}
	public void PlayCrackAudio_3()
	{
		if(mIsAudioOn && m_CrackAudio_3 != null)
		{
			m_CrackAudio_3.Play();
		}
	}
}
