/*
 * Drives a homing enemy whose path depends on m_nType. Type 0 chases the player; type 1 dives down
 * and then turns back upward; type 2 dives down and then wanders around where it stopped; type 3
 * dives down and then chases the player. MoveTable sends each tick to the chosen mover and then to
 * SetSprite. The base move, impl and destroy hooks each forward to the attached CLeviCtrl after
 * the base call.
 */
using UnityEngine;
using System;

public class enemy_st5_enpalm : CEnemyBase
{
	/// <summary>
	/// Count of live instances; each Start passes the current value to InitEnemy before
	/// incrementing it, and OnDestroy decrements it.
	/// </summary>
	static int g_Count;

	Vector2 m_vecDir;
	Vector3 m_vecPos;
	Vector3 m_vecDest;
	
	int m_nMaxFramePerDir = 8;	//max anime frame per dir
	public float m_Speed;		//enemy move speed
	public float m_fVelocity;	//enemy velocity speed
	
	public float m_Angle = 1;	//enemy angle speed
	
	int m_SpriteVec = 0;
	/// <summary>
	/// Slowdown per tick during the dive while speed is above 1.0; between 0.7 and 1.0 only 30% of
	/// it is applied.
	/// </summary>
	float m_SpeedVec = -0.07f;

	public int m_nType = 0;
	
	CLeviCtrl m_Levi = new CLeviCtrl();

	bool m_bDirectMove;
	
	/// <summary>
	/// Turn-rate argument for MoveHoming in type 2; it restarts at 1 for each new wander point and
	/// climbs to 20.
	/// </summary>
	int m_nTempAngle = 1;
	
	bool m_bTurn;
	
	bool m_bCheckTurn;
	
	/// <summary>
	/// Wander anchor for type 2, set where the dive stops and lowered by 0.5 each time a new point
	/// is chosen.
	/// </summary>
	Vector3 m_vecDefault;

	//! @brief start
	void Start ()
	{
		m_nFlyLayerID = 3;
		InitEnemy(10, g_Count);
		g_Count += 1;
		m_Transform.parent = null;

		if (m_nType == 0)
		{
			m_vecDest = m_Player.position;
		}
		else if (m_nType == 1)
		{
			// Type 1 aims 5 units below its spawn point at the player's x at spawn time; type 2
			// dives straight down 5 units.
			m_bTurn = false;
			m_vecDest = m_Transform.position;
			m_vecDest.x = m_Player.position.x;
			
			m_vecDest.y = m_Transform.position.y - 5;
		}
		else if (m_nType == 2)
		{
			m_bTurn = false;
			m_vecDest = m_Transform.position;
			m_vecDest.y = m_Transform.position.y - 5;
		}

		// The dive follows this direction unchanged; only the homing phases update m_vecDir.
		m_vecDir = (m_vecDest - m_Transform.position).normalized;

		m_Levi.InitLevi(this, 1, 3, m_nFlyLayerID, m_nMinZorder, 1.0f, 1.0f, 1.0f, 0.15f, 0.75f, m_Transform);
	}
	
	//! @brief on destroy
	void OnDestroy()
	{
		g_Count -= 1;
	}

	protected override void MoveTable()
	{
		switch(m_nType)
		{
		case 0:
			MoveToPlayer();
			SetSprite();
			break;
		case 1:
			MoveToPositionAndTurn();
			SetSprite();
			break;
		case 2:
			MoveToPositionAndWait();
			SetSprite();
			break;
		case 3:
			MoveToPositionAndPlayer();
			SetSprite();
			break;
		}
	}
	
	private void MoveToPositionAndWait()
	{
		m_vecPos = m_Transform.position;
		
		if (!m_bTurn)
		{
			// Example: a speed of 1.2 falls to 1.13, 1.06, 0.99, then by 0.021 per tick until it
			// is at most 0.7, when the wander phase begins; a speed that starts at or below 0.7
			// ends the dive on the first tick.
			if(m_Speed > 1.0f) 
			{
				m_Speed += m_SpeedVec;
			}
			else if(m_Speed > 0.7)
			{
				m_Speed += m_SpeedVec * 0.3f;
			}
			else
			{
				m_vecDefault = m_Transform.position;
				m_bTurn = true;
			}

			m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x , m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y , 0) ;
			m_Transform.position = m_vecPos;
		}
		else
		{
			if (!m_bCheckTurn)
			{
				m_bCheckTurn = true;
				m_nTempAngle = 1;
				
				// Picks a point within 0.5 of the anchor; a new point is chosen once
				// DistanceNoSqrt to this one drops below 0.1.
				m_vecDest.Set(m_vecDefault.x + UnityEngine.Random.Range(-0.5f, 0.5f), m_vecDefault.y + UnityEngine.Random.Range(-0.5f, 0.5f), 0);
				
				m_vecDefault.y -= 0.5f;
			}
			
			CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, ref m_vecDest, (m_FrameRate * m_Speed), m_nTempAngle, false);
			
