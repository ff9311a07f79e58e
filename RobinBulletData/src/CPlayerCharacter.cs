using System.Collections;
using UnityEngine;

/// <summary>
/// The character riding a fighter. What its skill does while it runs is set on its prefab: stealth,
/// drawing amber in big, a shield of m_nShieldCount hits (shown by m_ShieldEffect), and, with m_bShot,
/// m_nShotCount shots of m_nShotDamage every m_fShotDelay seconds.
/// </summary>
public class CPlayerCharacter : CCharacter
{
	public bool					m_bSkillStealth;
	public bool					m_bSkillMagnetic;
	public int					m_nShieldCount;
	public CMaiSkillEffect		m_ShieldEffect;

	public CYuriBulletObject	m_ShotPrefab;
	public CYuriCollisionEffectObject	m_ShotCollisionPrefab;
	public int					m_nShotType;
	public float				m_fShotSpeed;
	public float				m_fShotVelocity;

	private CObjectPool			m_ShotPool;
	private CObjectPool			m_ShotCollisionPool;

	public override void Init(CFighter fighter, int nCharacterIndex, int nCharacterLevel)
	{
		base.Init(fighter, nCharacterIndex, nCharacterLevel);

		if( m_bShot && m_ShotPool == null )
		{
			m_ShotCollisionPool = new CObjectPool();
			m_ShotCollisionPool.m_ObjectPrefab = m_ShotCollisionPrefab;
			m_ShotCollisionPool.CreatePool(null, m_nShotCount, false);

			m_ShotPool = new CObjectPool();
			m_ShotPool.m_ObjectPrefab = m_ShotPrefab;
			m_ShotPool.CreatePool(null, m_nShotCount, false);
		}
	}

	protected override void Skill()
	{
		base.Skill();

		m_bSkillRun = true;
		m_bStealth = m_bSkillStealth;
		m_bMagnetic = m_bSkillMagnetic;

		if( m_nShieldCount > 0 )
		{
			m_ShieldEffect.m_Fighter = m_Fighter;
			m_ShieldEffect.gameObject.SetActive(true);
		}

		if( m_bShot )
		{
			StartCoroutine("ShotImpl");
		}
	}

	protected override void SkillEnd(bool bDirect)
	{
		base.SkillEnd(bDirect);

		m_bSkillRun = false;
		m_bStealth = false;
		m_bMagnetic = false;

		if( m_ShieldEffect != null )
		{
			m_ShieldEffect.gameObject.SetActive(false);
		}

		StopCoroutine("ShotImpl");
	}

	/// <summary>
	/// Ends the skill before its time, as when the shield is used up.
	/// </summary>
	public void SkillStop()
	{
		SkillEnd(true);
	}

	/// <summary>
	/// A shot flies straight up from the fighter; a shot the pool cannot give is skipped.
	/// </summary>
	IEnumerator ShotImpl()
	{
		for( int i = 0; i < m_nShotCount; i++ )
		{
			CYuriBulletObject bullet = (CYuriBulletObject)m_ShotPool.Pop();
			if( bullet != null )
			{
				bullet.m_Transform.position = m_Fighter.m_Transform.position;
				bullet.m_nDamage = m_nShotDamage;
				bullet.m_Fighter = m_Fighter;
				bullet.m_This.SetActive(true);
				bullet.Init(0f, m_fShotSpeed, m_fShotVelocity, m_ShotCollisionPool, m_nShotType);
			}
			yield return new WaitForSeconds(m_fShotDelay);
		}
	}
}
