/*
 * A single debris sprite. Start, through Init, picks a random sprite and one of three zones (top,
 * middle or bottom), each with its own speed, spin and direction ranges, and hides the piece at
 * scale zero. Only the Activ method matching the chosen zone gives it a size and starts it. After
 * that, Update drifts it, fades it and spins it.
 */
using UnityEngine;

public class Detritus : MonoBehaviour {

	public Sprite[] m_textures;  
    public float m_Size;
	private int mPosNum;
	private SpriteRenderer mSprite;
	private Vector3 mPosition;
	private Vector3 mMoveDirection;
	private float mTime;
	private float mSpeed;
	private float mRotateSpeed;
	private bool mActiv;
	
	
	// Use this for initialization
	void Start () 
	{
		mActiv = false;
		mSprite = this.GetComponent<SpriteRenderer> ();
		Init ();
		// Init itself leaves the transform where it is; only Start applies mPosition, which
		// Position also exposes.
		this.transform.localPosition = mPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mActiv)
		{
			Move();
			Rotate();
		}
	}

	public Vector3 Position
    {
		get
        {
			return mPosition;
		}
	}
	public void Init()
	{
		mTime = 0;
		mSprite.color = new Vector4 (1.0f, 1.0f, 1.0f, 1.0f);
		mActiv = false;
		this.transform.localScale = Vector3.zero;
		// Needs at least one sprite in m_textures; the integer Range excludes its upper bound.
		int texNum = Random.Range (0, m_textures.Length);
		mSprite.sprite = m_textures [texNum];
		// The integer Range gives 0, 1 or 2, the zone checked by UpActiv, MiddleActiv and
		// DownActiv.
		mPosNum = Random.Range (0, 3);
		switch (mPosNum)
		{
		case 0:
			mSpeed = Random.Range(1.0f, 2.0f);
			mRotateSpeed = Random.Range(-20.0f, 20.0f);
			mPosition = new Vector3(0,0.5f,0);
			mMoveDirection = new Vector3(Random.Range(-1.0f, 1.0f),Random.Range(0,1.0f),0).normalized;
			break;
		case 1:
			mSpeed = Random.Range(0, 0.1f);
			mRotateSpeed = Random.Range(-10.0f, 10.0f);
			mPosition = new Vector3(0, Random.Range(-0.4f, 0.4f),0);
			mMoveDirection = new Vector3(Random.Range(-1.0f, 1.0f),Random.Range(-1.0f,1.0f),0).normalized;
			break;
		case 2:
			mSpeed = Random.Range(0.2f, 0.5f);
			mRotateSpeed = Random.Range(-10.0f, 10.0f);
			mPosition = new Vector3(0, Random.Range(-0.5f,-0.4f),0);
			mMoveDirection = new Vector3(Random.Range(-0.5f,0.5f),Random.Range(-0.5f,-1.0f),0).normalized;
			break;
		}
	}
	void Move()
    {
        transform.localPosition += mMoveDirection * mSpeed * Time.deltaTime * GameMgr.Inst.Pause;
        // With a Pause factor of 1, a fully opaque piece fades out in four seconds.
        mAlpha = mSprite.color.a - Time.deltaTime * 0.25f * GameMgr.Inst.Pause; 
		mSprite.color = new Vector4 (1.0f, 1.0f, 1.0f, mAlpha);
		mTime += Time.deltaTime;
    }
    float mAlpha;
    void Rotate()
	{
		//mRotateSpeed为60帧时每帧的角度
		this.transform.Rotate (0, 0, mRotateSpeed * 60f * Time.deltaTime * GameMgr.Inst.Pause);
    }
	public void UpActiv(float DetritusSize)
	{
		if(mPosNum == 0)
		{
			// Scale is 0.1 × DetritusSize × m_Size on x and y, so size 2 with m_Size 1.5 gives
			// 0.3; z is zero.
			this.transform.localScale = new Vector3(0.1f * DetritusSize * m_Size,0.1f * DetritusSize * m_Size,0);
			mActiv = true;
		}
	}
	public void MiddleActiv(float DetritusSize)
	{
		if(mPosNum == 1)
		{
			this.transform.localScale = new Vector3(0.1f * DetritusSize * m_Size,0.1f * DetritusSize * m_Size,0);
			mActiv = true;
		}
	}
	public void DownActiv(float DetritusSize)
	{
		if(mPosNum == 2)
		{
			this.transform.localScale = new Vector3(0.1f * DetritusSize * m_Size,0.1f * DetritusSize * m_Size,0);
			mActiv = true;
		}
	}
}
