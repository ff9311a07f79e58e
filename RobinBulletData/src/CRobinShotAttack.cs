/*
 * Runs one level's shot pattern as a coroutine on the owner. StartAttack sets m_bAttackRun and
 * starts Attack, which first shows the fire effects on the owner. Then, every m_fDelay seconds
 * while the flag holds, it pops and launches one bullet per bullet entry. StopAttack clears the
 * flag, stops the owner's coroutines and hides the fire effects itself, and Release forwards to
 * the shot data.
 */
using UnityEngine;
using System.Collections;
using RobinBulletData;

public class CRobinShotAttack : CRobinAttack
{
    private CRobinShotLevelData                 m_LevelData;

    public CRobinShotAttack(CRobinShotLevelData levelData)
    {
        m_LevelData = levelData;
    }
    public override void Init(CRobin parent)
    {
        m_Parent = parent;
        m_bAttackRun = false;
    }

    public override void StartAttack()
    {
        m_bAttackRun = true;
        
        if(m_LevelData.m_ShotA != null)
        {
            m_Parent.StartCoroutine(Attack(m_LevelData.m_ShotA, false));
        }
    }

    public override void StopAttack()
    {
        m_bAttackRun = false;
        // This stops every coroutine on the owner, not only Attack, so Attack's own cleanup never
        // runs; the fire effects are hidden below instead.
        m_Parent.StopAllCoroutines();

        if(m_LevelData.m_ShotA != null)
        {
            StopAttack(m_LevelData.m_ShotA);
        }
    }

    private void StopAttack(CRobinBullet bulletData)
    {
        for(int i = 0; i < bulletData.m_FireEffectData.Length; ++i)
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
        }
    }

    private IEnumerator Attack(CRobinBullet bulletData, bool bSound)
    {
		Vector3					tempPos				= Vector3.zero;

		// Fire effects are parented to the owner at its position plus the entry's offset, so they
		// follow it while the attack runs.
		for(int i = 0; i < bulletData.m_FireEffectData.Length; ++i)
		{
			tempPos.Set(m_Parent.m_Transform.position.x + bulletData.m_FireEffectData[i].m_fPositionX, m_Parent.m_Transform.position.y + bulletData.m_FireEffectData[i].m_fPositionY, 0.0f);

			bulletData.m_FireEffectData[i].m_FireEffect.transform.parent		= m_Parent.m_Transform;
			bulletData.m_FireEffectData[i].m_FireEffect.transform.position		= tempPos;
			// The angle is negated, so a positive m_fAngle turns clockwise in the default 2D view.
			bulletData.m_FireEffectData[i].m_FireEffect.transform.rotation		= Quaternion.Euler(0.0f, 0.0f, -bulletData.m_FireEffectData[i].m_fAngle);
			bulletData.m_FireEffectData[i].m_FireEffect.SetActive(true);
		}

        while(m_bAttackRun)
        {
            yield return new WaitForSeconds(bulletData.m_fDelay);

			for(int i = 0; i < bulletData.m_BulletData.Length; ++i)
			{
                // A null from the pool skips that entry for this volley only.
                CRobinBulletObject              robinBulletObject           = (CRobinBulletObject)bulletData.m_BulletData[i].m_BulletPool.Pop();
                
                if(robinBulletObject != null)
                {
					robinBulletObject.m_Fighter			= m_Parent.m_Fighter;

					// The spawn point is the owner's position plus the entry offset: with the
					// level data's offset (0, 0.3) and the owner at (2, 1), the bullet starts at
					// (2, 1.3, 0).
					tempPos.Set(m_Parent.m_Transform.position.x + bulletData.m_BulletData[i].m_fPositionX, m_Parent.m_Transform.position.y + bulletData.m_BulletData[i].m_fPositionY, 0.0f);
					robinBulletObject.m_Transform.position		= tempPos;
					
					robinBulletObject.Init(bulletData.m_BulletData[i].m_fAngle, bulletData.m_BulletData[i].m_fSpeed, bulletData.m_BulletData[i].m_fVelocity, bulletData.m_BulletData[i].m_CollisionPool);
					robinBulletObject.m_nDamage									= bulletData.m_BulletData[i].m_nDamage;
					// The bullet is activated only after its position, Init and damage are set.
					robinBulletObject.m_This.SetActive(true);
				}
			}
        }

		for(int i = 0; i < bulletData.m_FireEffectData.Length; ++i)
		{
			if(bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null)
			{
				bulletData.m_FireEffectData[i].m_FireEffect.SetActive(false);
			}
		}
    }
}
