/*
 * Describes one bullet of a shot pattern and owns its pools. The constructor stores the damage,
 * prefab and hit-effect types, speed, velocity, offset and angle. It then loads both prefabs
 * through the asset bundle manager and builds a bullet pool and a hit-effect pool under new holder
 * GameObjects. CRobinShotAttack pops bullets from m_BulletPool and hands m_CollisionPool to each
 * bullet, and CBulletPrefabsPath maps enum values to asset names.
 */
using UnityEngine;
using UniPlug;

namespace RobinBulletData
{
	public class CRobinBulletData
	{
		public int				m_BulletType;
		public int				m_CollisionType;
		public float			m_fSpeed;
		public float			m_fVelocity;
		public float			m_fPositionX;
		public float			m_fPositionY;
		public float			m_fAngle;
		public int				m_nDamage;
		
		public CObjectPool		m_BulletPool;
		public CObjectPool		m_CollisionPool;
		
		private int				m_nBulletType;
		
		public GameObject		m_This;

		public CRobinBulletData(int nDamage, ROBIN_SHOT bulletType, ROBIN_SHOT_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
		{
			m_nDamage		= nDamage;
			// m_nBulletType is set to 0 here, so both pool switches take case 0.
			m_nBulletType	= 0;

			m_BulletType		= (int)bulletType;
			m_CollisionType		= (int)collisionType;
			m_fSpeed			= fSpeed;
			m_fVelocity			= fVelocity;
			m_fPositionX		= fPositionX;
			m_fPositionY		= fPositionY;
			m_fAngle			= fAngle;

			// The pools are built last because they read the type fields set above.
			CreateBulletPool();
			CreateCollisionPool();
		}

		public void CreateBulletPool()
		{
			m_BulletPool			= new CObjectPool();
			// m_BulletType indexes g_robin_shot, which has ten entries, so it must be 0–9.
			switch (m_nBulletType)
			{
			case 0	:	m_BulletPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CRobinBulletObject>(CBulletPrefabsPath.g_robin_shot[m_BulletType]);	break;
			}

			// The holder is named after the prefab. CreateCollisionPool overwrites m_This, so
			// after construction it refers to the hit-effect holder.
			m_This = new GameObject(m_BulletPool.m_ObjectPrefab.name);
			m_BulletPool.CreatePool(m_This.transform, 10, false);
		}

		public void CreateCollisionPool()
		{
			m_CollisionPool			= new CObjectPool();
			switch (m_nBulletType)
			{
			// m_CollisionType indexes a four-entry array, so it must be 0–3.
			case 0	:	m_CollisionPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CRobinCollisionEffectObject>(CBulletPrefabsPath.g_robin_shot_collision_effect[m_CollisionType]);	break;
			case 1	:	m_CollisionPool.m_ObjectPrefab = CUniPlug.Instance.assetBundleManager.LoadObject<CRobinCollisionEffectObject>(CBulletPrefabsPath.g_robin_shot_collision_effect[m_CollisionType]);	break;
			}

			m_This = new GameObject(m_CollisionPool.m_ObjectPrefab.name);
			m_CollisionPool.CreatePool(m_This.transform, 10, false);
		}
	}

	/// <summary>
	/// Holds asset names indexed by enum values cast to int; SpecialBulletData declares its own
	/// class of the same name.
	/// </summary>
	public class CBulletPrefabsPath
	{
		public static string[] g_robin_shot_fire_effect			= {	"MiniPetAttack:rovin_shot_fire_effect_01",			"MiniPetAttack:rovin_shot_fire_effect_02",
																	"MiniPetAttack:rovin_shot_fire_effect_03",			"MiniPetAttack:rovin_shot_fire_effect_04",
																	"MiniPetAttack:rovin_shot_fire_effect_05",			"MiniPetAttack:rovin_shot_fire_effect_06",
																	"MiniPetAttack:rovin_shot_fire_effect_07",			"MiniPetAttack:rovin_shot_fire_effect_08",
																	"MiniPetAttack:rovin_shot_fire_effect_09",			"MiniPetAttack:rovin_shot_fire_effect_10"};

		public static string[] g_robin_shot_collision_effect	= {	"MiniPetAttack:rovin_shot_collision_effect_s",		"MiniPetAttack:rovin_shot_collision_effect_m",
																	"MiniPetAttack:rovin_shot_collision_effect_l",		"MiniPetAttack:rovin_shot_collision_effect_ll"};

		public static string[] g_robin_shot						= {	"MiniPetAttack:rovin_shot_01",						"MiniPetAttack:rovin_shot_02",
																	"MiniPetAttack:rovin_shot_03",						"MiniPetAttack:rovin_shot_04",
																	"MiniPetAttack:rovin_shot_05",						"MiniPetAttack:rovin_shot_06",
																	"MiniPetAttack:rovin_shot_07",						"MiniPetAttack:rovin_shot_08",
																	"MiniPetAttack:rovin_shot_09",						"MiniPetAttack:rovin_shot_10"};
	}
}
