using System;
using UnityEngine;

public class backgroundController : MonoBehaviour {

    public SpriteRenderer[] m_BackgroundSprite;
    public Material m_Backgroundmat;
    public Transform m_SterParent;
    public StarController m_Star;

    private float mTime;
    private int a;
    private int b;
    private int c;

    void Start ()
    {
        foreach (var mSplayer in m_BackgroundSprite)
        {
            mSplayer.gameObject.SetActive(true);
            mSplayer.material = Instantiate(m_Backgroundmat);
            mSplayer.gameObject.SetActive(false);
        }
        c = 1;
        mTime = UnityEngine.Random.Range(0f, 0.5f);
        a = UnityEngine.Random.Range(0, m_BackgroundSprite.Length);
        for (int n = 0; n<m_BackgroundSprite.Length;n++)
        {
            if(n==a)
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
        b = a + c;
        if(b == m_BackgroundSprite.Length)
        {
            b = a - c;
            c = -1;
        }
        m_BackgroundSprite[b].gameObject.SetActive(true);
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
        m_BackgroundSprite[b].material.SetFloat("_Alpha", m_BackgroundSprite[b].material.GetFloat("_Alpha") + 1f * Time.deltaTime);
        if(m_BackgroundSprite[b].material.GetFloat("_Alpha")>=1f)
        {
            m_BackgroundSprite[a].material.SetFloat("_Alpha", 0f);
            m_BackgroundSprite[a].sortingLayerName = "background";
            m_BackgroundSprite[a].gameObject.SetActive(false);
            m_BackgroundSprite[b].sortingLayerName = "Default";
            a = b;
            b = a + c;
            if(b == m_BackgroundSprite.Length)
            {
                b = a - c;
                c = -1;
            }
            else if(b == -1)
            {
                b = a - c;
                c = 1;
            }
            m_BackgroundSprite[b].gameObject.SetActive(true);
            GameMgr.Inst.BackGroundChange = false;
        }
    }
}
