/*
 * Component that only holds references to a right, left and Elec object.
 */
using UnityEngine;

public class Tear : MonoBehaviour {

	public GameObject m_Right;
	public GameObject m_Left;
	public GameObject m_Elec;



}
