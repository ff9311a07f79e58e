/*
 * Runs the Kiniro pet's two attacks and defines a pooled bullet object. CKiniro turns the shot and
 * laser levels given to InitShot and InitLaser into CKiniroShotAttack and CKiniroLaserAttack
 * instances built from per-level data classes. Starting either attack first stops the other one.
 * CRokiBulletObject moves a pooled bullet along a fixed direction each frame and returns it to its
 * pool when it leaves the play area or hits an enemy. On a hit it also places an effect taken from
 * a second pool.
 */
using UnityEngine;

/// <summary>
/// Shared interface for the shot and laser attacks. CKiniro calls Init with itself right after
/// creating an attack, before any StartAttack, StopAttack or Release call.
/// </summary>
public abstract class CKiniroAttack
{
	protected CKiniro m_Parent;
	protected bool m_bAttackRun;

	public abstract void Init(CKiniro parent);
    public abstract void StartAttack();
    public abstract void StopAttack();
	public abstract void Release();
}

public class CKiniro : CPet
{
	private CKiniroAttack m_LaserAttack;
	private CKiniroAttack m_ShotAttack;


	public override void Init(CFighter fighter, int nPetLevel, int nPetShotLevel, int nPetLaserLevel)
	{
		base.Init(fighter, nPetLevel, nPetShotLevel, nPetLaserLevel);
	}

	/// <summary>
	/// The laser attack must exist before Release, ReleaseLaser, AttackShot, AttackLaser or
	/// StopAttack runs, since those methods call into it without a null check; InitShot has the
	/// same rule for the shot attack.
	/// </summary>
	protected override void InitLaser(int nLaserLevel)
	{
		m_LaserAttack = CreateLaserAttack(nLaserLevel);
		m_LaserAttack.Init(this);
	}

	protected override void InitShot(int nShotLevel)
	{
		m_ShotAttack = CreateShotAttack(nShotLevel);
		m_ShotAttack.Init(this);
	}

	/// <summary>
	/// Releases both attacks; ReleaseLaser and ReleaseShot each release just one.
	/// </summary>
	public override void Release()
	{
		m_LaserAttack.Release();
		m_ShotAttack.Release();
	}

	public override void ReleaseLaser()
	{
		m_LaserAttack.Release();
	}

	public override void ReleaseShot()
	{
		m_ShotAttack.Release();
	}


	/// <summary>
	/// The laser is stopped before the shot starts, so these calls never leave both attacks
	/// running; AttackLaser does the reverse.
	/// </summary>
	public override void AttackShot()
	{
		m_LaserAttack.StopAttack();
		m_ShotAttack.StartAttack();
	}

	public override void AttackLaser()
	{
		m_ShotAttack.StopAttack();
		m_LaserAttack.StartAttack();
	}

	public override void StopAttack()
	{
		m_ShotAttack.StopAttack();
		m_LaserAttack.StopAttack();
	}

	/// <summary>
	/// Levels are zero-based: 0 builds CKiniroShotLevelData_1 and 9 builds CKiniroShotLevelData_10.
	/// Any other level returns null.
	/// </summary>
	private CKiniroAttack CreateShotAttack(int nLevel)
	{
		CKiniroAttack attack = null;
		switch (nLevel)
		{
			case 0:		attack = new CKiniroShotAttack(new CKiniroShotLevelData_1());	break;
			case 1:		attack = new CKiniroShotAttack(new CKiniroShotLevelData_2());	break;
			case 2:		attack = new CKiniroShotAttack(new CKiniroShotLevelData_3());	break;
			case 3: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_4());	break;
			case 4: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_5());	break;
			case 5: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_6());	break;
			case 6: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_7());	break;
			case 7: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_8());	break;
			case 8: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_9());	break;
			case 9: 	attack = new CKiniroShotAttack(new CKiniroShotLevelData_10());	break;
		}
		return attack;
	}

	/// <summary>
	/// Uses the same zero-based mapping as CreateShotAttack, but with the laser level data classes.
	/// </summary>
	private CKiniroAttack CreateLaserAttack(int nLevel)
	{
		CKiniroAttack attack = null;
    	switch (nLevel)
    	{
			case 0:		attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_1());	break;
    		case 1:		attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_2());	break;
    		case 2:		attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_3());	break;
    		case 3: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_4());	break;
    		case 4: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_5());	break;
    		case 5: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_6());	break;
    		case 6: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_7());	break;
    		case 7: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_8());	break;
    		case 8: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_9());	break;
    		case 9: 	attack = new CKiniroLaserAttack(new CKiniroLaserLevelData_10());	break;
    	}
    	return attack;
	}
}

