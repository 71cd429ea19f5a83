/*
 * While GameStart is false, spawns a copy of m_Star under m_Child each time a random countdown of
 * 0 to 0.5 s expires, and then draws a new countdown.
 */
using UnityEngine;

public class UIBackground : MonoBehaviour
{
    public UIStar m_Star;

    public Transform m_Child;

    float mTime;

    private void Start()
    {
        mTime = Random.Range(0, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameMgr.Inst.GameStart)
        {
            CreateStar();
        }
    }

    void CreateStar()
    {
        mTime -= Time.deltaTime;

        if (mTime <= 0)
        {
            GameObject star = Instantiate(m_Star.gameObject);
            // UIStar.Start places the copy itself afterwards, so where it lands on parenting does
            // not matter.
            star.transform.parent = m_Child;

            mTime = Random.Range(0, 0.5f);
        }
    }
}
