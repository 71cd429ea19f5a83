/*
 * Makes one background star that drifts upward while GameStart is false. Its speed is multiplied
 * by GameMgr.Inst.Pause, so a value of 0 halts it. On reaching y 990 it restarts at y -990 with a
 * new random x, speed and size.
 */
using UnityEngine;

public class UIStar : MonoBehaviour
{
    Vector3 mMoveSpeed;
    Vector3 mScale;

    // Update is called once per frame
    void Update()
    {
        if (!GameMgr.Inst.GameStart)
        {
            Move();
        }
    }

    void Start()
    {
        // The prefab's scale is captured once, so each random resize multiplies this base and
        // never compounds.
        mScale = transform.localScale;

        transform.localPosition = new Vector3(Random.Range(-1200f, 1000f), Random.Range(-990f, 990f), 0);

        // The integer overload excludes 3, so the draw is 0, 1 or 2. Two out of three stars get
        // the slow, small setting of 30 units per second at 0.25–0.6 scale, and one out of three
        // gets 60 units per second at 0.4–0.75 scale.
        int random = Random.Range(0, 3);
        switch (random)
        {
            case 0:
            case 1:
                mMoveSpeed = new Vector3(0, 30f, 0);
                transform.localScale = mScale * Random.Range(0.25f, 0.6f);
                break;
            case 2:
                mMoveSpeed = new Vector3(0, 60f, 0);
                transform.localScale = mScale * Random.Range(0.4f, 0.75f);
                break;
        }
    }

    void Move()
    {
        transform.localPosition += mMoveSpeed * Time.deltaTime * GameMgr.Inst.Pause;
        if (transform.localPosition.y >= 990)
        {
            transform.localPosition = new Vector3(Random.Range(-1200f, 1000f), -990, 0);

            int random = Random.Range(0, 3);
            switch (random)
            {
                case 0:
                case 1:
                    mMoveSpeed = new Vector3(0, 30f, 0);
                    transform.localScale = mScale * Random.Range(0.25f, 0.6f);
                    break;
                case 2:
                    mMoveSpeed = new Vector3(0, 60, 0);
                    transform.localScale = mScale * Random.Range(0.4f, 0.75f);
                    break;
            }
        }
    }

    public void DestroyStar()
    {
        Destroy(gameObject);
    }
}
