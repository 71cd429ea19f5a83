/*
 * Cross-fades a set of background sprites and spawns stars while the game runs. Start shows one
 * random sprite at full alpha and activates its neighbour at alpha 0. Update spawns stars on a
 * random timer. Each time GameMgr raises its background-change flag, Update fades in the
 * neighbour, promotes it, and picks the next neighbour, bouncing back and forth across the array.
 */
using System;
using UnityEngine;

public class backgroundController : MonoBehaviour {

    public SpriteRenderer[] m_BackgroundSprite;
    public Material m_Backgroundmat;
    public Transform m_SterParent;
    public StarController m_Star;

    private float mTime;
    private int mCurrent;
    private int mNext;
    private int mStep;

    void Start ()
    {
        foreach (var mSplayer in m_BackgroundSprite)
        {
            mSplayer.gameObject.SetActive(true);
            // Each sprite gets its own material copy, so setting "_Alpha" on one sprite leaves the
            // others unchanged.
            mSplayer.material = Instantiate(m_Backgroundmat);
            mSplayer.gameObject.SetActive(false);
        }
        mStep = 1;
        mTime = UnityEngine.Random.Range(0f, 0.5f);
        mCurrent = UnityEngine.Random.Range(0, m_BackgroundSprite.Length);
        for (int n = 0; n<m_BackgroundSprite.Length;n++)
        {
            if(n==mCurrent)
            {
                m_BackgroundSprite[n].gameObject.SetActive(true);
                m_BackgroundSprite[n].material.SetFloat("_Alpha", 1f);
                m_BackgroundSprite[n].sortingLayerName = "Default";
            }
            else
            {
                m_BackgroundSprite[n].material.SetFloat("_Alpha", 0f);
            }
        }
        // The next sprite is the neighbour in direction mStep; at the last index the direction
        // reverses. For example, with three sprites and mCurrent 2, mNext becomes 1 and mStep
        // becomes -1.
        mNext = mCurrent + mStep;
        if(mNext == m_BackgroundSprite.Length)
        {
            mNext = mCurrent - mStep;
            mStep = -1;
        }
        m_BackgroundSprite[mNext].gameObject.SetActive(true);
    }

    private void Update()
    {
        if(GameMgr.Inst.GameStart)
        {
            CreateStar();
            if(GameMgr.Inst.BackGroundChange)
            {
                BackgroundChange();
            }
        }
    }

    void CreateStar()
    {
        // The countdown is reset to a random 0 to 0.5 seconds after each spawn.
        mTime -= Time.deltaTime;
        if(mTime<=0f)
        {
            GameObject mStarObj = Instantiate(m_Star.gameObject);
            mStarObj.transform.parent = m_SterParent;
            mTime = UnityEngine.Random.Range(0f, 0.5f);
        }
    }

    void BackgroundChange()
    {
        // Alpha rises by deltaTime each frame, so fading in from 0 takes about one second.
        m_BackgroundSprite[mNext].material.SetFloat("_Alpha", m_BackgroundSprite[mNext].material.GetFloat("_Alpha") + 1f * Time.deltaTime);
        if(m_BackgroundSprite[mNext].material.GetFloat("_Alpha")>=1f)
        {
            m_BackgroundSprite[mCurrent].material.SetFloat("_Alpha", 0f);
            m_BackgroundSprite[mCurrent].sortingLayerName = "background";
            m_BackgroundSprite[mCurrent].gameObject.SetActive(false);
            m_BackgroundSprite[mNext].sortingLayerName = "Default";
            mCurrent = mNext;
            mNext = mCurrent + mStep;
            if(mNext == m_BackgroundSprite.Length)
            {
                mNext = mCurrent - mStep;
                mStep = -1;
            }
            else if(mNext == -1)
            {
                // At index 0 while moving down, mNext = 0 - (-1) = 1 and the direction turns
                // upward.
                mNext = mCurrent - mStep;
                mStep = 1;
            }
            m_BackgroundSprite[mNext].gameObject.SetActive(true);
            // Clearing the flag ends this transition, so each raise of the flag yields one
            // cross-fade.
            GameMgr.Inst.BackGroundChange = false;
        }
    }
}
