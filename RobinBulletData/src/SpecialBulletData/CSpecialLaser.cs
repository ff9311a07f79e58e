/*
 * Builds a segmented laser and its effects. CSpecialLaser creates a control GameObject with
 * CSpecialLaserControlObject and reparents the fire and hit effects to it. It then instantiates
 * one block per slot from the type's prefab, parents each block under the control object and links
 * it back. Everything stays inactive until the control object is enabled. The effect data classes
 * instantiate their prefab when constructed, and CBulletPrefabsPath holds per-type asset names,
 * sprite tags and sprite lengths.
 */
using UnityEngine;
using UniPlug;

namespace SpecialBulletData
{
	public class CSpecialLaser
	{
		public int										m_nLaserBlockSize;
		public float									m_fPositionX;
		public float									m_fPositionY;

		public int										m_LaserType;

		public CSpecialLaserFireEffectData				m_FireEffectData;
		public CSpecialLaserCollisionEffectData			m_CollisionEffectData;

		public CSpecialLaserObject[]					m_LaserBlock;
		public CSpecialLaserControlObject				m_LaserControlObject;

		public CSpecialLaser(float fPositionX, float fPositionY, int nLaserBlockSize, SPECIAL_LASER laserType, CSpecialLaserFireEffectData fireEffectData, CSpecialLaserCollisionEffectData collisionEffectData)
		{
			m_fPositionX				= fPositionX;
			m_fPositionY				= fPositionY;

			// This compares enum values: types ordered before SPECIAL_TYPE_2_01 get 32 blocks, and
			// the rest get 30.
			if(laserType < SPECIAL_LASER.SPECIAL_TYPE_2_01)
			{
				m_nLaserBlockSize		= 32;
			}
			else
			{
				m_nLaserBlockSize		= 30;
			}

			m_LaserType					= (int)laserType;

			m_FireEffectData			= fireEffectData;
			m_CollisionEffectData		= collisionEffectData;

			GameObject						laserControlObject			= new GameObject("_SpecialLaserControlObject");
			m_LaserControlObject		= laserControlObject.AddComponent<CSpecialLaserControlObject>();
			// Init fills m_Transform, which the next line uses. AddComponent has already run the
			// control object's OnEnable while m_LaserData was still null.
			m_LaserControlObject.Init();
			
			m_LaserControlObject.m_Transform.position							= new Vector3(m_fPositionX, m_fPositionY, 0.0f);
			
			// Both effects become children of the control object at its origin, so they move and
			// toggle with it.
			m_FireEffectData.m_FireEffect.transform.parent						= m_LaserControlObject.transform;
			m_FireEffectData.m_FireEffect.transform.position					= m_LaserControlObject.m_Transform.position;
			
			m_CollisionEffectData.m_CollisionEffect.transform.parent			= m_LaserControlObject.transform;
			m_CollisionEffectData.m_CollisionEffect.transform.position			= m_LaserControlObject.m_Transform.position;

			// This is set before the block array, which the control object reads through this
			// reference.
			m_LaserControlObject.m_LaserData		= this;
			
			m_LaserBlock								= new CSpecialLaserObject[m_nLaserBlockSize];
			for(int i = 0; i < m_LaserBlock.Length; ++i)
			{
				// The type's block prefab is loaded and instantiated once per block; m_LaserType
				// must be 0–7 to index these eight-entry arrays.
				m_LaserBlock[i]							= (Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_special_laser[m_LaserType])) as GameObject).GetComponent<CSpecialLaserObject>();
			
