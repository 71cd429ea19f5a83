/*
 * Drifts a tinted sprite toward random target points and slowly shifts its colour channels toward
 * random target values.
 */
using UnityEngine;

public class FogConltroller : MonoBehaviour {
	private Vector3 m_TargetPos;

	public SpriteRenderer m_Sprite;

	public float m_Speed;

	int mTargetNum;

	private const float mColorIgnore = 0.004f;

	private const float mColorChangeSpeed = 0.002f;

	private float mTime;

	private Vector3 mDirection;

	private float a;
	private float b;
	private float g;
	private float r;

	void Start () {
		a = Random.Range (0.5f, 1);
		b = Random.Range (0,1f);
		g = Random.Range (0,1f);
		r = Random.Range (0,1f);
		m_Sprite.color = new Vector4 (r, g, b, a);

		m_TargetPos = new Vector3 (Random.Range (-4.5f, 4.5f), Random.Range (-4f, 4f), 0);
	}

	void FixedUpdate () {
		ChangeInColor ();
	}
	
	void Update () {
		Move ();
	}

	private void ChangeInColor ()
	{
		// Each channel moves 0.002 per physics step toward its target, and a new random target is
		// picked once the channel is within 0.004 of it; the alpha written back is always 0.2.
		float ca = m_Sprite.color.a - a;
		if (ca > -mColorIgnore && ca < mColorIgnore) {
			a = Random.Range(0.5f, 1);
		}
		if (m_Sprite.color.a < a) {
			ca = m_Sprite.color.a + mColorChangeSpeed;
		}else 
			ca = m_Sprite.color.a - mColorChangeSpeed;

		float cb = m_Sprite.color.b - b;
		if (cb > -mColorIgnore && cb < mColorIgnore) {
			b = Random.Range(0f,1f);
		}
		if (m_Sprite.color.b  < b) {
			cb = m_Sprite.color.b  + mColorChangeSpeed;
		}else 
			cb = m_Sprite.color.b  - mColorChangeSpeed;

		float cg = m_Sprite.color.g - g;
		if (cg > -mColorIgnore && cg < mColorIgnore) {
			g = Random.Range(0,1f);
		}
		if (m_Sprite.color.g  < g) {
			cg = m_Sprite.color.g+ mColorChangeSpeed;
		}else 
			cg = m_Sprite.color.g - mColorChangeSpeed;

		float cr = m_Sprite.color.r - r;
		if (cr > -mColorIgnore && cr < mColorIgnore) {
			r = Random.Range(0f,1f);
		}
		if (m_Sprite.color.r  < r) {
			cr = m_Sprite.color.r + mColorChangeSpeed;
		}else 
			cr = m_Sprite.color.r - mColorChangeSpeed;
		
		m_Sprite.color = new Vector4 (cr, cg, cb, 0.2f);
	}
	
	private void Move()
	{
		// mTime climbs from 0 to 1 over a second after each new target, so travel speed builds up
		// from a standstill.
		mTime += Time.deltaTime;

		if (mTime > 1) {
			mTime = 1f;
		}
		float distance = (m_TargetPos - transform.localPosition).magnitude;
		// Within 1 unit, Lerp eases the sprite in; farther away, MoveTowards advances at m_Speed *
		// mTime units per second.
		if (distance <= 1) {
			transform.localPosition = Vector3.Lerp (transform.localPosition, m_TargetPos, m_Speed * Time.deltaTime);
		} else
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, m_TargetPos, m_Speed * mTime * Time.deltaTime);

		// Within 0.1 units a new target is chosen, with y in ±4.5 instead of the ±4 used in Start,
		// and the speed ramp restarts.
		if (distance <= 0.1) {
			m_TargetPos = new Vector3 (Random.Range (-4.5f, 4.5f), Random.Range (-4.5f, 4.5f), 0);
			mTime = 0f;
		}
	}
}
