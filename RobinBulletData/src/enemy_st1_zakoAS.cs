/*
 * Drives a detached enemy along one of three paths chosen by m_nType: homing on the live player,
 * braking toward a point beside the player and then homing past it, or braking downward and then
 * drifting around a sinking hover point. MoveTable runs the path and then SetSprite picks frames
 * from the new m_vecDir. The Before/After/Impl/Destroy overrides call the base first and then the
 * matching m_Levi step.
 */
using UnityEngine;

public class enemy_st1_zakoAS : CEnemyBase {

	/// <summary>
	/// Count of live instances, raised after InitEnemy in Start and lowered in OnDestroy, so each
	/// new instance hands InitEnemy the number counted before it.
	/// </summary>
	static int g_Count = 0;
	
	Vector2	m_vecDir;	// 方向

	Vector3	m_vecPos;

	Vector3	m_vecDest;
	// 速度
	public float	m_Speed;
	public float	m_fVelocity;
	// 角度
	public float	m_Angle = 1.0f;
	
	public int		m_nType;

	bool			m_bDirectMove;

	static int[] g_SpriteVec = new int[]{ 0,1,2,3,2,1 };

	bool			m_bTurn;
	
	bool			m_bCheckTurn;

	Vector3			m_vecDefault;

	void Start() {

		m_nFlyLayerID = 3;

		InitEnemy( 10, g_Count );
		
		g_Count++;
				
		m_Transform.parent = null;

		// Type 0 aims at where the player starts. Type 1 aims 5 units below its own start height
		// at the player's x. Type 2 aims straight down 5 units. Any other type leaves m_vecDest at
		// its zero default, so m_vecDir points toward the origin.
		if ( m_nType == 0 ) {
			m_vecDest = m_Player.position;
		} else if ( m_nType == 1 ) {
			m_bTurn   = false;
			m_vecDest = m_Transform.position;
			m_vecDest.x = m_Player.position.x;
			m_vecDest.y = m_Transform.position.y - 5;
		} else if ( m_nType == 2 ) {
			m_bTurn   = false;
			m_vecDest = m_Transform.position;
			m_vecDest.y = m_Transform.position.y - 5;
		}

		m_vecDir = ( m_vecDest - m_Transform.position ).normalized;
		
		m_Levi.InitLevi( this, 1, 3, m_nFlyLayerID, m_nMinZorder,
						 1.0f, 1.0f, 1.0f,
						 0.3f, 0.75f,
						 m_Transform);
	}
	
	void OnDestroy() {
		g_Count--;
	}
	
	protected override void MoveTable() {

		switch( m_nType ) {
		case 0:
			MoveToPlayer();
			SetSprite();
			break;
		case 1:
			// 位置まで移動して反転、プレイヤーの方向に移動
			MoveToPositionAndTurn();
			SetSprite();
			break;
		case 2:
			// 位置まで移動して待機
			MoveToPositionAndWait();
			SetSprite();
			break;
		case 3:
			break;
		default:
			break;
		}
	}

	// 位置まで移動して待機
	void MoveToPositionAndWait() {

		m_vecPos = m_Transform.position;

		if ( m_bTurn == false ) {

			// Braking takes 0.07 off per frame above 1.0 and 0.021 per frame down to 0.7, after
			// which the hover phase begins; e.g. 1.2 becomes 1.13, 1.06, 0.99, 0.969. The
			// switching frame still moves.
			if ( m_Speed > 1.0f ) {
				m_Speed += -0.07f;

			} else if ( m_Speed > 0.7 ) {
				m_Speed += -0.07f * 0.3f;

			} else {
				m_vecDefault  = m_Transform.position;
				m_bTurn = true;
			}

			m_vecPos.Set(  m_vecPos.x + ( m_vecDir * ( m_FrameRate * m_Speed ) ).x
						 , m_vecPos.y + ( m_vecDir * ( m_FrameRate * m_Speed ) ).y, 0.0f );
			
			m_Transform.position = m_vecPos;
			
		} else {
			
			// Each new target lies within ±0.5 of m_vecDefault, whose y then drops by 0.5, so
			// targets sink. m_nTempAngle restarts at 1 and grows by 1 per frame, capped at 20.
			if ( m_bCheckTurn == false ) {
				m_bCheckTurn = true;

				m_nTempAngle = 1;

				m_vecDest.Set(  m_vecDefault.x + Random.Range( -0.5f, 0.5f )
							  , m_vecDefault.y + Random.Range( -0.5f, 0.5f ), 0.0f );

				m_vecDefault.y -= 0.5f;
			}

			// 自然散開
			CUtil.MoveHoming( ref m_vecPos, ref m_vecDir
							, ref m_vecDest, ( m_FrameRate * m_Speed ), m_nTempAngle, false );

			m_nTempAngle++;

			if ( m_nTempAngle > 20 ) {
				m_nTempAngle = 20;
			}
			
			m_Transform.position = m_vecPos;
			
			float fDistance = CUtil.DistanceNoSqrt( m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y );
			
			// Below 0.1, m_bCheckTurn clears so the next frame draws a new target; speed keeps its
			// braked value.
			if ( fDistance < 0.1f ) {
				m_bCheckTurn = false;
			}
		}
	}

