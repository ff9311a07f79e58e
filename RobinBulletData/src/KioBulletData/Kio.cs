/*
 * Builds and drives a homing laser made of a chain of block objects. CKioLaser creates a control
 * object, fire and collision effects, and one block per chain slot, looking up prefabs and sprite
 * data by type in the CBulletPrefabsPath tables. It then leaves the whole laser inactive. Once
 * activated, CKioLaserControlObject runs each frame. It picks a target from CEnemyBase.enemyList
 * and moves the tip block toward it. It smooths the inner blocks between base and tip, reveals one
 * more block per frame, and cuts the beam at any block that reports an enemy hit. Last, it places
 * the collision effect on the furthest visible block and rotates the blocks along the chain.
 */
using UnityEngine;

namespace KioBulletData
{
	/// <summary>
	/// Holds one laser's settings and builds its scene objects: a control object, the two effects
	/// parented to it, and the chain of blocks.
	/// </summary>
	public class CKioLaser
	{
		/// <summary>
		/// Number of blocks in the chain, and so the length of m_LaserBlock.
		/// </summary>
		public int m_nLaserBlockSize = 0;
		public float m_fPositionX = 0.0f;
		public float m_fPositionY = 0.0f;
		/// <summary>
		/// Stored as an int so it can index the CBulletPrefabsPath tables directly.
		/// </summary>
		public int m_LaserType = 0;
		public CKioLaserFireEffectData m_FireEffectData = null;
		public CKioLaserCollisionEffectData m_CollisionEffectData = null;
		public CKioLaserObject[] m_LaserBlock = null;
		public CKioLaserControlObject m_LaserControlObject = null;
		
		/// <summary>
		/// Every block receives the same nDamage. Both effect data objects must already hold their
		/// instantiated GameObjects, because this constructor reparents them.
		/// </summary>
		public CKioLaser(
				int nDamage,
				float fPositionX,
				float fPositionY,
				int nLaserBlockSize,
				KIO_LASER laserType,
				CKioLaserFireEffectData fireEffectData,
				CKioLaserCollisionEffectData collisionEffectData)
		{
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_nLaserBlockSize = nLaserBlockSize;
			m_LaserType = (int)laserType;

			m_FireEffectData = fireEffectData;
			m_CollisionEffectData = collisionEffectData;

			// Init fills m_This and m_Transform, so it has to run before m_Transform is used
			// below.
			GameObject tempObject = new GameObject( "_KioLaserControlObject" );
			// AddComponent on an active object calls OnEnable at once, while m_LaserData is still
			// null. OnEnable's null check covers that first call.
			m_LaserControlObject = tempObject.AddComponent<CKioLaserControlObject>();
			m_LaserControlObject.Init();
			m_LaserControlObject.m_Transform.position = new Vector3( m_fPositionX, m_fPositionY, 0.0f );



			// Both effects become children of the control object, so they move and deactivate with
			// it.
			m_FireEffectData.m_FireEffect.transform.parent = m_LaserControlObject.transform;
			m_FireEffectData.m_FireEffect.transform.position = m_LaserControlObject.m_Transform.position;


			m_CollisionEffectData.m_CollisionEffect.transform.parent = m_LaserControlObject.transform;
			m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserControlObject.m_Transform.position;
			m_LaserControlObject.m_LaserData = this;
			m_LaserBlock = new CKioLaserObject[m_nLaserBlockSize];

			for( int i = 0; i < m_LaserBlock.Length; ++i )
			{
				// Each block is a new instance of the prefab for this laser type. The same type
				// index also picks its sprite tag and sprite length.
				m_LaserBlock[i] = (GameObject.Instantiate(
						UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_kio_laser[m_LaserType])
						) as GameObject).GetComponent<CKioLaserObject>();

				m_LaserBlock[i].m_spriteTag = CBulletPrefabsPath.g_kio_laser_tag[m_LaserType];
				m_LaserBlock[i].m_nSpriteLength = CBulletPrefabsPath.g_kio_laser_sprite_length[m_LaserType];
				m_LaserBlock[i].Init( i, m_fPositionX, m_fPositionY );
				m_LaserBlock[i].m_nDamage = nDamage;
				// Parenting every block under the control object lets one SetActive on m_This show
				// or hide the whole laser.
				m_LaserBlock[i].m_Transform.parent = m_LaserControlObject.m_Transform;
				m_LaserBlock[i].m_LaserCtrl = m_LaserControlObject;
			}

