/*
 * Moves a background star upward only while the camera is in FlyOne and the game has started, and
 * wraps it to the bottom with a new random alpha, x position, speed and scale once it passes the
 * top.
 */
using UnityEngine;

public class StarController : MonoBehaviour {
	private Vector3 mMoveSpeed;
	private Vector3 mScale;
	private SpriteRenderer ThisSpriite;

	void Update () 
	{
		if (GameMgr.Inst.m_Camear.camState == CamState.FlyOne) {
			if (GameMgr.Inst.GameStart) {
				Move ();
			}
		}
	}

	void Start ()
	{
		ThisSpriite = GetComponent<SpriteRenderer> ();
		ThisSpriite.color = new Color (1f, 1f, 1f, Random.Range (0.25f, 1f));

		// mScale keeps the original scale, so the random rescale on each wrap never compounds.
		mScale = transform.localScale;
		transform.localPosition = new Vector3 (Random.Range (-0.37f, 0.37f), Random.Range (-0.72f, 0.72f), 0);
		// The integer Random.Range gives 0 to 5: half of the stars are slow (0.05) and small, a
		// third run at 0.1, and a sixth run fast (0.15) and larger.
		switch (Random.Range (0, 6)) {
		case 0:
		case 1:
		case 2:
			mMoveSpeed = new Vector3 (0, 0.05f, 0);
			transform.localScale = mScale * Random.Range (0.2f, 0.5f);
			break;
		case 3:
		case 4:
			mMoveSpeed = new Vector3 (0, 0.1f, 0);
			transform.localScale = mScale * Random.Range (0.25f, 0.6f);
			break;
		case 5:
			mMoveSpeed = new Vector3 (0, 0.15f, 0);
			transform.localScale = mScale * Random.Range (0.4f, 0.75f);
			break;
		}
	}

	private void Move ()
	{
		transform.localPosition = transform.localPosition + mMoveSpeed * Time.deltaTime * GameMgr.Inst.Pause;
		// At y 0.72 the star restarts at -0.72 with a random x within ±0.37, which are the same
		// bounds Start uses.
		if (transform.localPosition.y >= 0.72f) {
			ThisSpriite.color = new Color (1f, 1f, 1f, Random.Range (0.25f, 1f));

			transform.localPosition = new Vector3 (Random.Range (-0.37f, 0.37f), -0.72f, 0);
			switch (Random.Range (0, 6)) {
			case 0:
			case 1:
			case 2:
				mMoveSpeed = new Vector3 (0, 0.05f, 0);
				transform.localScale = mScale * Random.Range (0.2f, 0.5f);
				break;
			case 3:
			case 4:
				mMoveSpeed = new Vector3 (0, 0.1f, 0);
				transform.localScale = mScale * Random.Range (0.25f, 0.6f);
				break;
			case 5:
				mMoveSpeed = new Vector3 (0, 0.15f, 0);
				transform.localScale = mScale * Random.Range (0.4f, 0.75f);
				break;
			}
		}
	}

	public void DestroyStar ()
	{
		Destroy (this.gameObject);
	}
}
