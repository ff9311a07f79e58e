/*
 * Fires up to two bullet patterns from one CKiniroShotLevelData for a CKiniro parent, and Init
 * must set that parent before StartAttack. StartAttack raises m_bAttackRun and runs one Attack
 * coroutine for each non-null shot on a shared temporary object picked by player type. Each
 * coroutine shows its fire effects, then fires a volley after every delay until the flag drops.
 * StopAttack halts those coroutines and hides the effects, and Release frees both shots.
 */
using UnityEngine;
using System.Collections;

public class CKiniroShotAttack : CKiniroAttack
{
	private CKiniroShotLevelData m_LevelData;

	public CKiniroShotAttack(CKiniroShotLevelData levelData)
	{
		m_LevelData				= levelData;
	}

	public override void Init(CKiniro parent)
	{
		m_Parent				= parent;

		m_bAttackRun			= false;
	}

	public override void StartAttack()
	{
		m_bAttackRun			= true;

		if(m_LevelData.m_ShotA != null)
		{
			// Index 0 serves Type_A and 1 serves every other type; StopAttack must pick the same
			// object, or these coroutines are not stopped.
			CGameSystem.Instance.m_TemporaryObject[(m_Parent.m_Fighter.m_PlayerType == Definition.PlayerType.Type_A ? 0 : 1)].StartCoroutine(Attack(m_LevelData.m_ShotA, true));
		}

		if(m_LevelData.m_ShotB != null)
		{
			CGameSystem.Instance.m_TemporaryObject[(m_Parent.m_Fighter.m_PlayerType == Definition.PlayerType.Type_A ? 0 : 1)].StartCoroutine(Attack(m_LevelData.m_ShotB, false));
		}
	}

	public override void StopAttack()
	{
		m_bAttackRun			= false;

		// This halts every coroutine on the shared object, including any not started here, and it
		// skips the hiding loop at the end of Attack, so the fire effects are hidden below
		// instead.
		CGameSystem.Instance.m_TemporaryObject[(m_Parent.m_Fighter.m_PlayerType == Definition.PlayerType.Type_A ? 0 : 1)].StopAllCoroutines();

		if(m_LevelData.m_ShotA != null)
		{
			StopAttack(m_LevelData.m_ShotA);
		}

		if(m_LevelData.m_ShotB != null)
		{
			StopAttack(m_LevelData.m_ShotB);
		}
	}

	private void StopAttack(KiniroBulletData.CKiniroBullet bulletData)
	{

		for(int i = 0; i < bulletData.m_FireEffectData.Length; i++)
		{
			if(bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null)
			{
				bulletData.m_FireEffectData[i].m_FireEffect.SetActive(false);
			}
		}
	}

	public override void Release()
	{
		if(m_LevelData.m_ShotA != null)
		{
			m_LevelData.m_ShotA.Release();
			// Nulling the shared level data makes later StartAttack and StopAttack calls skip this
			// shot.
			m_LevelData.m_ShotA = null;
		}

		if(m_LevelData.m_ShotB != null)
		{
			m_LevelData.m_ShotB.Release();
			m_LevelData.m_ShotB = null;
		}
	}

	private IEnumerator Attack(KiniroBulletData.CKiniroBullet bulletData, bool bSound)
	{
		Vector3		tempPos		= Vector3.zero;

		for(int i = 0; i < bulletData.m_FireEffectData.Length; i++)
		{
			// The offsets are added to the fighter's world position and z is forced to 0, so a
			// fighter at (1, -3) with offset (0, 0.5) puts the effect at (1, -2.5, 0).
			tempPos.Set(m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_FireEffectData[i].m_fPositionX, m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_FireEffectData[i].m_fPositionY, 0.0f);
			bulletData.m_FireEffectData[i].m_FireEffect.transform.parent		= m_Parent.m_Fighter.m_Transform;
			bulletData.m_FireEffectData[i].m_FireEffect.transform.position		= tempPos;
			bulletData.m_FireEffectData[i].m_FireEffect.transform.rotation		= Quaternion.Euler(0.0f, 0.0f, -bulletData.m_FireEffectData[i].m_fAngle);
			bulletData.m_FireEffectData[i].m_FireEffect.SetActive(true);
		}

		// The flag is checked only before each wait, so if it is cleared without
		// StopAllCoroutines, as Init does, one more volley fires before the effects are hidden.
		while(m_bAttackRun == true)
		{
			yield return new WaitForSeconds(bulletData.m_fDelay);

			if(bSound == true)
			{
				m_Parent.m_Fighter.m_Pet.PlayAttackShotSound(bulletData.m_fDelay);
			}

			for(int i = 0; i < bulletData.m_BulletData.Length; i++)
			{
				// If Pop returns null, only that bullet is skipped for this volley.
				CKiniroBulletObject bulletObject		= (CKiniroBulletObject)bulletData.m_BulletData[i].m_BulletPool.Pop();

				if(bulletObject != null)
				{
					bulletObject.m_Fighter				= m_Parent.m_Fighter;

					tempPos.Set(m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_BulletData[i].m_fPositionX, m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_BulletData[i].m_fPositionY, 0.0f);
					bulletObject.m_Transform.position	= tempPos;

					bulletObject.Init(bulletData.m_BulletData[i].m_fAngle, bulletData.m_BulletData[i].m_fSpeed, bulletData.m_BulletData[i].m_fVelocity, bulletData.m_BulletData[i].m_CollisionPool);

					bulletObject.m_nDamage				= bulletData.m_BulletData[i].m_nDamage;
					bulletObject.m_This.SetActive(true);
				}
			}
		}

		for(int i = 0; i < bulletData.m_FireEffectData.Length; i++)
		{
			if(bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null)
			{
				bulletData.m_FireEffectData[i].m_FireEffect.SetActive(false);
			}
		}
    }
}
