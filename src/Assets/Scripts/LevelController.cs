/*
 * Holds a static Inst field and an empty ShakeAniEnd method.
 */
using UnityEngine;

public class LevelController : MonoBehaviour 
{
	public static LevelController Inst;
	public void ShakeAniEnd()
	{
	}
}
