/*
 * Remembers where the player starts so Reset can move it back, and on any 2D collision switches
 * the game to its wave state and second camera mode.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	private Vector3 m_StartPos;	//初始化的位置

	void Start () {
		m_StartPos = transform.position;
	}

	bool Strike()
	{
		return true;
	}

	void OnCollisionEnter2D(Collision2D collider){
		GameMgr.Inst.PlayingState = PlayingState.WAVE;
		GameMgr.Inst.m_Camear.camState = CamState.FlyTwo;

		AnimatorController.Inst.PlayerAniPlay (1);
		// Makes the struck object's collider a trigger, so it no longer blocks physically or
		// raises further collision events.
		collider.gameObject.GetComponent<Collider2D> ().isTrigger = true;
	}

	public void Reset ()
	{
		transform.position = m_StartPos;
	}

} 
