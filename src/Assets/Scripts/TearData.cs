/*
 * Collects Inspector-set arrays of TearGroup into a static dictionary keyed by the names TearTwo
 * through TearTwelve, and exposes this component through Inst. Each TearGroup pairs Tear
 * components with two shade strings. Both statics are assigned only in Start, so reading them
 * earlier gives null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TearData : MonoBehaviour {

	public static TearData Inst;

	public TearGroup[] 	m_TearTwo;
	public TearGroup[] 	m_TearThree;
	public TearGroup[] 	m_TearFour;
	public TearGroup[] 	m_TearFive;
	public TearGroup[] 	m_TearSix;
	public TearGroup[] 	m_TearSeven;
	public TearGroup[] 	m_TearEight;
	public TearGroup[] 	m_TearNine;
	public TearGroup[]	m_TearTen;
	public TearGroup[]	m_TearEleven;
	public TearGroup[]	m_TearTwelve;

	public static Dictionary<string,TearGroup[]> Tear;

	public GameObject[] m_Cusp;

	void Start () {
		Inst = this;
		// A fresh dictionary is built each time Start runs, so the last TearData to start replaces
		// the shared one.
		Tear = new Dictionary<string,TearGroup[]> ();
		Tear.Add ("TearTwo", m_TearTwo);
		Tear.Add ("TearThree", m_TearThree);
		Tear.Add ("TearFour", m_TearFour);
		Tear.Add ("TearFive", m_TearFive);
		Tear.Add ("TearSix", m_TearSix);
		Tear.Add ("TearSeven", m_TearSeven);
		Tear.Add ("TearEight", m_TearEight);
		Tear.Add ("TearNine", m_TearNine);
		Tear.Add ("TearTen", m_TearTen);
		Tear.Add ("TearEleven", m_TearEleven);
		Tear.Add("TearTwelve",m_TearTwelve);
	}

}

[Serializable]
public class TearGroup{
	public Tear[] m_Tear;
	public string m_ShadeLeft;
	public string m_ShadeRight;
}
