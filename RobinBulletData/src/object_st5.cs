/*
 * Stage object that copies its inspector destroy thresholds into the base fields, then calls
 * InitEnemy with its loop flag, z-order offset and 0.
 */
using UnityEngine;

public class object_st5 : CEnemyBase
{
	public bool m_LoopValue;
	public int m_nAddZorder;
	public float m_fDestroyPosValue;
	public float m_fDestroyPosTopValue;

	private void Start ()
	{
		m_fDestroyPos = m_fDestroyPosValue;
		m_fDestroyPosTop = m_fDestroyPosTopValue;
		InitEnemy(m_LoopValue, m_nAddZorder, 0);
	}
}
