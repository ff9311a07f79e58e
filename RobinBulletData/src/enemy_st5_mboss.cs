/*
 * Sets up a mid-boss. In multiplayer its health comes from CGameData. It widens its destroy
 * bounds, registers with the boss UI without thresholds, detaches from its parent and disables
 * every child collider until AppearEnd turns them back on. GoOut removes the enemy, and
 * m_ZangaiTargetTransform is set to the main camera transform.
 */
using UnityEngine;

public class enemy_st5_mboss : CEnemyBase
{
	public enemy_parts_body m_Front;
	
	enemy_parts_body m_Current;
	
	Collider2D[] m_ColliderList;

	void Start ()
	{
		if( CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY )
		{
			m_nHealth = (int)(Singleton<CGameData>.Instance.m_nBossHP);
		}
		
		// Colliders are gathered before InitEnemy and disabled after it, so the boss cannot be hit
		// until AppearEnd runs.
		m_ColliderList = GetComponentsInChildren<Collider2D>();
		
		m_fDestroyPosTop = 10.0f;
		
		m_fDestroyPosX = 10.0f;
		
		m_fDestroyPos = -6.0f;
		
		InitEnemy(65, 0);
		
		CGameUI.Instance.BossMode(this, -1, -1);
		
		// Disconnect from Parent ( maxi screen )	
		m_Transform.parent = null;
		
		for( int i = 0; i < m_ColliderList.Length; i++ )
		{
			m_ColliderList[i].enabled = false;
		}
		
		m_ZangaiTargetTransform = CGameSystem.Instance.m_MainCameraTransform;
	}
	
	void AppearEnd()
	{
		for( int i = 0; i < m_ColliderList.Length; i++ )
		{
			m_ColliderList[i].enabled = true;
		}	
	}
	
	void GoOut()
	{
		DestroyEnemy();
	}
}
