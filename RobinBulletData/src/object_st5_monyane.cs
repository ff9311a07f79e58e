/*
 * Stage object that sets destroy thresholds, calls InitEnemy, then uses m_nPostData (0–3) to
 * suffix its name and pick a local position. Entry 3 also sets m_bAppearMaxPower.
 */
using UnityEngine;

public class object_st5_monyane : CEnemyBase
{
	public bool m_LoopValue;
	public int m_nAddZorder;
	public float m_fDestroyPosValue;
	public float m_fDestroyPosTopValue;
	private static Vector2[] g_vecSpriteVector = new Vector2[] {
		new Vector2(0.006404519f, 31.5248f), new Vector2(0.006404519f, 41.13451f), new Vector2(-25.59258f, 31.52131f),  new Vector2(-25.59258f, 41.13451f)
	};

	private void Start ()
	{
		m_fDestroyPos = m_fDestroyPosValue;
		m_fDestroyPosTop = m_fDestroyPosTopValue;
		InitEnemy(m_LoopValue, m_nAddZorder, 0);
		if(m_nPostData == 3)
			m_bAppearMaxPower = true;
		m_GameObject.name += ("_" + m_nPostData);
		// Indices outside 0–3 throw IndexOutOfRangeException.
		m_Transform.localPosition = g_vecSpriteVector[m_nPostData];
	}
}
