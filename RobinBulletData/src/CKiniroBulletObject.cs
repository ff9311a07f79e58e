using UnityEngine;

/// <summary>
/// A pooled shot or laser bolt of the pet: it flies along its angle, faster by three times its velocity
/// each frame, hurts the first enemy it touches (showing an impact from its collision pool) and goes
/// back to its pool on a hit or off the screen.
/// </summary>
public class CKiniroBulletObject : CObject
{
	public CObjectPool	m_CollisionObjectPool;
	public int			m_nDamage;
	public CFighter		m_Fighter;

	private float		m_fSpeed;
	private float		m_fVelocity;
	private bool		m_bTrigger;
	private Vector3		m_VectorDirection = Vector3.zero;

	private static string g_strEnemyTag = "enemy";
	private static string g_strEnemyFlyTag = "enemyFly";
	private static string g_strFighterBulletTag = "fighterBullet";

	void Start()
	{
		m_This.tag = g_strFighterBulletTag;
	}

	void OnEnable()
	{
		m_bTrigger = false;
	}

	void Update()
	{
		if(m_bTrigger || Time.timeScale <= 0f)
		{
			return;
		}
		m_fSpeed += m_fVelocity * 3f;
		m_Transform.position = m_Transform.position + m_VectorDirection * (Time.deltaTime * m_fSpeed);

		if(m_Transform.position.x < -3.5f || m_Transform.position.x > 3.5f || m_Transform.position.y > (CGameSystem.Instance.IsUI ? 3.5f : 5f) || m_Transform.position.y < -6f)
		{
			m_ObjectPool.Push(this);
		}
	}

	public void Init(float fAngle, float fSpeed, float fVelocity, CObjectPool collisionObjectPool)
	{
		m_fSpeed = fSpeed;
		m_fVelocity = fVelocity;
		m_CollisionObjectPool = collisionObjectPool;
		m_Transform.rotation = CUtil.m_EulerTable[(int)(360f + fAngle) % 360 % CUtil.m_EulerTable.Length];
		m_VectorDirection = (m_Transform.rotation * Vector3.up).normalized;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(m_bTrigger || !other.CompareTag(g_strEnemyTag) && !other.CompareTag(g_strEnemyFlyTag))
		{
			return;
		}
		m_Fighter.PlayDamagedAudio(0);
		CUtil.SendDamage(other, m_nDamage, m_Fighter.m_PlayerType);
		m_bTrigger = true;

		CObject collision = m_CollisionObjectPool.Pop();
		if(collision != null)
		{
			collision.m_Transform.position = m_Transform.position;
			collision.m_Transform.rotation = m_Transform.rotation;
			collision.m_This.SetActive(true);
		}
		m_ObjectPool.Push(this);
	}
}
