/*
 * Builds the projectile and laser resources for the burusi attacks from asset-bundle prefabs whose
 * paths come from tables indexed by attack type. CBurusiBulletData loads one bullet prefab and one
 * collision-effect prefab into two object pools, and the constructor overload that ran decides
 * which tables are read. CBurusiBullet groups such data with fire effects that are created
 * inactive, and releases all of them together. CBurusiLaser creates a control GameObject, parents
 * its fire and collision effects under it, and fills its block array one slot at a time through
 * CreateBlock. Every enum passed in is cast to int and used directly as an array index into these
 * path tables.
 */
using UniPlug;
using UnityEngine;

namespace BurusiBulletData
{
	/// <summary>
	/// 부루시 관련 프리팹 경로에 대한 정보를 구조체로 한 클래스
	/// </summary>
	public class CBulletPrefabsPath
	{
		/// <summary>
		/// Each table is indexed by the integer value of a type enum. Shot tables hold two entries
		/// and laser tables three, so a value past the end throws IndexOutOfRangeException when the
		/// prefab is loaded.
		/// </summary>
		public static string[] g_burusi_shot_fire_effect =
		{
			@"PetAttack:burusi_shot_fire_effect_s", @"PetAttack:burusi_shot_fire_effect_m"
		};
		public static string[] g_burusi_shot_collision_effect =
		{
			@"PetAttack:burusi_shot_collision_effect_s", @"PetAttack:burusi_shot_collision_effect_m"
		};
		public static string[] g_burusi_shot_a =
		{
			@"PetAttack:burusi_shot_a_s", @"PetAttack:burusi_shot_a_m"
		};
		public static string[] g_burusi_shot_b =
		{
			@"PetAttack:burusi_shot_b_s", @"PetAttack:burusi_shot_b_m"
		};

		public static string[] g_burusi_laser_fire_effect =
		{
			@"PetAttack:burusi_laser_fire_effect_s", @"PetAttack:burusi_laser_fire_effect_m", @"PetAttack:burusi_laser_fire_effect_l"
		};
		public static string[] g_burusi_laser =
		{
			@"PetAttack:burusi_laser_s", @"PetAttack:burusi_laser_m", @"PetAttack:burusi_laser_l"
		};
		public static string[] g_burusi_laser_collision_effect=
		{
			@"PetAttack:burusi_laser_collision_effect_s", @"PetAttack:burusi_laser_collision_effect_m", @"PetAttack:burusi_laser_collision_effect_l"
		};
	}


	public class CBurusiLaser
	{
		public int m_nLaserBlockSize;
		public float m_fPositionX, m_fPositionY;

		public int m_LaserType;
		public CBurusiLaserFireEffectData m_FireEffectData;
		public CBurusiLaserCollisionEffectData m_CollisionEffectData;

		public CBurusiLaserObject[] m_LaserBlock;
		public CBurusiLaserControlObject m_LaserControlObject;

		public int m_nDamage;
		/// <summary>
		/// Builds the control object and takes the two effect objects by reparenting them under it,
		/// so the effect data must already hold instantiated GameObjects. m_nLaserBlockSize is set
		/// to 27 whatever nLaserBlockSize is passed, so m_LaserBlock always has 27 slots, indices 0
		/// to 26.
		/// </summary>
		public CBurusiLaser(int nDamage, float fPositionX, float fPositionY, int nLaserBlockSize, BURUSI_LASER laserType, CBurusiLaserFireEffectData fireEffectData, CBurusiLaserCollisionEffectData collisionEffectData)
		{
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_nDamage = nDamage;
			m_nLaserBlockSize = 27;

			m_LaserType = (int)laserType;
			m_FireEffectData = fireEffectData;
			m_CollisionEffectData = collisionEffectData;

			var generateLaser = new GameObject("_BurusiLaserControlObject");
			m_LaserControlObject = generateLaser.AddComponent<CBurusiLaserControlObject> ();
			// Init is called before m_Transform and m_This are used below.
			m_LaserControlObject.Init ();
			m_LaserControlObject.m_Transform.position = new Vector3 (m_fPositionX, m_fPositionY, 0);

			m_FireEffectData.m_FireEffect.transform.parent = m_LaserControlObject.transform;
			m_FireEffectData.m_FireEffect.transform.position = m_LaserControlObject.m_Transform.position;

			m_CollisionEffectData.m_CollisionEffect.transform.parent = m_LaserControlObject.transform;
			m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserControlObject.m_Transform.position;

			m_LaserControlObject.m_LaserData = this;

			// The slots start null until CreateBlock fills them, and the control object starts
			// inactive.
			m_LaserBlock = new CBurusiLaserObject[m_nLaserBlockSize];
			m_LaserControlObject.m_This.SetActive(false);
		}

