/*
 * Runs one level's shot as a coroutine on the parent. StartAttack shows the fire effects at their
 * offsets, then after each m_fDelay wait it pops, places, initialises and activates one bullet per
 * bullet entry. StopAttack clears the run flag, stops the parent's coroutines and hides the
 * effects. Release destroys the level's assets, after which StartAttack fires nothing.
 */
using UnityEngine;
using System.Collections;
using HiconBulletData;

public class CHiconShotAttack : CHiconAttack
{
    private CHiconShotLevelData m_LevelData = null;

    public CHiconShotAttack(CHiconShotLevelData levelData)
    {
        m_LevelData = levelData;
    }

    /// <summary>
    /// Init must run before StartAttack, since Attack reads m_Parent's transform and fighter.
    /// </summary>
    public override void Init(CHicon parent)
    {
        m_Parent = parent;

        m_bAttackRun = false;
    }

    public override void StartAttack()
    {
        m_bAttackRun = true;

        if (m_LevelData.m_ShotA != null)
        {
            m_Parent.StartCoroutine(Attack(m_LevelData.m_ShotA, false));
        }
    }

    public override void StopAttack()
    {
        m_bAttackRun = false;

        // StopAllCoroutines halts every coroutine on the parent, not only Attack. It also skips
        // Attack's closing loop, so the effects are hidden here instead.
        m_Parent.StopAllCoroutines();

        if (m_LevelData.m_ShotA != null)
        {
            StopAttack(m_LevelData.m_ShotA);
        }
    }

    void StopAttack(CHiconBullet bulletData)
    {
        for (int i = 0; i < bulletData.m_FireEffectData.Length; i++)
        {
            if (bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null)
            {
                bulletData.m_FireEffectData[i].m_FireEffect.SetActive(false);
            }
        }
    }

    public override void Release()
    {
        if (m_LevelData.m_ShotA != null)
        {
            m_LevelData.m_ShotA.Release();

            // Once m_ShotA is null, StartAttack and StopAttack skip this shot.
            m_LevelData.m_ShotA = null;
        }
    }

    private IEnumerator Attack(CHiconBullet bulletData, bool bSound)
    {
        Vector3 tempPos = Vector3.zero;
   
        for (int i = 0; i < bulletData.m_FireEffectData.Length; i++)
        {
            tempPos.Set(m_Parent.m_Transform.position.x + bulletData.m_FireEffectData[i].m_fPositionX,
                m_Parent.m_Transform.position.y + bulletData.m_FireEffectData[i].m_fPositionY, 0.0f);

            // Parenting the effect to the shooter makes it follow the shooter. The negated angle
            // means a positive m_fAngle turns the effect clockwise.
            bulletData.m_FireEffectData[i].m_FireEffect.transform.parent = m_Parent.m_Transform;

            bulletData.m_FireEffectData[i].m_FireEffect.transform.position = tempPos;

            bulletData.m_FireEffectData[i].m_FireEffect.transform.rotation = Quaternion.Euler(0, 0, -bulletData.m_FireEffectData[i].m_fAngle);

            bulletData.m_FireEffectData[i].m_FireEffect.SetActive(true);
        }

        while (m_bAttackRun)
        {
            // The wait comes first, so the first volley fires m_fDelay (0.1 s in the level data)
            // after StartAttack. If the flag is cleared during the wait, that volley still fires.
            yield return new WaitForSeconds(bulletData.m_fDelay);

            for (int i = 0; i < bulletData.m_BulletData.Length; i++)
            {
                // The cast requires the pool's prefab to be a CHiconBulletObject. A null pop skips
                // that bullet for this volley.
                CHiconBulletObject Hiconobj = (CHiconBulletObject)bulletData.m_BulletData[i].m_BulletPool.Pop();

                if (Hiconobj != null)
                {
                    Hiconobj.m_Fighter = m_Parent.m_Fighter;

                    tempPos.Set(m_Parent.m_Transform.position.x + bulletData.m_BulletData[i].m_fPositionX,
                        m_Parent.m_Transform.position.y + bulletData.m_BulletData[i].m_fPositionY, 0.0f);

                    // Position is set before Init because Init picks the homing target from the
                    // bullet's current position.
                    Hiconobj.m_Transform.position = tempPos;

                    Hiconobj.Init(bulletData.m_BulletData[i].m_fAngle, bulletData.m_BulletData[i].m_fSpeed, bulletData.m_BulletData[i].m_fVelocity, 
                        bulletData.m_BulletData[i].m_CollisionPool);

                    Hiconobj.m_nDamage = bulletData.m_BulletData[i].m_nDamage;

                    Hiconobj.m_This.SetActive(true);

              
                }

            }

        }

        // Reached only when m_bAttackRun turns false without the coroutine being stopped from
        // outside.
        for (int i = 0; i < bulletData.m_FireEffectData.Length; i++)
        {
            if (bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null)
            {
                bulletData.m_FireEffectData[i].m_FireEffect.SetActive(false);
            }
        }
    }
}
