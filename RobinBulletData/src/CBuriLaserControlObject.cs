/*
 * Grows, animates and cuts short one laser beam made of stacked blocks. On each updated frame it
 * shows the next block and moves the collision effect onto it. Blocks report enemy contact through
 * the OnCollisionEnemy methods, which cut the beam at the touching block until the contact ends.
 * Init must run before use.
 */
using UnityEngine;

public class CBuriLaserControlObject : MonoBehaviour 
{
	public CFighter m_Fighter;
	public Transform m_Transform;
	public GameObject m_This;
	public BuriBulletData.CBuriLaser m_LaserData;
	public bool m_bCollision = false;

	/// <summary>
	/// 기력파 충돌 id
	/// </summary>
	public int m_nCollisionLaserID = 0;
	
	/// <summary>
	/// Collides the other.
	/// </summary>
	public Collider2D m_CollisionOther;
	
	#region TEMP_FUNCTION
	private Vector2 m_vecTemp;
	/// <summary>
	/// m_nLaserIndex is the rotation offset that SetSprite uses to shift the sprite pattern along
	/// the blocks.
	/// </summary>
	private int m_nLaserIndex;
	#endregion
	
	#region SPRITE_CHANGE_CHECK
	private const int g_nCheck = 3;
	private int m_nSpriteCheck;
	#endregion

	public void Init()
	{
		m_This = this.gameObject;
		m_Transform = this.transform;
	}
	
	void OnEnable()
	{
		m_bCollision = false;
		m_nCollisionLaserID = 0;
		// The first OnEnable happens inside AddComponent, before CBuriLaser sets m_LaserData, so
		// the null check is needed there. Every later enable hides all blocks, so the beam regrows
		// from block 0.
		if( m_LaserData != null )
		{
			for( int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i )
			{
				m_LaserData.m_LaserBlock[i].m_This.SetActive( false );
			}
		}
	}
	
	void Update () 
	{
		if( Time.deltaTime == 0.0f )
		{
			return;
		}

		if( m_nSpriteCheck == 0 )
		{
			SetSprite();
		}
		m_nSpriteCheck = ( m_nSpriteCheck + 1 ) % g_nCheck;
		
		if( CGameSystem.Instance.IsUI == true )
		{
			if( m_bCollision == false )
			{
				// In UI mode, growth stops once blocks 0 to 3 are shown.
				if( m_nCollisionLaserID < 4 )
				{
					if( m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf == false )
					{
						m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive( true );
					}
					SetHeadPos();
					++m_nCollisionLaserID;
				}
			}
		}
		else
		{
			if( m_bCollision == false )
			{
				// Otherwise growth stops one block short of the end: with 30 blocks, blocks 0 to
				// 28 are shown.
				if( m_nCollisionLaserID < m_LaserData.m_LaserBlock.Length - 1 )
				{
					if( m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf == false )
					{
						m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive( true );
					}
					SetHeadPos();
					++m_nCollisionLaserID;
				}
			}
		}

		// When the touched enemy is gone or its collider is off, the contact is cleared. The beam
		// then grows again from the block where it was cut.
		if( m_CollisionOther == null ||
		    m_CollisionOther.collider2D.enabled == false ||
		    m_CollisionOther.gameObject.activeSelf == false ||
		    m_CollisionOther.collider2D == null ||
		    m_CollisionOther.collider2D == false )
		{
			m_bCollision = false;
			m_CollisionOther = null;
		}
	}
	
	/// <summary>
	/// 기력파 충돌 위치 설정
	/// </summary>
	private void SetHeadPos()
	{
		m_vecTemp = m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_Transform.position;
		// Raises the effect by half of the block's sprite height. Assigning a Vector2 puts the
		// effect at z 0.
		m_vecTemp.y += m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_Sprite.GetBounds().size.y / 2.0f;
		m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position = m_vecTemp;
	}
	
	/// <summary>
	/// 기력파 스프라이트 바뀜
	/// </summary>
	private void SetSprite()
	{
		for( int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i )
		{
			// Block i takes the sprite of block (offset + i). With 30 blocks the offset goes 0,
			// then 29, so on the second call block 1 shows block 0's sprite and the pattern shifts
			// one block toward higher indices.
			m_LaserData.m_LaserBlock[i].m_Sprite.SetSprite( m_LaserData.m_LaserBlock[ ( m_nLaserIndex + i ) % m_LaserData.m_LaserBlock.Length ].m_nSpriteID );
		}
		--m_nLaserIndex;
		if( m_nLaserIndex < 0 )
		{
			m_nLaserIndex = m_LaserData.m_LaserBlock.Length - 1;
		}
	}
	
	/// <summary>
	/// 기력파 충돌
	/// </summary>
	/// <param name="other">기력파</param>
	public void OnCollisionEnemyEnter( int id, Collider2D other )
	{
		m_bCollision = true;
		m_nCollisionLaserID = id;
		// Blocks up to the touching one are shown and every block beyond it is hidden. For
		// example, a hit on block 12 leaves blocks 0 to 12 visible.
		for( int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i )
		{
			if( i <= m_nCollisionLaserID )
			{
				if( m_LaserData.m_LaserBlock[i].m_This.activeSelf == false )
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive( true );
				}
			}
			else
			{
				if( m_LaserData.m_LaserBlock[i].m_This.activeSelf == true )
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive( false );
				}
			}
		}
		m_CollisionOther = other;
		SetHeadPos();
	}
	
	/// <summary>
	/// 기력파 충돌 유지
	/// </summary>
	/// <param name="other">기력파</param>
	public void OnCollisionEnemyStay( int id, Collider2D other )
	{
		m_bCollision = true;
		m_nCollisionLaserID = id;
		for( int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i )
		{
			if( i <= m_nCollisionLaserID )
			{
				if( m_LaserData.m_LaserBlock[i].m_This.activeSelf == false )
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive( true );
				}
			}
			else
			{
				if( m_LaserData.m_LaserBlock[i].m_This.activeSelf == true )
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive( false );
				}
			}
		}
		m_CollisionOther = other;
		SetHeadPos();
	}
	
	/// <summary>
	/// 기력파 충돌 해제
	/// </summary>
	public void OnCollisionEnemyExit( int id )
	{
		// m_nCollisionLaserID keeps the last hit block, so growth resumes from that block and not
		// from 0.
		m_bCollision = false;
		m_CollisionOther = null;
	}
}