public class CRokiBulletObject : CObject
{	
	public CObjectPool m_CollisionObjectPool;
	public int m_nDamage;
	public CFighter m_Fighter;
	private float m_fSpeed;
	private float m_fVelocity;
	private bool m_bTrigger;
	private Vector3 m_VectorDirection = Vector3.zero;
	public Transform m_Sprite;
	/// <summary>
	/// These tags are compared in OnTriggerEnter2D; Start also gives the bullet itself the fighter
	/// bullet tag.
	/// </summary>
	static string g_strEnemyTag = "enemy";
	static string g_strEnemyFlyTag = "enemyFly";
	static string g_strFighterBulletTag = "fighterBullet";

	void Start()
	{
		m_This.tag = g_strFighterBulletTag;
	}

	/// <summary>
	/// Clears the hit flag each time the pooled object is activated again, so a reused bullet moves
	/// in Update.
	/// </summary>
	void OnEnable()
	{
		m_bTrigger = false;
	}
    
    /// <summary>
    /// Movement is skipped while the game is paused (timeScale 0) and after a hit. Speed grows by
    /// m_fVelocity * 3 every frame regardless of frame time: with speed 10 and velocity 0.1, the
    /// first frame moves 10.3 * deltaTime. The bullet goes back to its pool when x leaves [-3.5,
    /// 3.5], when y drops below -6, or when y exceeds 3.5 if CGameSystem.Instance.IsUI is true and
    /// 5 otherwise.
    /// </summary>
    void Update()
	{
		if(m_bTrigger == false)
		{
			if(Time.timeScale > 0f)
			{
                m_fSpeed += m_fVelocity * 3f;
                MoveDirect(Time.deltaTime * m_fSpeed);

				if (m_Transform.position.x < -3.5f
                    || m_Transform.position.x > 3.5f || m_Transform.position.y > ( CGameSystem.Instance.IsUI ? 3.5f : 5f ) || m_Transform.position.y < -6f)
				{
					m_ObjectPool.Push(this);
				}
			}
		}
	}

	/// <summary>
	/// Scratch vector shared by all bullets. Only x and y are ever written, so z stays 0 and every
	/// bullet is placed at z = 0.
	/// </summary>
	static Vector3 temp = Vector3.zero;
    private void MoveDirect(float fSpeed)
	{
		temp.x = m_Transform.position.x + m_VectorDirection.x * fSpeed;
		temp.y = m_Transform.position.y + m_VectorDirection.y * fSpeed;
		m_Transform.position = temp;
	}

	/// <summary>
	/// The angle is turned into a table index by (int)(360 + angle) % 360, then modulo the table
	/// length: -3 gives 357, 3 gives 3, and -3.5 truncates to 356. The same table entry sets the
	/// rotation and, applied to Vector3.up, the move direction.
	/// </summary>
	public void Init(float nAngle, float fSpeed, float fVelocity, CObjectPool collisionObjectPool)
	{
		m_fSpeed = fSpeed;
		m_fVelocity = fVelocity;
		m_CollisionObjectPool = collisionObjectPool;
		m_Transform.rotation = CUtil.m_EulerTable[(int)(360f + nAngle) % 360 % CUtil.m_EulerTable.Length];
		m_VectorDirection = CUtil.m_EulerTable[(int)(360f + nAngle) % 360 % CUtil.m_EulerTable.Length] * Vector3.up;
		m_VectorDirection = m_VectorDirection.normalized;
	}

	/// <summary>
	/// Only colliders tagged enemy or enemyFly count as hits. Damage is sent with the fighter's
	/// player type, and the flag stops Update from moving the bullet. If the collision pool returns
	/// an object, it is placed at the bullet's position and rotation and activated; the bullet then
	/// goes back to its own pool.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
		{
			m_Fighter.PlayDamagedAudio(0);
			CUtil.SendDamage(other, m_nDamage, m_Fighter.m_PlayerType);
			m_bTrigger = true;

			CObject cObject = m_CollisionObjectPool.Pop();
			if(cObject != null)
			{
				cObject.m_Transform.position = m_Transform.position;
				cObject.m_Transform.rotation = m_Transform.rotation;
				cObject.m_This.SetActive(true);
			}

			m_ObjectPool.Push(this);
		}		
	}		
}
