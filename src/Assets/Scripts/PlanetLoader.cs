/*
 * Hands out planet objects by index: Start names each child slot by its index, and GetPlanet
 * returns the first object under that slot, or else a new instance of the m_PlanetPool prefab at
 * the same index.
 */
using UnityEngine;

public class PlanetLoader : MonoBehaviour {
	public static PlanetLoader _Inst;
	public PlanetLoader Inst{
		get{ 
			return _Inst;
		}
	}
	public GameObject[]			m_PlanetPool;

	private string[]		m_PlanetNum;

	private	int		PoolCount;

	void Start () {
		_Inst = this;
		PoolCount = transform.childCount;
		m_PlanetNum = new string[PoolCount];
		for (int i = 0; i < PoolCount; i++) {
			m_PlanetNum [i] = i.ToString ();
		}
	}

	void Update () {
	}

	public GameObject GetPlanet(int PlanetNum){
		Transform T = transform.FindChild (m_PlanetNum [PlanetNum]);
		GameObject obj;
		if (T.childCount != 0) {
			obj = T.GetChild (0).gameObject;
		}else
			obj = Instantiate (m_PlanetPool [PlanetNum]);
		return obj;
	}
}
