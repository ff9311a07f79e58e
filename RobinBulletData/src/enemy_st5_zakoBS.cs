/*
 * Flying enemy whose path depends on m_nType. Type 0 homes on the player. Type 1 slows along a
 * straight line, then homes on a point raised by 10. Type 2 slows, then wanders among random
 * points near where it stopped. Type 3 slows, then homes on the player. MoveTable runs the chosen
 * mover and then SetSprite each step, and does nothing for any other m_nType. A CLeviCtrl on the
 * enemy's own transform follows the same base hooks, and m_Human is re-aimed at the player every
 * 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class enemy_st5_zakoBS : CEnemyBase
{
	public tk2dSpriteAnimator m_Human;
	private static int g_Count;
	private Vector2 m_vecDir;
	private Vector3 m_vecPos;
	private Vector3 m_vecDest;
	public float m_Speed;
	public float m_fVelocity;
	public float m_Angle = 1f;
	public int m_nType;
	private bool m_bDirectMove;
	private Quaternion rotat = new Quaternion(0f, 0f, 0f, 0f);
	private CLeviCtrl m_Levi = new CLeviCtrl();
	private bool m_bTurn;
	private bool m_bCheckTurn;
	private Vector3 m_vecDefault;
	private float m_SpeedVec = -0.07f;
	private int m_nTempAngle = 1;
	/// <summary>
	/// Ping-pong frame offsets for part 1, advanced once per SetSprite call and wrapped at the
	/// array length of 6.
	/// </summary>
	private static int[] g_SpriteVec = new int[]{0,1,2,3,2,1};

	private void Start ()
	{
		m_nFlyLayerID = 3;
		// g_Count is read before the increment, so the first live instance passes 0. OnDestroy
		// decrements it.
		InitEnemy(10, g_Count);
		++g_Count;
		m_Transform.parent = null;
		if(m_nType == 0)
		{
			m_vecDest = m_Player.position;
		}
		else if(m_nType == 1)
		{
			m_bTurn = false;
			m_vecDest = m_Transform.position;
			m_vecDest.x = m_Player.position.x;
			m_vecDest.y = m_Transform.position.y - 5f;
		}
		else if(m_nType == 2)
		{
			m_bTurn = false;
			m_vecDest = m_Transform.position;
			m_vecDest.y = m_Transform.position.y - 5f;
		}
		// This heading is used unchanged during the slowing phase. The homing movers later rewrite
		// it through MoveHoming's ref argument.
		m_vecDir = (m_vecDest - m_Transform.position).normalized;
		m_Levi.InitLevi(this, 1, 3, m_nFlyLayerID, m_nMinZorder, 1f, 1f, 1f, 0.15f, 0.75f, m_Transform);
		StartCoroutine(HumanImpl());
	}
	
	private IEnumerator HumanImpl()
	{
		Vector3 vecFighterDir = new Vector3();
		while(true)
		{
			vecFighterDir = m_Player.position - m_Transform.position;
			float angle = CUtil.Angle(vecFighterDir);
			m_Human.SetFrame((int)(angle * 0.08888889f));
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private void OnDestroy()
	{
		g_Count--;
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
	
	/// <summary>
	/// Type 2 first slows along m_vecDir. It then repeatedly picks a random target within ±0.5 of a
	/// base point and homes on it until DistanceNoSqrt is below 0.1.
	/// </summary>
	private void MoveToPositionAndWait()
	{
		m_vecPos = m_Transform.position;
		if(!m_bTurn)
		{
			// Example starting at 1.5: speed drops by 0.07 per call, reaching 0.94 after eight
			// calls. It then drops by 0.021 per call, reaching 0.688 after twelve more. The next
			// call sets m_bTurn.
			if(m_Speed > 1f)
			{
				m_Speed += m_SpeedVec;
			}
			else if(m_Speed > 0.7)
			{
				m_Speed += m_SpeedVec * 0.3f;
			}
			else
			{
				// The stopping point becomes the wander base, and this call still moves once at
				// the final speed.
				m_vecDefault = m_Transform.position;
				m_bTurn = true;
			}
			m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x, m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y, 0);
			m_Transform.position = m_vecPos;
		}
		else
		{
			if(!m_bCheckTurn)
			{
				m_bCheckTurn = true;
				m_nTempAngle = 1;
				m_vecDest.Set(m_vecDefault.x + Random.Range(-0.5f, 0.5f), m_vecDefault.y + Random.Range(-0.5f, 0.5f), 0);
				// Each new target lowers the base by 0.5, so the wander drifts downward.
				m_vecDefault.y -= 0.5f;
			}
			// m_nTempAngle is MoveHoming's angle argument. It restarts at 1 for each target and
			// grows by one per call to a cap of 20, while speed stays at the value reached when
			// slowing ended.
			CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, ref m_vecDest, m_FrameRate * m_Speed, (float)m_nTempAngle, false);
			m_nTempAngle++;
			if(m_nTempAngle > 20)
				m_nTempAngle = 20;
			m_Transform.position = m_vecPos;
			float distance = CUtil.DistanceNoSqrt(m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y);
			if(distance < 0.1f)
			{
				// Clearing the flag makes the next call pick a new target.
				m_bCheckTurn = false;
			}
		}
	}
	
	/// <summary>
	/// Type 1: after slowing, the target is raised by 10 once. Speed then grows by 0.07 per call
	/// while homing with angle -5. Within 0.5, m_bDirectMove latches true for all later MoveHoming
	/// calls.
	/// </summary>
	private void MoveToPositionAndTurn()
	{
		m_vecPos = m_Transform.position;
		if(!m_bTurn)
		{
			if(m_Speed > 1f)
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
			m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x, m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y, 0);
			m_Transform.position = m_vecPos;
		}
		else
		{
			if(!m_bCheckTurn)
			{
				m_vecDest.y += 10f;
				m_bCheckTurn = true;
			}
			m_Speed += 0.07f;
			m_vecPos = m_Transform.position;
			CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, ref m_vecDest, m_FrameRate * m_Speed, -5f, m_bDirectMove);
			m_Transform.position = m_vecPos;
			float distance = CUtil.DistanceNoSqrt(m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y);
			if(distance < 0.5f)
			{
				m_bDirectMove = true;
			}
		}
	}
	
	/// <summary>
	/// Type 3: after slowing, speed grows by 0.07 per call on top of MoveToPlayer's own m_fVelocity
	/// increase.
	/// </summary>
	private void MoveToPositionAndPlayer()
	{
		m_vecPos = m_Transform.position;
		if(!m_bTurn)
		{
			if(m_Speed > 1f)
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
			m_vecPos.Set(m_vecPos.x + (m_vecDir * (m_FrameRate * m_Speed)).x, m_vecPos.y + (m_vecDir * (m_FrameRate * m_Speed)).y, 0);
			m_Transform.position = m_vecPos;
		}
		else
		{
			if(!m_bCheckTurn)
			{
				m_vecDest.y += 10f;
				m_bCheckTurn = true;
			}
			m_Speed += 0.07f;
			MoveToPlayer();
		}		
	}

	protected override void BeforeMove ()
	{
		base.BeforeMove ();
		m_Levi.SetLeviPos(0);
	}
	protected override void AfterMove ()
	{
		base.AfterMove ();
		m_Levi.SetLeviPos(1);
	}
	
	protected override void Impl ()
	{
		base.Impl ();
		m_Levi.LeviImpl();
	}
	
	protected override void DestroyImpl()
	{
		base.DestroyImpl();
		m_Levi.DestroyLevi();
	}
	
	/// <summary>
	/// Homes on the player's current position with speed rising by m_fVelocity per call.
	/// m_bDirectMove latches true, and is never cleared here, once the 1P fighter is stealthed or
	/// the distance falls below 0.5.
	/// </summary>
	private void MoveToPlayer()
	{
		m_vecPos = m_Transform.position;
		m_Speed += m_fVelocity;
		CUtil.MoveHoming(ref m_vecPos, ref m_vecDir, m_Player.position, m_FrameRate * m_Speed, m_Angle, m_bDirectMove);
		m_Transform.position = m_vecPos;
		float distance = CUtil.DistanceNoSqrt(m_Player.position.x, m_Player.position.y, m_vecPos.x, m_vecPos.y);
		if( !m_bDirectMove && CGameSystem.Instance.m_Fighter1P.IsStealth() )
		{
			m_bDirectMove = true;
		}
		if(distance < 0.5f)
		{
			m_bDirectMove = true;
		}
	}
	
	private void SetSprite()
	{
		float angle = CUtil.Angle(m_vecDir);
		// Frame index from the heading: 90 gives (int)8.496 = 8.
		int dnum = (int)(angle * 0.0944f);
		// Above 180, rotat.z is set to 180 for both parts. The index is also reduced by part 0's
		// sprite length, or by a quarter of part 1's before the ×4. Every index is clamped to
		// 0..m_SpriteLength.
		if(angle > 180)
		{
			rotat.z = 180;
			int spriteNo = Mathf.Clamp(dnum - m_EnemyInfoList[0].m_SpriteLength, 0, m_EnemyInfoList[0].m_SpriteLength);
			m_EnemyInfoList[0].m_Transform.rotation = rotat;
			m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + spriteNo);
			
			m_EnemyInfoList[1].m_Transform.rotation = rotat;
			spriteNo = Mathf.Clamp((dnum - m_EnemyInfoList[1].m_SpriteLength / 4) * 4 + g_SpriteVec[m_EnemyInfoList[1].m_SpriteVec], 0, m_EnemyInfoList[1].m_SpriteLength);
			m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + spriteNo);
		}
		else
		{
			rotat.z = 0;
			int spriteNo = Mathf.Clamp(dnum, 0, m_EnemyInfoList[0].m_SpriteLength);
			m_EnemyInfoList[0].m_Transform.rotation = rotat;
			m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + spriteNo);
			
			m_EnemyInfoList[1].m_Transform.rotation = rotat;
			// Part 1 has four frames per direction: dnum 8 with offset 2 gives 34, then it is
			// clamped.
			spriteNo = Mathf.Clamp(dnum * 4 + g_SpriteVec[m_EnemyInfoList[1].m_SpriteVec], 0, m_EnemyInfoList[1].m_SpriteLength);
			m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + spriteNo);
		}
		m_EnemyInfoList[1].m_SpriteVec++;
		m_EnemyInfoList[1].m_SpriteVec %= g_SpriteVec.Length;
	}
}
