/*
 * Animates seven sprite parts every 0.1 seconds from a sweeping direction value. Parts 0, 1 and 5
 * use the full value, part 2 uses half, parts 3 and 6 use a quarter, and part 4 stays on its base
 * frame. Its EnemyDie clears all bullets, credits the killer, then spawns debris, sounds,
 * explosions and amber.
 */
using UnityEngine;
using System.Collections;

public class enemy_st1_zakoDG : CEnemyBase {

	public int m_nDirection;
	
	private int	m_CheckDirection = 1;

	// Use this for initialization
	void Start () {
		InitEnemy( 0, 0 );
		
		StartCoroutine( EnemyAnimation( 0.1f ) );
	}
	
	IEnumerator EnemyAnimation( float frameRate ) {
		
		while( true ) {
			m_EnemyInfoList[0].m_Sprite.SetSprite( m_EnemyInfoList[0].m_SpriteID + m_nDirection );
			m_EnemyInfoList[1].m_Sprite.SetSprite( m_EnemyInfoList[1].m_SpriteID + m_nDirection );
			m_EnemyInfoList[5].m_Sprite.SetSprite( m_EnemyInfoList[5].m_SpriteID + m_nDirection );
			
			m_EnemyInfoList[2].m_Sprite.SetSprite( m_EnemyInfoList[2].m_SpriteID + ( m_nDirection / 2 ) );
			m_EnemyInfoList[3].m_Sprite.SetSprite( m_EnemyInfoList[3].m_SpriteID + ( m_nDirection / 4 ) );
			m_EnemyInfoList[6].m_Sprite.SetSprite( m_EnemyInfoList[6].m_SpriteID + ( m_nDirection / 4 ) );

			m_EnemyInfoList[4].m_Sprite.SetSprite( m_EnemyInfoList[4].m_SpriteID );
			
			// The direction value sweeps back and forth. From 0 it climbs, and after 31 is shown
			// it becomes 32 and the step flips. 32 is shown once, then the value falls to 0 and
			// the step flips again, so part 2 spans 0 to 16.
			m_nDirection += m_CheckDirection;
			if ( m_nDirection > 31 ) {
				m_CheckDirection = -1;
			} 
			if ( m_nDirection < 1 ) {
				m_CheckDirection = 1;	
			} 
			
			yield return new WaitForSeconds(frameRate);
		}
	}
	
	protected override void EnemyDie( CFighter.PLAYER_TYPE playerType ) {

		CGameSystem.Instance.DestroyAllBullet( true );

		// Only the 1P fighter gains score and a kill, and only while alive. On either side,
		// m_nAmberVariable[0] goes to the big amber count if that fighter's CheckAmber is true,
		// else to the small one.
		if ( playerType == CFighter.PLAYER_TYPE.ONE_PLAYER ) {
			
			if ( CGameSystem.Instance.m_Fighter1P.m_bAlive ) {
				CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore( m_nScore );
				Singleton<CGameData>.Instance.m_1P.AddKillCount();
			}

			if ( CGameSystem.Instance.m_Fighter1P.CheckAmber() ) {
				m_nAmberSkyBig += m_nAmberVariable[0];
			} else {
				m_nAmberSkySmall += m_nAmberVariable[0];
			}

		} else {
			if ( CGameSystem.Instance.m_Fighter2P.CheckAmber() ) {
				m_nAmberSkyBig += m_nAmberVariable[0];
			} else {
				m_nAmberSkySmall += m_nAmberVariable[0];
			}
		}

// エフェクト

		if ( m_Zangai != null ) {
			GameObject temp = Instantiate( m_Zangai, m_Transform.position, m_Zangai.transform.rotation ) as GameObject;
			
			if ( m_Transform.parent != null ) {
				temp.transform.parent = m_Transform.parent;
				
				tk2dSprite spr = temp.GetComponent<tk2dSprite>();
				
				// Debris sorts at default plus min order plus 5, one below the amber's plus 6;
				// e.g. 10 and 0 give 15 and 16.
				spr.SortingOrder = m_nDefaultZOrder + 1 + m_nDefaultMinZorder + 4;
			}
		}
		
		for ( int i = 0; i < m_AudioClipDie.Length; i++ ) {
			CGameSystem.Instance.PlayAudio( m_AudioClipDie[i] );
		}

		if ( m_Explosion != null ) {
			for ( int i = 0; i < m_Explosion.Length; i++ ) {
				Instantiate( m_Explosion[i], m_Transform.position, m_Explosion[i].transform.rotation );
			}
		}

		// 琥珀
		if ( m_ZangaiTargetTransform.parent != null ) {
			// Amber goes under this enemy's parent at the target transform's offset from its own
			// parent. Without that parent, it is shown at the world position.
			CGameSystem.Instance.m_AmberManager.Show( m_Transform.parent, m_ZangaiTargetTransform.position - m_ZangaiTargetTransform.parent.position,
													  m_nDefaultZOrder + 6 + m_nDefaultMinZorder,
													  m_nAmberSkySmall, m_nAmberSkyBig,
													  m_nAmberGroundSmall, m_nAmberGroundBig );
		} else {
			CGameSystem.Instance.m_AmberManager.Show( null, m_Transform.position,
													  m_nDefaultZOrder + 6 + m_nDefaultMinZorder,
													  m_nAmberSkySmall, m_nAmberSkyBig,
													  m_nAmberGroundSmall, m_nAmberGroundBig );
		}
	}
}
