/*
 * Stage object that sets its destroy thresholds and calls InitEnemy. It then uses m_nPostData to
 * suffix its name and pick its local position from an eight-entry table.
 */
using UnityEngine;

public class object_st5_higashi : CEnemyBase
{
	public bool m_LoopValue;
	public int m_nAddZorder;
	public float m_fDestroyPosValue;
	public float m_fDestroyPosTopValue;
	private static Vector2[] g_vecSpriteVector = new Vector2[] {
		new Vector2(2.484464f, 50.95334f), new Vector2(2.484464f, 55.43204f), new Vector2(-8.068171f, 46.61725f),  new Vector2(-13.17859f, 38.93511f),
		new Vector2(-9.981715f, 25.50444f), new Vector2(-16.38275f, 25.50444f), new Vector2(-13.19468f, 38.93511f), new Vector2(-18.29073f, 46.63462f)
	};

	private void Start ()
	{
		m_fDestroyPos = m_fDestroyPosValue;
		m_fDestroyPosTop = m_fDestroyPosTopValue;
		InitEnemy(m_LoopValue, m_nAddZorder, 0);
		m_GameObject.name += ("_" + m_nPostData);
		// m_nPostData must be 0–7, or indexing throws IndexOutOfRangeException. The Vector2
		// converts with z set to 0.
		m_Transform.localPosition = g_vecSpriteVector[m_nPostData];
	}
}
