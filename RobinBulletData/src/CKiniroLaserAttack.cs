/*
 * Drives a pet's laser as a coroutine. StartAttack sets m_bAttackRun and runs Attack on a shared
 * temporary object. Attack places and shows the fire effects, then after every delay fires one
 * pooled bullet per data entry. StopAttack clears the flag, stops that object's coroutines and
 * hides the effects. Init must run first, because every other method reads m_Parent.
 */
using UnityEngine;
using System.Collections;
using KiniroBulletData;

public class CKiniroLaserAttack : CKiniroAttack
{	
	private CKiniroLaserLevelData m_LevelData;

	public CKiniroLaserAttack(CKiniroLaserLevelData levelData)
	{
		m_LevelData = levelData;
	}
	
	public override void Init(CKiniro parent)
	{
		m_Parent = parent;
		m_bAttackRun = false;
	}
	
	public override void StartAttack()
	{
		m_bAttackRun = true;
		
		if(m_LevelData.m_Laser != null )
		{
			// Index 0 is used for the user's fighter and 1 otherwise; StopAttack must pick the
			// same object to halt this coroutine.
			CGameSystem.Instance.m_TemporaryObject[m_Parent.m_Fighter.m_PlayerType == PLAYER_TYPE.eUser ? 0 : 1].StartCoroutine(Attack(m_LevelData.m_Laser));
		}
	}
	
	public override void StopAttack()
	{
		m_bAttackRun = false;
		
		// StopAllCoroutines ends every coroutine on that object mid-wait, so Attack's own closing
		// hide loop never runs and the effects are hidden below instead.
		CGameSystem.Instance.m_TemporaryObject[m_Parent.m_Fighter.m_PlayerType == PLAYER_TYPE.eUser ? 0 : 1].StopAllCoroutines();
		
		if(m_LevelData.m_Laser != null )
		{
			StopAttack(m_LevelData.m_Laser);
		}
	}
	
	private void StopAttack(CKiniroBullet bulletData)
	{		
		for(int i=0; i<bulletData.m_FireEffectData.Length; ++i)
		{	
			if(bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null )
			{
				bulletData.m_FireEffectData[i].m_FireEffect.SetActive( false );
			}
		}
	}
	
	public override void Release()
	{
		if( m_LevelData.m_Laser != null )
		{
			m_LevelData.m_Laser.Release();
			// Nulling m_Laser makes later StartAttack and StopAttack calls skip the laser.
			m_LevelData.m_Laser = null;
		}
	}
	
	private IEnumerator Attack(CKiniroBullet bulletData)
	{
		Vector3 tempPos = Vector3.zero;
		
		/* 발사 이팩트 */
		for(int i=0; i<bulletData.m_FireEffectData.Length; ++i)
		{
			tempPos.Set	( m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_FireEffectData[i].m_fPositionX, 
						  m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_FireEffectData[i].m_fPositionY,
						  0 );			
			// Each effect is placed once at the fighter's position plus its offset, with the angle
			// negated for the z rotation, and parented so it then moves with the fighter.
			bulletData.m_FireEffectData[i].m_FireEffect.transform.parent = m_Parent.m_Fighter.m_Transform;
			bulletData.m_FireEffectData[i].m_FireEffect.transform.position = tempPos;
			bulletData.m_FireEffectData[i].m_FireEffect.transform.rotation = Quaternion.Euler(0, 0, -bulletData.m_FireEffectData[i].m_fAngle );
			bulletData.m_FireEffectData[i].m_FireEffect.SetActive( true );
		}
		
		// The flag is read only after a volley, so clearing it without stopping the coroutine
		// still lets one more wait and volley run.
		while( m_bAttackRun == true )
		{
			yield return new WaitForSeconds( bulletData.m_fDelay );
			m_Parent.m_Fighter.m_Pet.PlayAttackShotSound(bulletData.m_fDelay);
			for( int i=0; i<bulletData.m_BulletData.Length; i++ )
			{				
				CKiniroBulletObject obj = bulletData.m_BulletData[i].m_BulletPool.Pop() as CKiniroBulletObject;
				// Pop can return null, or an object that is not a CKiniroBulletObject, which 'as'
				// turns into null; that slot is skipped for this volley.
				if( obj != null )
				{
					obj.m_Fighter = m_Parent.m_Fighter;
					tempPos.Set(	m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_BulletData[i].m_fPositionX, 
									m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_BulletData[i].m_fPositionY,
									0 );
					obj.m_Transform.position = tempPos;
					obj.Init( bulletData.m_BulletData[i].m_fAngle, bulletData.m_BulletData[i].m_fSpeed, bulletData.m_BulletData[i].m_fVelocity, bulletData.m_BulletData[i].m_CollisionPool );
					obj.m_nDamage = bulletData.m_BulletData[i].m_nDamage;
					obj.m_This.SetActive( true );
				}
			}
		}
		
		for( int i=0; i<bulletData.m_FireEffectData.Length; i++ )
		{
			if( bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null )
			{
				bulletData.m_FireEffectData[i].m_FireEffect.SetActive( false );
			}
		}
	}	
}
