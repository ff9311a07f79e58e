/*
 * Drives one level of the pet's shot. StartAttack raises m_bAttackRun and, only when the level has
 * m_ShotA, starts Attack. StopAttack lowers the flag and stops the coroutines on that player's
 * temporary object. Init must run first, since every other method reaches the fighter through
 * m_Parent. Release hands m_ShotA back and clears it, so a later StartAttack fires nothing.
 */
using System.Collections;
using UnityEngine;
using RokiBulletData;

/// <summary>
/// Fires the level's shot as a coroutine on the player's temporary object: the muzzle effects show
/// beside the fighter, then every m_fDelay seconds one bullet leaves each bullet entry's pool.
/// </summary>
public class CRokiShotAttack : CRokiAttack
{
	private CRokiShotLevelData m_LevelData;

	public CRokiShotAttack(CRokiShotLevelData levelData)
	{
		m_LevelData = levelData;
	}

	public override void Init(CRoki parent)
	{
		m_Parent = parent;
		m_bAttackRun = false;
	}

	public override void StartAttack()
	{
		m_bAttackRun = true;
		if(m_LevelData.m_ShotA != null)
		{
			// Index 0 is player one's temporary object and 1 the other player's; StopAttack must
			// pick the same one.
			CGameSystem.Instance.m_TemporaryObject[m_Parent.m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.P1 ? 0 : 1].StartCoroutine(Attack(m_LevelData.m_ShotA));
		}
	}

	/// <summary>
	/// Stopping the coroutine skips its own end, so the muzzle effects are hidden here.
	/// </summary>
	public override void StopAttack()
	{
		m_bAttackRun = false;
		// This stops every coroutine on that object, not only Attack.
		CGameSystem.Instance.m_TemporaryObject[m_Parent.m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.P1 ? 0 : 1].StopAllCoroutines();
		if(m_LevelData.m_ShotA != null)
		{
			for(int i = 0; i < m_LevelData.m_ShotA.m_FireEffectData.Length; i++)
			{
				m_LevelData.m_ShotA.m_FireEffectData[i].m_FireEffect.SetActive(false);
			}
		}
	}

	public override void Release()
	{
		if(m_LevelData.m_ShotA != null)
		{
			m_LevelData.m_ShotA.Release();
			// Cleared so a later StopAttack or Release skips the released bullet data.
			m_LevelData.m_ShotA = null;
		}
	}

	private IEnumerator Attack(CRokiBullet bulletData)
	{
		Transform fighter = m_Parent.m_Fighter.m_Transform;
		for(int i = 0; i < bulletData.m_FireEffectData.Length; i++)
		{
			CRokiFireEffectData fireEffect = bulletData.m_FireEffectData[i];
			fireEffect.m_FireEffect.transform.parent = fighter;
			fireEffect.m_FireEffect.transform.position = new Vector3(fighter.position.x + fireEffect.m_fPositionX, fighter.position.y + fireEffect.m_fPositionY, 0f);
			fireEffect.m_FireEffect.transform.rotation = Quaternion.Euler(0f, 0f, -fireEffect.m_fAngle);
			fireEffect.m_FireEffect.SetActive(true);
		}

		while(m_bAttackRun)
		{
			// The wait comes before each volley, so the first bullets leave m_fDelay seconds after
			// StartAttack.
			yield return new WaitForSeconds(bulletData.m_fDelay);
			m_Parent.m_Fighter.m_Pet.PlayAttackShotSound(bulletData.m_fDelay);
			for(int i = 0; i < bulletData.m_BulletData.Length; i++)
			{
				CRokiBulletData data = bulletData.m_BulletData[i];
				CRokiBulletObject bulletObject = (CRokiBulletObject)data.m_BulletPool.Pop();
				// An empty pool skips this entry for this volley only.
				if(bulletObject != null)
				{
					bulletObject.m_Fighter = m_Parent.m_Fighter;
					// A fighter at (1, 2) and an entry offset of (0, 0.5) give a bullet at (1,
					// 2.5).
					bulletObject.m_Transform.position = new Vector3(fighter.position.x + data.m_fPositionX, fighter.position.y + data.m_fPositionY, 0f);
					bulletObject.Init(data.m_fAngle, data.m_fSpeed, data.m_fVelocity, data.m_CollisionPool);
					bulletObject.m_nDamage = data.m_nDamage;
					bulletObject.m_This.SetActive(true);
				}
			}
		}
	}
}
