/*
 * Moves a pooled bullet in a straight line at rising speed and returns it to its pool when it
 * leaves the play area or hits something. Init sets the heading, speed, acceleration, effect pool
 * and type. A hit on an enemy, or on an enemy bullet for types 1 and 2, also shows a pooled
 * collision effect.
 */
using UnityEngine;

public class CYuriBulletObject : CObject 
{
	#region COLLISION_EFFECT
	public CObjectPool m_CollisionObjectPool;
	#endregion

	#region BULLET
	private static string g_strEnemyFlyTag = "enemyFly";
	private static string g_strEnemyTag = "enemy";
	private static string g_strEnemyBullet = "enemyBullet";
	private static string g_strFighterBulletTag = "fighterBullet";
	public int m_nDamage;
	public CFighter m_Fighter;
	private int m_nType;
	private float m_fSpeed;
	private float m_fVelocity;
	/// <summary>
	/// m_bTrigger stops a second hit from being handled before the bullet is back in its pool.
	/// OnEnable clears it.
	/// </summary>
	private bool m_bTrigger = false;
	private Vector3 m_VectorDirection = Vector3.zero;
	private tk2dSpriteAnimator m_Animator;
	#endregion

	/// <summary>
	/// All instances share this value. Its z is never written, so bullets always move at z 0.
	/// </summary>
	private static Vector3 temp = Vector3.zero;

	void Start()
	{
		m_This.tag = g_strFighterBulletTag;
		m_Animator = GetComponentInChildren<tk2dSpriteAnimator>();
	}
	void OnEnable()
	{
		m_bTrigger = false;
		// On first activation OnEnable runs before Start, so the animator is also looked up here
		// if it is still missing.
		if( m_Animator == null )
		{
			m_Animator = GetComponentInChildren<tk2dSpriteAnimator>();
		}
	}
	
	void Update () 
	{
		if( m_bTrigger == true )
		{
			return;
		}
		if( Time.timeScale <= 0 )
		{
			return;
		}
		// Speed grows by three times m_fVelocity on every running frame, whatever the frame time.
		// For example, speed 2 and velocity 0.1 give 2.3, then 2.6.
		m_fSpeed += m_fVelocity * 3.0f;
		MoveDirect( Time.deltaTime * m_fSpeed );
		// Past x 3.5 or -3.5, or above y 4 or below y -5, the bullet goes back to its pool.
		if( m_Transform.position.x > 3.5f || 
			m_Transform.position.x < -3.5f || 
			m_Transform.position.y > 4.0f || 
			m_Transform.position.y < -5.0f )
		{
			m_ObjectPool.Push( this );
		}
	}

	private void MoveDirect( float fSpeed )
	{
		temp.x = m_Transform.position.x + m_VectorDirection.x * fSpeed;
		temp.y = m_Transform.position.y + m_VectorDirection.y * fSpeed;
		m_Transform.position = temp;
	}

	public void Init( 	float nAngle, 
						float fSpeed, 
	                    float fVelocity,
	                    CObjectPool collisionObjectPool,
	                    int nType )
	{
		m_nType = nType;
		m_fSpeed = fSpeed;
		m_fVelocity = fVelocity;
		m_CollisionObjectPool = collisionObjectPool;
		// Adding 360 before the modulo maps negative angles onto 0 to 359, so -30 gives index 330.
		// The table entry then rotates Vector3.up into the travel direction.
		m_Transform.rotation = CUtil.m_EulerTable[ (int)( 360.0f + nAngle ) % 360 % CUtil.m_EulerTable.Length ];
		m_VectorDirection = CUtil.m_EulerTable[ (int)( 360.0f + nAngle ) % 360 % CUtil.m_EulerTable.Length ] * Vector3.up;
		m_VectorDirection = m_VectorDirection.normalized;
		// Types other than 0, 1 and 2 play no animation.
		if( m_nType == 0 )
		{
			m_Animator.Play( "yuri_skill_0" );
			return;
		}
		else if( m_nType == 1 )
		{
			m_Animator.Play( "yuri_skill_1" );
			return;
		}
		else if( m_nType == 2 )
		{
			m_Animator.Play( "yuri_skill_2" );
			return;
		}
	}

	void OnTriggerEnter2D( Collider2D other )
	{
		if( m_bTrigger == true )
		{
			return;
		}
		if( other.CompareTag( g_strEnemyTag ) || 
		    other.CompareTag( g_strEnemyFlyTag ) )
		{
			CGameSystem.Instance.m_Fighter1P.PlayDamagedAudio( 0 );
			CUtil.SendDamage( other, m_nDamage, m_Fighter.m_PlayerType );
			m_bTrigger = true;
			
			CObject obj = m_CollisionObjectPool.Pop();
			if( obj != null )
			{
				obj.m_Transform.position = m_Transform.position;
				obj.m_Transform.rotation = m_Transform.rotation;
				obj.m_This.SetActive( true );
			}
			m_ObjectPool.Push( this );
		}
		else if( other.CompareTag( g_strEnemyBullet ) )
		{
			// Type 0 bullets pass through enemy bullets.
			if( m_nType == 1 || 
			    m_nType == 2 )
			{
				other.GetComponent<CBulletCollision>().m_Parent.DestroyBullet( false );
				CGameSystem.Instance.m_Fighter1P.PlayDamagedAudio( 0 );
				m_bTrigger = true;
				CObject obj = m_CollisionObjectPool.Pop();
				if( obj != null )
				{
					obj.m_Transform.position = m_Transform.position;
					obj.m_Transform.rotation = m_Transform.rotation;
					obj.m_This.SetActive( true );
				}
				m_ObjectPool.Push( this );
			}
		}
	}
}
