/*
 * Builds the shared data for one kind of Roki projectile and, during construction, creates two
 * object pools: one for the projectile prefab and one for its collision effect prefab. Both
 * prefabs are loaded from the asset bundle manager using path strings from CBulletPrefabsPath. The
 * two constructors differ only in their enum parameter types and in the private selector they set
 * (0 for shots, 2 for lasers), which decides whether the shot or the laser path tables are read.
 * The cast enum values then index those three-entry tables.
 */
using UnityEngine;

namespace RokiBulletData
{
	/// <summary>
	/// ロキの発射する弾の基本データ
	/// </summary>
	public class CRokiBulletData
	{
		// 弾のタイプ
		public int m_BulletType;
		// 当たりエフェクトのタイプ
		public int m_CollisionType;
		// 弾のスピード
		public float m_fSpeed;
		// 弾の速さ
		public float m_fVelocity;
		// 発射位置
		public float m_fPositionX;
		public float m_fPositionY;
		// 弾の角度
		public float m_fAngle;

		// 弾の攻撃値
		public int m_nDamage;

		// 弾のオブジェクトプール
		public CObjectPool	m_BulletPool;
		// 衝突エフェクトプール
		public CObjectPool	m_CollisionPool;
		// 弾の種類
		private int m_nBulletType;

		// この弾のルート
		public GameObject	m_This;

		/// <summary>
		/// 通常弾の基本データの作成
		/// </summary>
		public CRokiBulletData(int nDamage,
							   ROKI_SHOT bulletType,
							   ROKI_SHOT_COLLISION_EFFECT collisionType,
							   float fSpeed,
							   float fVelocity,
			                   float fPositionX,
		                       float fPositionY,
				               float fAngle)
		{
			// Selects the shot path tables in both pool-building switches. It and the two type
			// indices below must be set before the pool methods run at the end of the constructor.
			m_nBulletType = 0;

			// Stored as an int and used directly as an index into a three-entry path table ordered
			// s, m, l, so the enum value must be 0 to 2 or the lookup throws
			// IndexOutOfRangeException.
			m_BulletType = (int)bulletType;
			m_CollisionType = (int)collisionType;
			
			m_fSpeed = fSpeed;
			m_fVelocity = fVelocity;
			
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			
			m_nDamage = nDamage;

			// 弾のオブジェクトプールを作成
			CreateBulletPool();
			// 衝突エフェクトプールを作成
			CreateCollisionPool();
		}

		/// <summary>
		/// レーザーの基本データの作成
		/// </summary>
		public CRokiBulletData(int nDamage,
							   ROKI_LASER bulletType,
							   ROKI_LASER_COLLISION_EFFECT collisionType,
							   float fSpeed,
							   float fVelocity,
				               float fPositionX,
		                       float fPositionY,
				               float fAngle)
		{
			// 2 routes both switches to the laser path tables instead of the shot ones.
			m_nBulletType = 2;
			
			m_BulletType = (int)bulletType;
			m_CollisionType = (int)collisionType;
			
			m_fSpeed = fSpeed;
			m_fVelocity = fVelocity;
			
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			
			m_nDamage = nDamage;
			
			// 弾のオブジェクトプールを作成
			CreateBulletPool();
			// 衝突エフェクトプールを作成
			CreateCollisionPool();
		}

		/// <summary>
		/// 弾のオブジェクトプールを作成
		/// </summary>
		public void CreateBulletPool()
		{
			// 各弾のオブジェクトプールを作成
			m_BulletPool = new CObjectPool();
			// Cases 0 and 1 read the shot table and case 2 reads the laser table; there is no
			// default branch.
			switch(m_nBulletType)
			{
			case 0:
				m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CRokiBulletObject>(CBulletPrefabsPath.g_roki_shot[m_BulletType]);
				break;
			case 1:
				m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CRokiBulletObject>(CBulletPrefabsPath.g_roki_shot[m_BulletType]);
				break;
			case 2:
				m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CRokiBulletObject>(CBulletPrefabsPath.g_roki_laser[m_BulletType]);
				break;
			}
			
			// Creates a new empty scene object named after the loaded prefab and passes its
			// transform to CreatePool, so each CRokiBulletData instance adds one such object per
			// pool.
			m_This = new GameObject(m_BulletPool.m_ObjectPrefab.name);
			m_BulletPool.CreatePool(m_This.transform, 10, false);
		}

		/// <summary>
		/// 衝突エフェクトプールを作成
		/// </summary>
		public void CreateCollisionPool()
		{
			// 各衝突エフェクトオブジェクトプールを作成
			m_CollisionPool = new CObjectPool();
			// Collision prefabs load as CRokiCollisionEffectObject, which plays its animation when
			// enabled and pushes itself back to its pool once the animation completes.
			switch(m_nBulletType)
			{
			case 0:
				m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CRokiCollisionEffectObject>(CBulletPrefabsPath.g_roki_shot_collision_effect[m_CollisionType]);
				break;
			case 1:
				m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CRokiCollisionEffectObject>(CBulletPrefabsPath.g_roki_shot_collision_effect[m_CollisionType]);
				break;
			case 2:
				m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CRokiCollisionEffectObject>(CBulletPrefabsPath.g_roki_laser_collision_effect[m_CollisionType]);
				break;
			}
			// Overwrites the m_This set in CreateBulletPool. Because both constructors call this
			// method second, m_This ends up referring to the collision pool's object.
			m_This = new GameObject(m_CollisionPool.m_ObjectPrefab.name);
			m_CollisionPool.CreatePool(m_This.transform, 10, false);
		}
	}

	/// <summary>
	/// 各プレハブのパスをまとめたクラス
	/// </summary>
	public class CBulletPrefabsPath
	{
		// 弾の着弾エフェクトのプレハブ
		public static string[] g_roki_shot_fire_effect = new string[]{"PetAttack:roki_shot_fire_effect_s",
			"PetAttack:roki_shot_fire_effect_m",
			"PetAttack:roki_shot_fire_effect_l"};
		// 弾の衝突エフェクトのプレハブ
		public static string[] g_roki_shot_collision_effect = new string[]{"PetAttack:roki_shot_collision_effect_s",
			"PetAttack:roki_shot_collision_effect_m",
			"PetAttack:roki_shot_collision_effect_l"};
		// ロキの弾のプレハブ
		public static string[] g_roki_shot = new string[]{"PetAttack:roki_shot_s",
			"PetAttack:roki_shot_m",
			"PetAttack:roki_shot_l"};
		// ロキのレーザーの開始点エフェクトのプレハブ
		public static string[] g_roki_laser_fire_effect = new string[]{"PetAttack:roki_laser_fire_effect_s",
			"PetAttack:roki_laser_fire_effect_m",
			"PetAttack:roki_laser_fire_effect_l"};
		// ロキのレーザーのプレハブ
		public static string[] g_roki_laser = new string[]{"PetAttack:roki_laser_s",
			"PetAttack:roki_laser_m",
			"PetAttack:roki_laser_l"};
		// ロキのレーザーの衝突エフェクトのプレハブ
		public static string[] g_roki_laser_collision_effect = new string[]{"PetAttack:roki_laser_collision_effect_s",
			"PetAttack:roki_laser_collision_effect_m",
			"PetAttack:roki_laser_collision_effect_l"};
	}
}
