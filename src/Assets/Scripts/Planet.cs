/*
 * Plain serializable data holder with no behaviour, so Unity can show and save its fields inside
 * other components.
 */
using UnityEngine;

[System.Serializable]
public class Planet {
	//星球大小
	public int		m_Size;
	//星球用的图片
	public int		m_TextureNum;
	//摧毁星球所需的力量
	public float	m_Forces;
	//摧毁后星球离开时的时间
	public float	m_AcceleratedSpeed;

	public int		m_DetailNum;
	public bool		m_HasDetail;
	public Color	m_HeloColor;

}
