/*
 * Stage object that sets its destroy thresholds, calls InitEnemy, then suffixes its name with
 * m_nPostData and takes a local position from a two-entry table.
 */
using UnityEngine;

public class object_st5_maniguruma : CEnemyBase
{
	public bool m_LoopValue;
	public int m_nAddZorder;
	public float m_fDestroyPosValue;
	public float m_fDestroyPosTopValue;
	private static Vector2[] g_vecSpriteVector = new Vector2[] {
		new Vector2(-23.20428f, 26.73622f), new Vector2(-23.19471f, 24.83587f)
	};

	private void Start ()
	{
		m_fDestroyPos = m_fDestroyPosValue;
		m_fDestroyPosTop = m_fDestroyPosTopValue;
		InitEnemy(m_LoopValue, m_nAddZorder, 0);
		m_GameObject.name += ("_" + m_nPostData);
		// Only indices 0 and 1 are valid here, and the converted position has z 0.
		m_Transform.localPosition = g_vecSpriteVector[m_nPostData];
	}
}