			// The laser starts hidden. Activating it later runs OnEnable, which resets collision
			// state and hides every block so the beam regrows from index 0.
			m_LaserControlObject.m_This.SetActive( false );
		}
	}

	/// <summary>
	/// Instantiates the fire effect prefab chosen by the enum's integer value as soon as the object
	/// is constructed.
	/// </summary>
	public class CKioLaserFireEffectData
	{
		public int m_FireEffectType = 0;
		public GameObject m_FireEffect = null;
		
		public CKioLaserFireEffectData( KIO_LASER_FIRE_EFFECT fireEffectType )
		{
			m_FireEffectType = (int)fireEffectType;
			m_FireEffect = GameObject.Instantiate(
			UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(
					CBulletPrefabsPath.g_kio_laser_fire_effect[m_FireEffectType])) as GameObject;
		}
	}

	/// <summary>
	/// Same pattern as the fire effect data, using the collision effect table.
	/// </summary>
	public class CKioLaserCollisionEffectData
	{
		public int m_CollisionEffectType = 0;
		public GameObject m_CollisionEffect = null;
		
		public CKioLaserCollisionEffectData( KIO_LASER_COLLISION_EFFECT collisionEffectType )
		{
			m_CollisionEffectType = (int)collisionEffectType;
			m_CollisionEffect = GameObject.Instantiate(
					UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(
							CBulletPrefabsPath.g_kio_laser_collision_effect[m_CollisionEffectType])) as GameObject;
		}
	}

	/// <summary>
	/// Parallel lookup tables indexed by laser or effect type. Each table needs an entry for every
	/// type value used, here ten, and a given index refers to the same type in every table.
	/// </summary>
	public class CBulletPrefabsPath
	{
		/// <summary>
		/// Every laser type uses a sprite length of 4.
		/// </summary>
		public static int[] g_kio_laser_sprite_length =
		{
			4,//"kio_laser_01"
			4,//"kio_laser_02"
			4,//"kio_laser_03"
			4,//"kio_laser_04"
			4,//"kio_laser_05"
			4,//"kio_laser_06"
			4,//"kio_laser_07"
			4,//"kio_laser_08"
			4,//"kio_laser_09"
			4,//"kio_laser_10"
		};

		/// <summary>
		/// All ten types share the same sprite tag.
		/// </summary>
		public static string[] g_kio_laser_tag =
		{
			"Cc_sshot_Mb_g/", //"kio_laser_01"
			"Cc_sshot_Mb_g/", //"kio_laser_02"
			"Cc_sshot_Mb_g/", //"kio_laser_03"
			"Cc_sshot_Mb_g/", //"kio_laser_04"
			"Cc_sshot_Mb_g/", //"kio_laser_05"
			"Cc_sshot_Mb_g/", //"kio_laser_06"
			"Cc_sshot_Mb_g/", //"kio_laser_07"
			"Cc_sshot_Mb_g/", //"kio_laser_08"
			"Cc_sshot_Mb_g/", //"kio_laser_09"
			"Cc_sshot_Mb_g/", //"kio_laser_10"
		};

		public static string[] g_kio_laser_fire_effect =
		{
			"MiniPetAttack:kio_laser_fire_effect_01",
			"MiniPetAttack:kio_laser_fire_effect_02",
			"MiniPetAttack:kio_laser_fire_effect_03",
			"MiniPetAttack:kio_laser_fire_effect_04",
			"MiniPetAttack:kio_laser_fire_effect_05",
			"MiniPetAttack:kio_laser_fire_effect_06",
			"MiniPetAttack:kio_laser_fire_effect_07",
			"MiniPetAttack:kio_laser_fire_effect_08",
			"MiniPetAttack:kio_laser_fire_effect_09",
			"MiniPetAttack:kio_laser_fire_effect_10",
		};

		public static string[] g_kio_laser = {
			"MiniPetAttack:kio_laser_01",
			"MiniPetAttack:kio_laser_02",
			"MiniPetAttack:kio_laser_03",
			"MiniPetAttack:kio_laser_04",
			"MiniPetAttack:kio_laser_05",
			"MiniPetAttack:kio_laser_06",
			"MiniPetAttack:kio_laser_07",
			"MiniPetAttack:kio_laser_08",
			"MiniPetAttack:kio_laser_09",
			"MiniPetAttack:kio_laser_10",
		};

		public static string[] g_kio_laser_collision_effect =
		{
			"MiniPetAttack:kio_laser_collision_effect_01",
			"MiniPetAttack:kio_laser_collision_effect_02",
			"MiniPetAttack:kio_laser_collision_effect_03",
			"MiniPetAttack:kio_laser_collision_effect_04",
			"MiniPetAttack:kio_laser_collision_effect_05",
			"MiniPetAttack:kio_laser_collision_effect_06",
			"MiniPetAttack:kio_laser_collision_effect_07",
			"MiniPetAttack:kio_laser_collision_effect_08",
			"MiniPetAttack:kio_laser_collision_effect_09",
			"MiniPetAttack:kio_laser_collision_effect_10",
		};
	}
}