	void MoveToPositionAndTurn() {

		m_vecPos = m_Transform.position;
		
		if ( m_bTurn == false ) {

			if ( m_Speed > 1.0f ) {
				m_Speed += -0.07f;
				
			} else if ( m_Speed > 0.7 ) {
				m_Speed += -0.07f * 0.3f;

			} else {
				m_bTurn = true;
			}
			
			m_vecPos.Set(  m_vecPos.x + ( m_vecDir * ( m_FrameRate * m_Speed ) ).x
						 , m_vecPos.y + ( m_vecDir * ( m_FrameRate * m_Speed ) ).y, 0.0f );
			
			m_Transform.position = m_vecPos;
			
		} else {
			
			// まっすぐすすむ
			if ( m_bCheckTurn == false ) {
				m_vecDest.y += 10.0f;	// プレイヤーがすぐ真下を通った場合、回転が早くなりすぎる対応
				m_bCheckTurn = true;
			}
			
			// After m_vecDest is lifted once by 10 (start y − 5 becomes start y + 5), speed grows
			// by 0.07 every frame with no cap.
			m_Speed += 0.07f;
			
			m_vecPos = m_Transform.position;
			
			CUtil.MoveHoming( ref m_vecPos, ref m_vecDir
							, ref m_vecDest, ( m_FrameRate * m_Speed ), -5.0f, m_bDirectMove );
			
			m_Transform.position = m_vecPos;
			
			float fDistance = CUtil.DistanceNoSqrt( m_vecDest.x, m_vecDest.y, m_vecPos.x, m_vecPos.y );
			
			// Latches true and is never cleared in this class.
			if ( fDistance < 0.5f ) {
				m_bDirectMove = true;
			}
		}
	}

	protected override void BeforeMove(){
		base.BeforeMove();
		m_Levi.SetLeviPos(0);
	}
	protected override void AfterMove(){
		base.AfterMove();
		m_Levi.SetLeviPos(1);
	}
	protected override void Impl(){
		base.Impl();
		m_Levi.LeviImpl();
	}
	protected override void DestroyImpl(){
		base.DestroyImpl();
		m_Levi.DestroyLevi();
	}

	void MoveToPlayer() {
		m_vecPos = m_Transform.position;

		// Speed changes by m_fVelocity every frame. m_bDirectMove latches true once the 1P fighter
		// is in stealth or the distance value falls below 0.5.
		m_Speed += m_fVelocity;
		
		CUtil.MoveHoming( ref m_vecPos, ref m_vecDir
						, m_Player.position, ( m_FrameRate * m_Speed ), m_Angle, m_bDirectMove );
		
		m_Transform.position = m_vecPos;

		// 直進フラグ
		float fDistance = CUtil.DistanceNoSqrt( m_Player.position.x, m_Player.position.y, m_vecPos.x, m_vecPos.y );

		if ( m_bDirectMove == false
			 && CGameSystem.Instance.m_Fighter1P.IsStealth() == true ) {
			m_bDirectMove = true;
		}

		if ( fDistance < 0.5f ) {
			m_bDirectMove = true;
		}
	}
	
	Quaternion	rotat = new Quaternion(0, 0, 0, 0);
	CLeviCtrl	m_Levi = new CLeviCtrl();
	float		m_SpeedVec = -0.07f;
	int			m_nTempAngle = 1;
	
	void SetSprite() {
		float fAngle = CUtil.Angle( m_vecDir );
		
		// The 0.0944 factor turns the angle into a frame step, e.g. 90 gives 8 and 180 gives 16.
		// Above 180 the step is re-based. The second part uses blocks of four frames, offset by
		// g_SpriteVec's 0,1,2,3,2,1 cycle, which advances on every call.
		int nAngle = (int)( fAngle * 0.0944f );

		if ( fAngle > 180 ) {
			rotat.z = 180;
			
			int nSpriteVec = Mathf.Clamp( nAngle - m_EnemyInfoList[0].m_SpriteLength, 0, m_EnemyInfoList[0].m_SpriteLength );
			
			m_EnemyInfoList[0].m_Transform.rotation = rotat;
			m_EnemyInfoList[0].m_Sprite.SetSprite( m_EnemyInfoList[0].m_SpriteID + nSpriteVec );
			
			m_EnemyInfoList[1].m_Transform.rotation = rotat;
			
			nSpriteVec = Mathf.Clamp( ( nAngle - m_EnemyInfoList[1].m_SpriteLength / 4 ) * 4 + g_SpriteVec[m_EnemyInfoList[1].m_SpriteVec], 0, m_EnemyInfoList[1].m_SpriteLength );
			
			m_EnemyInfoList[1].m_Sprite.SetSprite( m_EnemyInfoList[1].m_SpriteID + nSpriteVec );
			
		} else {
			rotat.z = 0;
			
			int nSpriteVec = Mathf.Clamp( nAngle, 0, m_EnemyInfoList[0].m_SpriteLength );
			
			m_EnemyInfoList[0].m_Transform.rotation = rotat;
			m_EnemyInfoList[0].m_Sprite.SetSprite( m_EnemyInfoList[0].m_SpriteID + nSpriteVec );
			
			m_EnemyInfoList[1].m_Transform.rotation = rotat;
			
			// 下
			nSpriteVec = Mathf.Clamp( nAngle * 4 + g_SpriteVec[m_EnemyInfoList[1].m_SpriteVec], 0, m_EnemyInfoList[1].m_SpriteLength );
			
			m_EnemyInfoList[1].m_Sprite.SetSprite( m_EnemyInfoList[1].m_SpriteID + nSpriteVec );
		}
		
		m_EnemyInfoList[1].m_SpriteVec++;
		m_EnemyInfoList[1].m_SpriteVec %= g_SpriteVec.Length;
	}
}
