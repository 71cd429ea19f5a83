/*
 * Process-wide holder for the running total score, which Reset sets back to zero.
 */
using UnityEngine;

public class RoundData {
	public RoundData(){}
	/// <summary>
	/// Created when the class is first used, so Inst is never null.
	/// </summary>
	private static RoundData _Inst = new RoundData();
	public static RoundData Inst{
		get{
			return _Inst;
		}
	}
	void Awake(){
		_Inst = new RoundData ();
	}

	public int TotalScore {
		get;
		set;
	}
	public void Reset(){
		TotalScore = 0;
	}
}