/// <summary>
/// Per-frame controller for one CKioLaser. It steers the tip, smooths the chain, grows or cuts the
/// visible blocks, and keeps the collision effect on the beam's head.
/// </summary>
public class CKioLaserControlObject
	: MonoBehaviour
{
	public CFighter m_Fighter = null;
	public Transform m_Transform = null;
	public GameObject m_This = null;
	public KioBulletData.CKioLaser m_LaserData = null;

	/// <summary>
	/// True while a block is touching an enemy. While it is true, CheckCollision stops growing the
	/// beam.
	/// </summary>
	public bool m_bCollision = false;
	/// <summary>
	/// Index of the next block to reveal while growing, or of the block last reported as hit.
	/// </summary>
	public int m_nCollisionLaserID = 0;
	/// <summary>
	/// Collider from the latest hit, cleared in CheckCollision once it is gone, disabled or
	/// inactive.
	/// </summary>
	public Collider2D m_CollisionOther = null;
	/// <summary>
	/// Scratch vectors reused by Move and SetRotation.
	/// </summary>
	private Vector2 m_vecTemp = new Vector2(0.0f, 0.0f);
	private Vector2 m_vecTemp2 = new Vector2(0.0f, 0.0f);

	/// <summary>
	/// Counter cycling through 0, 1 and 2 in CheckCollision.
	/// </summary>
	private int m_nSpriteCheck = 0;
	
	/// <summary>
	/// Current homing target. While it is null, the tip steers straight up.
	/// </summary>
	private Transform m_Target = null;

	/// <summary>
	/// Seconds since the target was last checked, used to limit retargeting to about once per
	/// second.
	/// </summary>
	private float m_fCheckEnemyTime = 0.0f;

	public void Init()
	{
		m_This = this.gameObject;
		m_Transform = this.transform;
	}

	/// <summary>
	/// Runs on every activation. It clears any hit and hides all blocks, so CheckCollision regrows
	/// the beam from block 0.
	/// </summary>
	private void OnEnable()
	{
		m_bCollision = false;
		m_nCollisionLaserID = 0;
		if( m_LaserData != null )
		{
			for( int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i )
			{
				m_LaserData.m_LaserBlock[i].m_This.SetActive( false );
			}
		}
	}

	/// <summary>
	/// The order matters. Move places the blocks, CheckCollision reveals one more, and SetHeadPos
	/// puts the effect on the furthest visible block. SetHeadPos runs before SetRotation, so the
	/// effect copies the block rotation from the previous frame.
	/// </summary>
	private void Update()
	{
		if( Time.deltaTime == 0.0f )
		{
			return;
		}
		
		Move();
		CheckCollision();
		SetHeadPos();
		SetRotation();
		SetSprite();
	}

	/// <summary>
	/// Returns the nearest enemy above pos whose collider is enabled and whose x is strictly
	/// between -4 and 4, or null if none qualifies.
	/// </summary>
	private Transform FindEnemy( Vector3 pos )
	{
		Transform closeEnemy = null;
		
		if( CEnemyBase.enemyList.Count > 0 )
		{
			// First pass: take the first qualifying enemy and remember its index, so the second
			// pass can skip the entries before it.
			int id = 0;
			for( int i = 0; i < CEnemyBase.enemyList.Count; ++i )
			{
				if( CEnemyBase.enemyList[i].m_Collider != null )
				{
					if( CEnemyBase.enemyList[i].m_Collider.enabled )
					{
						if( CEnemyBase.enemyList[i].m_Transform.position.y > pos.y )
						{
							if( CEnemyBase.enemyList[i].m_Transform.position.x > -4.0f )
							{
								if( CEnemyBase.enemyList[i].m_Transform.position.x < 4.0f )
								{
									closeEnemy = CEnemyBase.enemyList[i].m_Collider.transform;
									id = i;
									break;
								}
							}
						}
					}
				}
			}

			if( closeEnemy == null )
			{
				return closeEnemy;
			}

			// Second pass keeps whichever qualifying enemy has the smallest CUtil.DistanceNoSqrt
			// value. Strict less-than keeps the earlier enemy on ties.
			float fTemp = CUtil.DistanceNoSqrt( pos.x, pos.y, closeEnemy.position.x, closeEnemy.position.y );
			float fTemp2 = 0.0f;
			for( int i = id; i < CEnemyBase.enemyList.Count; ++i )
			{
				if( CEnemyBase.enemyList[i].m_Collider != null )
				{
					if( CEnemyBase.enemyList[i].m_Collider.enabled )
					{
						if( CEnemyBase.enemyList[i].m_Transform.position.y > pos.y )
						{
							if( CEnemyBase.enemyList[i].m_Transform.position.x > -4.0f )
							{
								if( CEnemyBase.enemyList[i].m_Transform.position.x < 4.0f )
								{
									fTemp2 = CUtil.DistanceNoSqrt(
											pos.x, pos.y, CEnemyBase.enemyList[i].m_Transform.position.x, CEnemyBase.enemyList[i].m_Transform.position.y );
									if( fTemp2 < fTemp )
									{
										fTemp = fTemp2;
										closeEnemy = CEnemyBase.enemyList[i].m_Collider.transform;
									}
								}
							}
						}
					}
				}
			}
		}

		// If the chosen enemy has a CGameObjectCenter in its children, the laser aims at that
		// transform instead of the collider's.
		if( closeEnemy != null )
		{
			CGameObjectCenter boss = closeEnemy.GetComponentInChildren<CGameObjectCenter>();
			if( boss != null )
			{
				return boss.transform;
			}
			return closeEnemy;
		}
		return closeEnemy;
	}

	/// <summary>
	/// With no target this returns true every frame. Otherwise it revalidates once at least a
	/// second has built up. It asks for a new target if block 0 is above the target, or block 0 is
	/// outside x -2.5 to 2.5. It also does so if the target has no CEnemyBase or its collider is
	/// missing or disabled. The timer resets only on that path, so after 1.5 s without a target,
	/// the first check on a new target runs at once.
	/// </summary>
	private bool IsCheckEnemy()
	{
		m_fCheckEnemyTime += Time.deltaTime;
		if( m_Target == null )
		{
			return true;
		}
		if( m_fCheckEnemyTime < 1.0f )
		{
			return false;
		}
		m_fCheckEnemyTime = 0.0f;
		if( m_LaserData.m_LaserBlock[0].m_Transform.position.y > m_Target.position.y )
		{
			return true;
		}
		if( m_LaserData.m_LaserBlock[0].m_Transform.position.x < -2.5f ||
				m_LaserData.m_LaserBlock[0].m_Transform.position.x > 2.5f )
		{
			return true;
		}
		CEnemyBase enemy = m_Target.GetComponent<CEnemyBase>();
		if( enemy == null )
		{
			return true;
		}
		if( enemy.m_Collider == null )
		{
			return true;
		}
		if( enemy.m_Collider.enabled == false )
		{
			return true;
		}
		return false;
	}

	private void Move()
	{
		if( IsCheckEnemy() )
		{
			m_Target = FindEnemy( m_LaserData.m_LaserBlock[0].m_Transform.position );
		}
		// The last block is the tip, and it moves toward the target at 10 units per second.
		m_vecTemp = m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.position;
		if( m_Target != null )
		{
			m_vecTemp2 = m_Target.position;
		}
		else
		{
			// Without a target, the tip heads to a point straight above block 0, 0.36 units per
			// gap between blocks. With 10 blocks that point is 3.24 units up.
			m_vecTemp2.Set( m_LaserData.m_LaserBlock[0].m_Transform.position.x,
					m_LaserData.m_LaserBlock[0].m_Transform.position.y +
					0.36f * ( m_LaserData.m_LaserBlock.Length - 1 ) );
		}
		m_vecTemp = Vector2.MoveTowards( m_vecTemp, m_vecTemp2, Time.deltaTime * 10.0f );
		m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.position = m_vecTemp;

		// Three passes set each inner block to the midpoint of its neighbours, walking from the
		// tip toward the base so each step uses the neighbour just moved. Block 0 and the tip stay
		// fixed, so the chain relaxes toward a straight line between them.
		for( int j = 0; j < 3; ++j )
		{
			for( int i = m_LaserData.m_LaserBlock.Length - 2; i > 0 ; --i )
			{
				m_vecTemp.Set(( m_LaserData.m_LaserBlock[i-1].m_Transform.position.x +
						m_LaserData.m_LaserBlock[i+1].m_Transform.position.x ) / 2.0f,
						( m_LaserData.m_LaserBlock[i-1].m_Transform.position.y +
						m_LaserData.m_LaserBlock[i+1].m_Transform.position.y ) / 2.0f );
				m_LaserData.m_LaserBlock[i].m_Transform.position = m_vecTemp;
			}
		}
	}

	private void SetRotation()
	{
		float angle = 0.0f;
		
		for( int i = 0; i < m_LaserData.m_LaserBlock.Length - 1; ++i ) 
		{
			m_vecTemp = ( m_LaserData.m_LaserBlock[i+1].m_Transform.position - m_LaserData.m_LaserBlock[i].m_Transform.position );
			// The argument order makes straight up 0 degrees and measures counterclockwise. For
			// example, pointing right gives -90.
			angle = Mathf.Atan2( -m_vecTemp.x, m_vecTemp.y ) * Mathf.Rad2Deg;
			
			// Subtracting from 360 turns the angle clockwise and keeps it positive before the
			// modulo, so -90 becomes 450 and then 90. The second modulo keeps the index inside
			// m_EulerTable. The last block is not rotated here.
			m_LaserData.m_LaserBlock[i].m_Transform.rotation = CUtil.m_EulerTable[(int)( 360.0f - angle ) % 360 % CUtil.m_EulerTable.Length];
		}
	}

	/// <summary>
	/// Returns the clockwise angle in degrees from +y: (1,1) gives 45, (1,0) gives 90, (0,-1) gives
	/// 180 and (-1,1) gives 315. A zero vector gives NaN from 0/0.
	/// </summary>
	public static float Angle( Vector3 direction )
	{
		float retAngle = Mathf.Atan( direction.y / direction.x ) * Mathf.Rad2Deg;

		float absAngle = Mathf.Abs( retAngle );
		
		if( direction.x > 0.0f )
		{
			if( direction.y > 0.0f )
			{
				retAngle = 90.0f - retAngle;
			}
			else
			{
				retAngle = 90.0f + absAngle;
			}
		}
		else
		{
			if( direction.y > 0.0f )
			{
				retAngle = 270.0f + absAngle;
			}
			else
			{
				retAngle = 180.0f + ( 90.0f - absAngle );
			}
		}
		
		return retAngle;
	}

	private void CheckCollision()
	{
		// Pre-increment then modulo, so the value cycles 1, 2, 0.
		m_nSpriteCheck = ++m_nSpriteCheck % 3;

		// In UI mode the beam grows to at most 4 blocks, indices 0 to 3. Otherwise it grows to all
		// but the last block, one block per frame. With 10 blocks and no hit, blocks 0 to 8 are
		// visible after 9 frames.
		if( CGameSystem.Instance.IsUI )
		{
			if( m_bCollision == false && m_nCollisionLaserID < 4 )
			{
				if( m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf == false )
				{
					m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive( true );
				}
				++m_nCollisionLaserID;
			}
		}
		else
		{
			if( m_bCollision == false && m_nCollisionLaserID < m_LaserData.m_LaserBlock.Length - 1 )
			{
				if( m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf == false )
				{
					m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive( true );
				}
				++m_nCollisionLaserID;
			}
		}

		// Once the stored collider is missing, disabled or inactive, the hit is cleared so growth
		// resumes next frame from m_nCollisionLaserID.
		if( m_CollisionOther == null || m_CollisionOther.collider2D.enabled == false ||
				m_CollisionOther.gameObject.activeSelf == false || m_CollisionOther.collider2D == null ||
				m_CollisionOther.collider2D == false )
		{
			m_bCollision = false;
			m_CollisionOther = null;
		}
	}

	/// <summary>
	/// The furthest active block is the highest-index one found. If no block is active, the effect
	/// sits on the tip block instead.
	/// </summary>
	private void SetHeadPos()
	{
		Transform headObjTransform = null;
		for( int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i )
		{
			if( m_LaserData.m_LaserBlock[i].m_This.activeSelf )
			{
				headObjTransform = m_LaserData.m_LaserBlock[i].m_Transform;
			}
		}

		if( headObjTransform != null )
		{
			m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position = headObjTransform.position;
			m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.rotation = headObjTransform.rotation;
		}
		else
		{
			m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position =
					m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.position;
			m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.rotation =
					m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.rotation;
		}
	}

	private void SetSprite()
	{
	}
	
	/// <summary>
	/// Cuts the beam at block id: blocks 0 through id are shown and all later ones hidden. It then
	/// moves the effect right away rather than waiting for Update.
	/// </summary>
	public void OnCollisionEnemyEnter( int id, Collider2D other )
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
	/// Same handling as OnCollisionEnemyEnter, so each call moves the cut point to the given block.
	/// </summary>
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
	/// Clears only the flag and the collider. m_nCollisionLaserID keeps the hit index, so
	/// CheckCollision regrows the beam from that block onward.
	/// </summary>
	public void OnCollisionEnemyExit( int id )
	{
		m_bCollision = false;
		m_CollisionOther = null;
	}
}
