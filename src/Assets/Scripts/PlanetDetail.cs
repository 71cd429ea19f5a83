/*
 * Component that only stores references to two side objects, a halo and a colour flag.
 */
using UnityEngine;

public class PlanetDetail : MonoBehaviour {

	public GameObject m_Rightdetail;

	public GameObject m_Leftdetail;

	public GameObject m_Halo;

	public bool m_ColorChange;
}