				m_LaserBlock[i].m_spriteTag				= CBulletPrefabsPath.g_special_laser_tag[m_LaserType];
				m_LaserBlock[i].m_nSpriteLength			= CBulletPrefabsPath.g_special_laser_sprite_length[m_LaserType];
				// The tag and sprite length are set before Init, which receives the block index
				// and the laser origin.
				m_LaserBlock[i].Init(i, m_fPositionX, m_fPositionY);
				m_LaserBlock[i].m_nDamage				= 0;
				// Because every block is a child of the control object, disabling that object
				// hides all blocks at once.
				m_LaserBlock[i].m_Transform.parent		= m_LaserControlObject.m_Transform;
				m_LaserBlock[i].m_LaserCtrl				= m_LaserControlObject;
			}
			// The laser is left inactive. Enabling it later runs OnEnable with m_LaserData set,
			// which hides all blocks and restarts growth from block 0.
			m_LaserControlObject.m_This.SetActive(false);
		}
	}

	public class CSpecialLaserFireEffectData
	{
		public int				m_FireEffectType;
		public GameObject		m_FireEffect;
		
		public CSpecialLaserFireEffectData(SPECIAL_LASER_FIRE_EFFECT fireEffectType)
		{
			m_FireEffectType							= (int)fireEffectType;
			// The effect is created in the scene right away from the name at the cast type index,
			// which must be 0–7.
			m_FireEffect								= Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_special_laser_fire_effect[m_FireEffectType])) as GameObject;
		}
	}
	
	public class CSpecialLaserCollisionEffectData
	{
		public int				m_CollisionEffectType;
		public GameObject		m_CollisionEffect;
		
		public CSpecialLaserCollisionEffectData(SPECIAL_LASER_COLLISION_EFFECT collisionEffectType)
		{
			m_CollisionEffectType						= (int)collisionEffectType;
			// This follows the same pattern, indexed by the hit-effect type, which must also be
			// 0–7.
			m_CollisionEffect							= Object.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_special_laser_collision_effect[m_CollisionEffectType])) as GameObject;
		}
	}

	/// <summary>
	/// Code in this namespace resolves to this class, not the RobinBulletData one. The arrays are
	/// parallel and indexed by laser type: the first four entries are type 1 and the last four are
	/// type 2.
	/// </summary>
	public class CBulletPrefabsPath
	{
		/// <summary>
		/// Type 1 lasers cycle 4 sprites and type 2 lasers cycle 15.
		/// </summary>
		public static int[] g_special_laser_sprite_length													= {	4, 4, 4, 4, 15, 15, 15, 15};

		public static string[] g_special_laser_tag															= {	"reco_laser_",
																												"reco_laser_",
																												"reco_laser_",
																												"reco_laser_",
																												"palm_laser_y_",
																												"palm_laser_y_",
																												"palm_laser_y_",
																												"palm_laser_y_"};

		public static string[] g_special_laser_fire_effect													= {	"SpecialAttack:special_laser_type1_fire_effect_01",	"SpecialAttack:special_laser_type1_fire_effect_02",
																												"SpecialAttack:special_laser_type1_fire_effect_03",	"SpecialAttack:special_laser_type1_fire_effect_04",
																												"SpecialAttack:special_laser_type2_fire_effect_01",	"SpecialAttack:special_laser_type2_fire_effect_02",
																												"SpecialAttack:special_laser_type2_fire_effect_03",	"SpecialAttack:special_laser_type2_fire_effect_04"};

		public static string[] g_special_laser																= {	"SpecialAttack:special_laser_type1_01",				"SpecialAttack:special_laser_type1_02",
																												"SpecialAttack:special_laser_type1_03",				"SpecialAttack:special_laser_type1_04",
																												"SpecialAttack:special_laser_type2_01",				"SpecialAttack:special_laser_type2_02", 
																												"SpecialAttack:special_laser_type2_03",				"SpecialAttack:special_laser_type2_04"};

		public static string[] g_special_laser_collision_effect												= {	"SpecialAttack:special_laser_type1_collision_effect_01",	"SpecialAttack:special_laser_type1_collision_effect_02",
																												"SpecialAttack:special_laser_type1_collision_effect_03",	"SpecialAttack:special_laser_type1_collision_effect_04",
																												"SpecialAttack:special_laser_type2_collision_effect_01",	"SpecialAttack:special_laser_type2_collision_effect_02", 
																												"SpecialAttack:special_laser_type2_collision_effect_03",	"SpecialAttack:special_laser_type2_collision_effect_04"};
	}
}
