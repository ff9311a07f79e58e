/*
 * Fires up to two bullet patterns, ShotA and ShotB, from the fighter. StartAttack runs one Attack
 * coroutine per non-null shot, and each coroutine pops bullets from pools and launches them while
 * m_bAttackRun stays true. This class is not a MonoBehaviour, so the coroutines run on the
 * player's temporary object (index 0 for P1, 1 otherwise), and StopAttack stops them there.
 */
using UnityEngine;
using System.Collections;

public class CBurusiShotAttack : CBurusiAttack{
	private CBurusiShotLevelData m_LevelData;

	public CBurusiShotAttack( CBurusiShotLevelData levelData ){
		m_LevelData = levelData;
	}

	public override void Init (CBurusi parent){
		m_Parent = parent;
		
		m_bAttackRun = false;
	}
	
	public override void StartAttack(){
		m_bAttackRun = true;

		if (m_LevelData.m_ShotA != null) {
			CGameSystem.Instance.m_TemporaryObject [(m_Parent.m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.P1 ? 0 : 1)].StartCoroutine (Attack (m_LevelData.m_ShotA, true));
		} 
		
		if (m_LevelData.m_ShotB != null) {
			CGameSystem.Instance.m_TemporaryObject [(m_Parent.m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.P1 ? 0 : 1)].StartCoroutine (Attack (m_LevelData.m_ShotB, false));
		}
	}
	
	public override void StopAttack(){
		m_bAttackRun = false;
		
		// This stops every coroutine on that object. A stopped Attack never reaches its closing
		// loop, so the fire effects are hidden here instead.
		CGameSystem.Instance.m_TemporaryObject [(m_Parent.m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.P1 ? 0 : 1)].StopAllCoroutines ();

		if (m_LevelData.m_ShotA != null) {
			StopAttack(m_LevelData.m_ShotA);
		} 
		
		if (m_LevelData.m_ShotB != null) {
			StopAttack(m_LevelData.m_ShotB);
		}
	}

	private void StopAttack(BurusiBulletData.CBurusiBullet bulletData){
		for (int i = 0; i < bulletData.m_FireEffectData.Length; ++i) {
			if( bulletData.m_FireEffectData[ i ] != null ){
				if( bulletData.m_FireEffectData[ i ].m_FireEffect != null ){
					bulletData.m_FireEffectData[ i ].m_FireEffect.SetActive( false );
				}
			}
		}
	}

	public override void Release(){
		if (m_LevelData.m_ShotA != null) {
			m_LevelData.m_ShotA.Release();
			// Nulling the shot lets later Start, Stop or Release calls skip it.
			m_LevelData.m_ShotA = null;
		} 
		
		if (m_LevelData.m_ShotB != null) {
			m_LevelData.m_ShotB.Release();
			m_LevelData.m_ShotB = null;
		}
	}

	IEnumerator Attack(BurusiBulletData.CBurusiBullet bulletData, bool bSound){
		Vector3 tempPos = Vector3.zero;

		for (int i = 0; i < bulletData.m_FireEffectData.Length; ++i) {
			tempPos.Set( m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_FireEffectData[ i ].m_fPositionX, m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_FireEffectData[ i ].m_fPositionY, 0.0f);
			bulletData.m_FireEffectData[ i ].m_FireEffect.transform.parent = m_Parent.m_Fighter.m_Transform;
			bulletData.m_FireEffectData[ i ].m_FireEffect.transform.position = tempPos;
			// The effect is rotated by the negated angle, so an m_fAngle of 15 gives -15 degrees
			// about z.
			bulletData.m_FireEffectData[ i ].m_FireEffect.transform.rotation = Quaternion.Euler( 0.0f, 0.0f, -bulletData.m_FireEffectData[ i ].m_fAngle );
			bulletData.m_FireEffectData[ i ].m_FireEffect.SetActive(true);
		}
		
		while (m_bAttackRun) {
			// Each pass waits first, so the first volley comes one m_fDelay after start; only
			// ShotA's coroutine plays the sound.
			yield return new WaitForSeconds(bulletData.m_fDelay);

			if( bSound == true ){
				m_Parent.m_Fighter.m_Pet.PlayAttackShotSound( bulletData.m_fDelay );
			}

			for( int i = 0; i < bulletData.m_BulletData.Length; ++i ){
				CBurusiBulletObject obj = (CBurusiBulletObject)bulletData.m_BulletData[ i ].m_BulletPool.Pop();

				// An empty pool yields null, and that bullet is skipped for this volley.
				if( obj != null ){
					obj.m_Fighter = m_Parent.m_Fighter;

					tempPos.Set( m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_BulletData[ i ].m_fPositionX, m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_BulletData[ i ].m_fPositionY, 0.0f);
					obj.m_Transform.position = tempPos;

					obj.Init( bulletData.m_BulletData[ i ].m_fAngle, bulletData.m_BulletData[ i ].m_fSpeed, bulletData.m_BulletData[ i ].m_fVelocity, bulletData.m_BulletData[ i ].m_CollisionPool );
					obj.m_nDamage = bulletData.m_BulletData[ i ].m_nDamage;
					// The bullet is activated last, after its fighter, position, Init and damage
					// are set.
					obj.m_This.SetActive( true );
				}
			}
		}

		for (int i = 0; i < bulletData.m_FireEffectData.Length; ++i) {
			if( bulletData.m_FireEffectData[ i ] != null ){
				if( bulletData.m_FireEffectData[ i ].m_FireEffect != null ){
					bulletData.m_FireEffectData[ i ].m_FireEffect.SetActive( false );
				}
			}
		}
	}
}
