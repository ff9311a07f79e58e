/*
 * Controls a dragon enemy with a head phase and a body phase. LoopEnemy ticks every 0.1 s and
 * turns each rider sprite toward the player. It also steps m_nStatus from 0 to 1 by starting one
 * head shooter. Once health falls below m_nHealthStep[1], it moves to 2: the head shooters stop, a
 * body shooter takes over, explosions spawn and the collider moves to the body. Update then lowers
 * the body and head, and after that the tail.
 */
using UnityEngine;
using System.Collections;

public class enemy_st5_cdragon : CEnemyBase 
{
	public Transform m_Body;
	public Transform m_Head;
	public Transform m_Tail;

	public tk2dSpriteAnimator[] m_Human;
	
	public int m_nStatus = 0;
	
	Vector3 m_vecFighterDir = new Vector3();

	void Start ()
	{
		m_nFlyLayerID = 2;
		
		m_fDestroyPosTop = 10.0f;
		
		// The collider comes from the head's children, so only the head can be hit in the first
		// phase.
		m_Collider = m_Head.GetComponentInChildren<Collider2D>();
		
		InitEnemy (70, 0);

		// All head shooters start disabled; LoopEnemy enables one.
		m_enemyShooter = m_Head.GetComponents<CEnemyShooter>();
		
		for( int i = 0; i < m_enemyShooter.Length; i++ )
		{
			m_enemyShooter[i].enabled = false;	
		}
	
		m_Transform.parent = null;
		
		m_nStatus = 0;
		
		m_nHealthDangerous = m_nHealthStep[1];
		
		StartCoroutine(LoopEnemy());
	}
	
	void SetHumanDir(tk2dSpriteAnimator human)
	{
		m_vecFighterDir = m_Player.position - human.transform.position;
		float fAngle = CUtil.Angle(m_vecFighterDir);
		// Maps the angle to one of 32 facing frames; for example, 90 degrees gives frame 8.
		human.SetFrame((int)((32.0f / 360.0f) * fAngle));	
	}
	
	IEnumerator LoopEnemy()
	{
		while (true)
		{
			for( int i = 0; i < m_Human.Length; i++ )
			{
				   SetHumanDir(m_Human[i]);
			}
			
			if( m_nStatus == 0 && m_Collider != null && m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3 )
			{
				// The stage level is capped at 2, so level 0 uses shooter 0, level 1 uses shooter
				// 1 and level 3 uses shooter 2; the length check guarantees index 2 exists.
				if( !m_enemyShooter[(CGameSystem.Instance.m_nStageLevel < 2) ? CGameSystem.Instance.m_nStageLevel : 2].enabled )
				{
					m_enemyShooter[(CGameSystem.Instance.m_nStageLevel < 2) ? CGameSystem.Instance.m_nStageLevel : 2].enabled = true;
					
					m_enemyShooter[(CGameSystem.Instance.m_nStageLevel < 2) ? CGameSystem.Instance.m_nStageLevel : 2].StartAttack();
					
					// Status 1 is reached only once the collider is enabled, so a disabled
					// collider delays the head attack.
					m_nStatus = 1;
				}
			}
			else if( m_nHealth < m_nHealthDangerous && m_nStatus == 1 && m_Collider != null && m_Collider.enabled && m_enemyShooter != null && m_enemyShooter.Length >= 3 )
			{
				for( int i = 0; i < m_enemyShooter.Length; i++ )
				{
					if( m_enemyShooter[i].enabled )
					{
						m_enemyShooter[i].enabled = false;	
						m_enemyShooter[i].StopAllCoroutines();
					}
				}
				
				// From here on the shooter list is the body's, indexed by the same capped stage
				// level.
				m_enemyShooter = m_Body.GetComponents<CEnemyShooter>();
				
				for( int i = 0; i < m_enemyShooter.Length; i++ )
				{
					m_enemyShooter[i].enabled = false;	
				}
				
				m_enemyShooter[(CGameSystem.Instance.m_nStageLevel < 2) ? CGameSystem.Instance.m_nStageLevel : 2].enabled = true;
					
				m_enemyShooter[(CGameSystem.Instance.m_nStageLevel < 2) ? CGameSystem.Instance.m_nStageLevel : 2].StartAttack();
				
				m_nStatus = 2;
				
				CGameSystem.Instance.DestroyAllBullet(true);
				
				if(m_Explosion != null)
				{
					UniPlug.CUniPlug.DebugLog("m_ZangaiTargetTransform.position    : " + m_ZangaiTargetTransform.position + " , " + m_ZangaiTargetTransform.name);
					
					for(int i=0; i<m_Explosion.Length; i++)
					{
						// Client の Scroll に合わせて爆発のエフェクトが動くように Parentを Scroll offset の OBJに 設定して Instantiateしておく

						if( m_Transform.parent != null )
						{					
							GameObject inst_obj = Instantiate(m_Explosion[i], m_ZangaiTargetTransform.position, m_Explosion[i].transform.rotation) as GameObject;
							inst_obj.transform.parent = m_Transform.parent;
						}
						else
						{
							Instantiate(m_Explosion[i], m_ZangaiTargetTransform.position, m_Explosion[i].transform.rotation);	
						}
					}
				}
				
				// The explosions above spawn at the old target before m_ZangaiTargetTransform and
				// m_Collider switch to the body.
				m_Head.GetComponent<enemy_st5_cdragon_HeadCtrl>().Deactive();
				
				m_ZangaiTargetTransform = m_Body;
				m_Collider = m_Body.collider2D; 
			}

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	void Update()
	{
		if( m_nStatus == 2 )
		{
			// Body and head sink together at one unit per second until the body's local y reaches
			// -1.47; only then does the tail sink, stopping at local y 0.
			if( m_Body.transform.localPosition.y > -1.47f )
			{
				m_Body.transform.Translate(0, -Time.deltaTime, 0);
				m_Head.transform.Translate(0, -Time.deltaTime, 0);
			}
			else if( m_Tail.transform.localPosition.y > 0 )
			{
				m_Tail.transform.Translate(0, -Time.deltaTime, 0);
			}
		}
	}
}
