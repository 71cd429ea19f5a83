/*
 * Moves the object around an ellipse centred on its parent's origin. m_EllipseW is the horizontal
 * half-axis and m_EllipseH the vertical one. The angle advances each frame by the frame time times
 * m_Speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlanetController : MonoBehaviour
{
    Vector3 mMoveSpeed;
    Vector3 mScale;

    Image ThisSpriite;

    float mAngle;

    public float m_EllipseH;
    public float m_EllipseW;
    public float m_Speed;

    void Update()
    {
         Ellipse();
    }

    void Start()
    {
       
    }

    void Init()
    {
        ThisSpriite = GetComponent<Image>();
        ThisSpriite.sprite = Resources.Load<Sprite>("Ball/ball_" + Random.Range(1, 31));

        mScale = transform.localScale;

        ThisSpriite.color = new Color(1, 1, 1, Random.Range(0.2f, 0.5f));

        transform.localPosition = new Vector3(Random.Range(-800, 800), Random.Range(-1000, 1000), 0);
        mMoveSpeed = new Vector3(0, Random.Range(60, 90), 0);
        transform.localScale = mScale * Random.Range(0.4f, 0.75f);
    }

    void Move()
    {
        transform.localPosition += mMoveSpeed * Time.deltaTime * GameMgr.Inst.Pause;
        if (transform.localPosition.y >= 1000)
        {
            ThisSpriite.sprite = Resources.Load<Sprite>("Ball/ball_" + Random.Range(1, 31));

            ThisSpriite.color = new Color(1, 1, 1, Random.Range(0.2f, 0.5f));

            transform.localPosition = new Vector3(Random.Range(-800, 800), -1000, 0);
            mMoveSpeed = new Vector3(0, Random.Range(60f, 90f), 0);

            transform.localScale = mScale * Random.Range(0.4f, 0.75f);
        }
    }

    void Ellipse()
    {
        // The step is scaled by |sin(angle)| but never below 0.7. Near angles 0 and π, at the ends
        // of the width axis, the factor is 0.7. At π/2 and 3π/2, at the top and bottom, it reaches
        // 1.
        mAngle += Time.deltaTime * m_Speed * (Mathf.Abs(Mathf.Sin(mAngle)) < 0.7f ? 0.7f : Mathf.Abs(Mathf.Sin(mAngle)));

        // Wrapping keeps the angle small, so float precision does not drift over long sessions.
        if (mAngle > 2 * Mathf.PI)
        {
            mAngle -= 2 * Mathf.PI;
        }

        float w = m_EllipseW * Mathf.Cos(mAngle);
        float h = m_EllipseH * Mathf.Sin(mAngle);
        transform.localPosition = new Vector3(w, h, 0);
    }
}