		/// <summary>
		/// Instantiates one block from the laser prefab chosen by m_LaserType and stores it at
		/// nIndex, which must be below 27. m_LaserCtrl is set before Init, so the block already has
		/// its controller while it initialises. The block is then parented under the control
		/// transform, given this laser's damage and left inactive. Calling this twice for one index
		/// replaces the reference and leaves the earlier instance in the scene.
		/// </summary>
		public void CreateBlock(int nIndex)
		{
			m_LaserBlock[nIndex] = (Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_burusi_laser[m_LaserType])) as GameObject).GetComponent<CBurusiLaserObject>();
			m_LaserBlock[nIndex].m_LaserCtrl = m_LaserControlObject;
			m_LaserBlock[nIndex].Init(nIndex, m_fPositionX, m_fPositionY);
			m_LaserBlock[nIndex].m_Transform.parent = m_LaserControlObject.m_Transform;
			m_LaserBlock[nIndex].m_nDamage = m_nDamage;
			m_LaserBlock[nIndex].m_This.SetActive(false);
		}
	}

	public class CBurusiLaserFireEffectData
	{
		public int m_FireEffectType;
		public GameObject m_FireEffect;
		/// <summary>
		/// The effect is instantiated at construction and, unlike CBurusiFireEffectData, is not
		/// deactivated here.
		/// </summary>
		public CBurusiLaserFireEffectData(BURUSI_LASER_FIRE_EFFECT fireEffectType)
		{
			m_FireEffectType = (int)fireEffectType;
			m_FireEffect = Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_burusi_laser_fire_effect[m_FireEffectType])) as GameObject;
		}
	}


	public class CBurusiLaserCollisionEffectData
	{
		public int m_CollisionEffectType;		// 폭발 효과 종류
		public GameObject m_CollisionEffect;
		/// <summary>
		/// The collision prefab is instantiated at once from the laser collision table, indexed by
		/// the enum value.
		/// </summary>
		public CBurusiLaserCollisionEffectData(BURUSI_LASER_COLLISION_EFFECT collisionEffectType)
		{
			m_CollisionEffectType = (int)collisionEffectType;
			m_CollisionEffect = Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_burusi_laser_collision_effect[m_CollisionEffectType])) as GameObject;
		}
	}

	/// <summary>
	/// Groups the fire effects and bullet data of one shot with a delay value. The arrays are kept
	/// by reference, not copied.
	/// </summary>
	public class CBurusiBullet
	{

		public float m_fDelay;
		public CBurusiFireEffectData[] m_FireEffectData;
		public CBurusiBulletData[] m_BulletData;

		public CBurusiBullet(float fDelay, CBurusiFireEffectData[] fireEffectData, CBurusiBulletData[] bulletData)
		{
			m_fDelay = fDelay;

			m_FireEffectData = fireEffectData;
			m_BulletData = bulletData;
		}

		/// <summary>
		/// Destroys every fire-effect GameObject, then releases both pools of each bullet data
		/// entry. A null array or entry throws NullReferenceException.
		/// </summary>
		public void Release()
		{
			for (int nIndex = 0; nIndex < m_FireEffectData.Length; ++nIndex)
			{
				Object.Destroy(m_FireEffectData[nIndex].m_FireEffect);
			}

			for (int nIndex = 0; nIndex < m_BulletData.Length; ++nIndex)
			{
				m_BulletData[nIndex].m_CollisionPool.Release();
				m_BulletData[nIndex].m_BulletPool.Release();
			}
		}
	}

	/// <summary>
	/// 발사 효과 관련
	/// </summary>
	public class CBurusiFireEffectData
	{
		public int m_FireEffectType;
		public float m_fPositionX, m_fPositionY;
		public float m_fAngle;

		public GameObject m_FireEffect;

		/// <summary>
		/// The two overloads differ only in the enum type, which picks the laser or the shot
		/// fire-effect table. Either way the instance starts inactive.
		/// </summary>
		public CBurusiFireEffectData(BURUSI_LASER_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
		{
			m_FireEffectType = (int)fireEffectType;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;

			m_FireEffect = Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_burusi_laser_fire_effect[m_FireEffectType])) as GameObject;
			m_FireEffect.SetActive(false);
		}

		public CBurusiFireEffectData(BURUSI_SHOT_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
		{
			m_FireEffectType = (int)fireEffectType;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;

			m_FireEffect = Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_burusi_shot_fire_effect[m_FireEffectType])) as GameObject;
			m_FireEffect.SetActive(false);
		}
	}

	/// <summary>
	/// 발사체 관련
	/// 두 가지 종류의 집합으로 관리한다.
	/// </summary>
	public class CBurusiBulletData
	{
		/// <summary>
		/// m_BulletType and m_CollisionType are indexes into the path tables. m_nBulletType records
		/// which constructor ran: 0 for shot A, 1 for shot B and 2 for laser.
		/// </summary>
		public int m_BulletType;
		public int m_CollisionType;
		public float m_fSpeed;
		public float m_fVelocity;
		public float m_fPositionX;
		public float m_fPositionY;
		public float m_fAngle;
		public int m_nDamage;

		public CObjectPool m_BulletPool;		// 부루시 발사체 관리 풀
		public CObjectPool m_CollisionPool;

		private int m_nBulletType;

		public GameObject m_This;

		public CBurusiBulletData(int nDamage, BURUSI_SHOT_A bulletType, BURUSI_SHOT_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
		{
			m_nBulletType = 0;
			m_BulletType = (int)bulletType;
			m_CollisionType = (int)collisionType;
			m_fSpeed = fSpeed;
			m_fVelocity = fVelocity;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			m_nDamage = nDamage;
			
            CreateBulletPool();
            CreateCollisionPool();
		}

		public CBurusiBulletData(int nDamage, BURUSI_SHOT_B bulletType, BURUSI_SHOT_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
		{
			m_nBulletType = 1;
			m_BulletType = (int)bulletType;
			m_CollisionType = (int)collisionType;
			m_fSpeed = fSpeed;
			m_nDamage = nDamage;
			m_fVelocity = fVelocity;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			
            CreateBulletPool();
            CreateCollisionPool();
		}

		public CBurusiBulletData(int nDamage, BURUSI_LASER bulletType, BURUSI_LASER_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
		{
			m_nBulletType = 2;
			m_BulletType = (int)bulletType;
			m_CollisionType = (int)collisionType;
			m_fSpeed = fSpeed;
			m_fVelocity = fVelocity;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			m_nDamage = nDamage;
			
            CreateBulletPool();
            CreateCollisionPool();
		}

		/// <summary>
		/// Loads the bullet prefab as a CBurusiBulletObject from the table selected by
		/// m_nBulletType. For example, m_nBulletType 1 with m_BulletType 0 reads
		/// g_burusi_shot_b[0], and the laser type also loads from the laser path table. The pooled
		/// objects go under a new empty GameObject named after the prefab.
		/// </summary>
		public void CreateBulletPool()
		{
			m_BulletPool = new CObjectPool();

			switch (m_nBulletType)
			{
				case 0:
					m_BulletPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CBurusiBulletObject>(CBulletPrefabsPath.g_burusi_shot_a[m_BulletType]);
					break;
				case 1:
					m_BulletPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CBurusiBulletObject>(CBulletPrefabsPath.g_burusi_shot_b[m_BulletType]);
					break;
				case 2:
					m_BulletPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CBurusiBulletObject>(CBulletPrefabsPath.g_burusi_laser[m_BulletType]);
					break;
			}

			m_This = new GameObject(m_BulletPool.m_ObjectPrefab.name);
			m_BulletPool.CreatePool(m_This.transform, 10, false);
		}

		/// <summary>
		/// Shot A and shot B share the shot collision table, and only the laser type reads the
		/// laser one. Because this runs after CreateBulletPool, m_This ends up referring to the
		/// collision pool's root object.
		/// </summary>
		public void CreateCollisionPool()
		{
			m_CollisionPool = new CObjectPool();

			switch (m_nBulletType)
			{
				case 0:
					m_CollisionPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CBurusiCollisionEffectObject>(CBulletPrefabsPath.g_burusi_shot_collision_effect[m_CollisionType]);
					break;
				case 1:
					m_CollisionPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CBurusiCollisionEffectObject>(CBulletPrefabsPath.g_burusi_shot_collision_effect[m_CollisionType]);
					break;
				case 2:
					m_CollisionPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CBurusiCollisionEffectObject>(CBulletPrefabsPath.g_burusi_laser_collision_effect[m_CollisionType]);
					break;
			}

			m_This = new GameObject(m_CollisionPool.m_ObjectPrefab.name);
			m_CollisionPool.CreatePool(m_This.transform, 10, false);
		}
	}
}