			m_nTempAngle ++;
			
			if(m_nTempAngle > 20)
			{
				m_nTempAngle = 20;
			}
			
			m_Transform.position = m_vecPos;

			float fDistance = CUtil.DistanceNoSqrt(m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y);
			
			if (fDistance < 0.1f)
			{
				m_bCheckTurn = false;
			}
		}
	}
	
	private void MoveToPositionAndTurn()
	{
		m_vecPos = m_Transform.position;
		
		if (!m_bTurn)
		{
			if(m_Speed > 1.0f ) 
			{
				m_Speed += m_SpeedVec;
			}
			else if(m_Speed > 0.7)
			{
				m_Speed += m_SpeedVec * 0.3f;
			}
			else
			{
				m_bTurn = true;
			}

			m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x , m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y , 0) ;
			m_Transform.position = m_vecPos;
		}
		else
		{
			if (!m_bCheckTurn)
			{
				// The return target is set once, 10 units above the dive target, while speed grows
				// by 0.07 per tick.
				m_vecDest.y += 10;
				m_bCheckTurn = true;
			}

			m_Speed += 0.07f;
			
			m_vecPos = m_Transform.position;
			
			CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, ref m_vecDest, (m_FrameRate * m_Speed), -5, m_bDirectMove);
			
			m_Transform.position = m_vecPos;

			float fDistance = CUtil.DistanceNoSqrt(m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y);
			if (fDistance < 0.5f)
			{
				// Once within 0.5 of the return target, m_bDirectMove is set, and nothing in this
				// class clears it.
				m_bDirectMove = true;
			}
		}
	}
	
	private void MoveToPositionAndPlayer()
	{
		m_vecPos = m_Transform.position;

		if (!m_bTurn)
		{
			if(m_Speed > 1.0f ) 
			{
				m_Speed += m_SpeedVec;
			}
			else if(m_Speed > 0.7)
			{
				m_Speed += m_SpeedVec * 0.3f;
			}
			else
			{
				m_bTurn = true;
			}

			m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x , m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y , 0) ;
			
			m_Transform.position = m_vecPos;
		}
		else
		{
			if (!m_bCheckTurn)
			{
				m_vecDest.y += 10;
				m_bCheckTurn = true;
			}

			m_Speed += 0.07f;
			
			MoveToPlayer();
		}
	}

	//! @brief before move
	protected override void BeforeMove()
	{
		base.BeforeMove();
		
		m_Levi.SetLeviPos(0);
	}

	//! @brief after move
	protected override void AfterMove()
	{
		base.AfterMove();
		
		m_Levi.SetLeviPos(1);
	}
	
	//! @brief impl
	protected override void Impl()
	{
		base.Impl();
		
		m_Levi.LeviImpl();
	}
	
	//! @brief destroy impl
	protected override void DestroyImpl()
	{
		base.DestroyImpl();
		
		m_Levi.DestroyLevi();
	}
	//! @brief move to player
	void MoveToPlayer()
	{
		m_vecPos = m_Transform.position;
		
		// Speed grows by m_fVelocity every tick, with no cap here.
		m_Speed += m_fVelocity;
		CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, m_Player.position, (m_FrameRate * m_Speed), m_Angle, m_bDirectMove);
		
		m_Transform.position = m_vecPos;

		float fDistance = CUtil.DistanceNoSqrt(m_Player.position.x, m_Player.position.y, m_vecPos.x, m_vecPos.y);
		
		// A stealthed fighter, or getting within 0.5 of the player, sets m_bDirectMove for good.
		if( !m_bDirectMove && CGameSystem.Instance.m_Fighter1P.IsStealth() )
		{
			m_bDirectMove = true;
		}
		
		if (fDistance < 0.5f)
		{
			m_bDirectMove = true;
		}
	}
	
	//! @brief set sprite
	void SetSprite()
	{
		float fAngle = CUtil.Angle(m_vecDir);
		// Example: 100 degrees gives 8.88, so direction 8; the clamp keeps an angle of 360 from
		// reaching index 32.
		int nSpriteDir = (int)((32.0f / 360.0f) * fAngle);
		nSpriteDir = Mathf.Clamp(nSpriteDir, 0, 31);
		m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + nSpriteDir * m_nMaxFramePerDir + (m_SpriteVec / 10));
		m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + nSpriteDir);
		// m_SpriteVec steps by 5 and wraps at 80, so the frame offset m_SpriteVec/10 advances
		// every second tick through 0 to 7; the second sprite shows only the direction.
		m_SpriteVec += 5;
		m_SpriteVec %= (m_nMaxFramePerDir * 10);
	}
}
