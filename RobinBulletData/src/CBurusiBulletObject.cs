/*
 * Moves a pooled burusi bullet in a straight line with growing speed and returns it to its pool
 * once it leaves the play area. On hitting an enemy it sends damage and spawns a collision effect
 * from a second pool. Init must supply the angle, speed and collision pool before the bullet
 * moves.
 */
using UnityEngine;

public class CBurusiBulletObject : CObject
{
	private static string g_strEnemyFlyTag = "enemyFly";

	private static string g_strEnemyTag = "enemy";

	private static string g_strFighterBulletTag = "fighterBullet";

	public CObjectPool m_CollisionObjectPool;

	public int m_nDamage;

	public CFighter m_Fighter;

	private float m_fSpeed;

	private float m_fVelocity;

	/// <summary>
	/// Set on the first enemy hit so the bullet deals damage only once. OnEnable clears it when the
	/// bullet is reused from the pool.
	/// </summary>
	private bool m_bTrigger;

	private Vector3 m_VectorDirection = Vector3.zero;

	private static Vector3 temp = Vector3.zero;

	private void Start ()
	{
		m_This.tag = g_strFighterBulletTag;
	}

	void OnEnable ()
	{
		m_bTrigger = false;
	}

	private void Update ()
	{
		if (m_bTrigger) {
			return;
		}
		if (Time.timeScale > 0f) {
			// Speed grows by m_fVelocity * 3 every frame, not scaled by time: speed 2 with
			// velocity 0.1 becomes 2.3 after one frame.
			m_fSpeed += m_fVelocity * 3f;
			MoveDirect (Time.deltaTime * m_fSpeed);
			if (m_Transform.position.x < -3.5f || m_Transform.position.x > 3.5f || m_Transform.position.y > (CGameSystem.Instance.IsUI ? 3.5f : 5) || m_Transform.position.y < -6) {
				m_ObjectPool.Push (this);
			}
		}
	}

	private void MoveDirect (float fSpeed)
	{
		// temp is a shared static whose z is never set, so the bullet's z becomes 0.
		temp.x = m_Transform.position.x + m_VectorDirection.x * fSpeed;
		temp.y = m_Transform.position.y + m_VectorDirection.y * fSpeed;
		m_Transform.position = temp;
	}

	public void Init (float nAngle, float fSpeed, float fVelocity, CObjectPool collisionObjectPool)
	{
		m_fSpeed = fSpeed;
		m_fVelocity = fVelocity;
		m_CollisionObjectPool = collisionObjectPool;
		// The angle is truncated and shifted into 0 to 359, so -90 gives 270 and 45.7 gives 45.
		// Angles at or below -360 give a negative index.
		m_Transform.rotation = CUtil.m_EulerTable [(int)(360f + nAngle) % 360 % CUtil.m_EulerTable.Length];
		m_VectorDirection = CUtil.m_EulerTable [(int)(360f + nAngle) % (360) % (CUtil.m_EulerTable.Length)] * Vector3.up;
		m_VectorDirection = m_VectorDirection.normalized;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (m_bTrigger) {
			return;
		}
		if (other.CompareTag (g_strEnemyTag) || other.CompareTag (g_strEnemyFlyTag)) {
			CGameSystem.Instance.m_Fighter1P.PlayDamagedAudio (0);
			CUtil.SendDamage (other, m_nDamage, m_Fighter.m_PlayerType);
			m_bTrigger = true;
			// Pop may return null. In that case no effect is shown, but the bullet is still
			// returned to its pool.
			CObject pCollisionEffect = m_CollisionObjectPool.Pop ();
			if (pCollisionEffect != null) {
				pCollisionEffect.m_Transform.position = m_Transform.position;
				pCollisionEffect.m_Transform.rotation = m_Transform.rotation;
				pCollisionEffect.m_This.SetActive (true);
			}
			m_ObjectPool.Push (this);
		}
	}
}
