/*
 * Animates and sizes a laser built from the blocks in m_LaserData. On each frame without a hit, it
 * turns on the next block and moves the hit effect to that block's top edge. The collision
 * callbacks cut the laser at the hit block and hold it there until the target leaves or is
 * disabled. Sprite IDs shift by one block every third frame.
 */
using UnityEngine;
using SpecialBulletData;

public class CSpecialLaserControlObject : MonoBehaviour
{
	public CFighter							m_Fighter;
	public Transform						m_Transform;
	public GameObject						m_This;
	
	public CSpecialLaser					m_LaserData;

	public bool								m_bCollision;
	public int 								m_nCollisionLaserID;
	public Collider2D						m_CollisionOther;
	
	private Vector2							m_vecTemp;
	
	private int								m_nLaserIndex;
	private int								m_nSpriteCheck;
	
	public void Init()
	{
		m_This							= gameObject;
		m_Transform						= transform;
	}
	
	/// <summary>
	/// m_LaserData is still null on the enable that AddComponent triggers, before CSpecialLaser
	/// assigns it, hence the check.
	/// </summary>
	void OnEnable()
	{
		m_bCollision					= false;
		m_nCollisionLaserID				= 0;

		if (m_LaserData != null) 
		{
			for(int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
			{
				m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
			}
		}
	}
	
	void Update()
	{
		if(Time.deltaTime == 0) return;

		if(m_nSpriteCheck == 0)
		{
			SetSprite();
		}
		// The counter cycles 0, 1, 2, so SetSprite runs every third frame.
		m_nSpriteCheck = (m_nSpriteCheck + 1) % 3;
		
		if(CGameSystem.Instance.IsUI == true)
		{
			if(!m_bCollision)
			{
				// With the UI flag set, growth stops after four blocks (IDs 0–3).
				if(m_nCollisionLaserID < 4)
				{
					if(m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf == false)
					{
						m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive(true);
					}
					SetHeadPos();
					m_nCollisionLaserID++;
				}
			}
		}
		else
		{
			if(!m_bCollision)
			{
				// Otherwise growth stops one short of the end: with 32 blocks, IDs 0–30 are turned
				// on and the ID settles at 31.
				if(m_nCollisionLaserID < m_LaserData.m_LaserBlock.Length - 1)
				{
					if(m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf == false)
					{
						m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive(true);
					}
					SetHeadPos();
					m_nCollisionLaserID++;
				}
			}
		}

		// Dropping a missing or disabled target clears m_bCollision, so growth resumes on the next
		// frame.
		if(m_CollisionOther == null || m_CollisionOther.collider2D.enabled == false || m_CollisionOther.gameObject.activeSelf == false || m_CollisionOther.collider2D == null || !m_CollisionOther.collider2D)
		{
			m_bCollision		= false;
			m_CollisionOther	= null;
		}
	}
	
	/// <summary>
	/// Places the hit effect at the top edge of the current block, at its y plus half the sprite
	/// height; z becomes 0 through the Vector2.
	/// </summary>
	void SetHeadPos()
	{
		m_vecTemp									= m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_Transform.position;
		m_vecTemp.y									+= m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_Sprite.GetBounds().size.y / 2.0f;
		m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position			= m_vecTemp;
	}

	/// <summary>
	/// Block i shows the sprite of block (m_nLaserIndex + i) mod length. With 32 blocks, index 31
	/// gives block 1 the ID of block 0, so the pattern moves up one block per call.
	/// </summary>
	void SetSprite()
	{
		for(int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
		{
			m_LaserData.m_LaserBlock[i].m_Sprite.SetSprite(m_LaserData.m_LaserBlock[(m_nLaserIndex + i) % m_LaserData.m_LaserBlock.Length].m_nSpriteID);
		}

		m_nLaserIndex--;

		if(m_nLaserIndex < 0)
		{
			m_nLaserIndex = m_LaserData.m_LaserBlock.Length - 1;
		}
	}
	
	/// <summary>
	/// Shows the blocks up to the hit ID, hides the rest, and halts growth until exit or until the
	/// target is lost.
	/// </summary>
	public void OnCollisionEnemyEnter(int id, Collider2D other)
	{
		m_bCollision						= true;
		m_nCollisionLaserID					= id;

		for(int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
		{
			if(i <= m_nCollisionLaserID)
			{
				if(m_LaserData.m_LaserBlock[i].m_This.activeSelf == false)
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive(true);
				}
			}
			else
			{
				if(m_LaserData.m_LaserBlock[i].m_This.activeSelf == true)
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
				}
			}
		}

		m_CollisionOther					= other;
		
		SetHeadPos();
	}

	public void OnCollisionEnemyStay(int id, Collider2D other)
	{
		m_bCollision						= true;
		m_nCollisionLaserID					= id;
		
		for(int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
		{
			if(i <= m_nCollisionLaserID)
			{
				if(m_LaserData.m_LaserBlock[i].m_This.activeSelf == false)
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive(true);
				}
			}
			else
			{
				if(m_LaserData.m_LaserBlock[i].m_This.activeSelf == true)
				{
					m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
				}
			}
		}

		m_CollisionOther					= other;
		
		SetHeadPos();
	}

	/// <summary>
	/// m_nCollisionLaserID is left at the hit block, so growth resumes from there.
	/// </summary>
	public void OnCollisionEnemyExit(int id)
	{
		m_bCollision						= false;
		m_CollisionOther					= null;
	}
}
