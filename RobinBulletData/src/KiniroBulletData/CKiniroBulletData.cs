/*
 * Holds the numbers one bullet of a stream is fired with and builds the two pools it needs. Each
 * public constructor turns its enum types into asset paths through the matching CBulletPrefabsPath
 * tables and passes those paths on. The private constructor then loads both prefabs and fills a
 * pool of each under a new root object named after the prefab. CKiniroBullet.Release later takes
 * both pools back.
 */
using UnityEngine;

namespace KiniroBulletData
{
	/// <summary>
	/// One bullet of a stream: its damage, speed, growth of speed, offset and angle, with a pool of 10
	/// bullets and one of 10 impacts loaded from the table of its enum types (shot A, shot B or laser).
	/// </summary>
	public class CKiniroBulletData
	{
		public float		m_fSpeed;
		public float		m_fVelocity;
		public float		m_fPositionX;
		public float		m_fPositionY;
		public float		m_fAngle;
		public int			m_nDamage;

		public CObjectPool	m_BulletPool;
		public CObjectPool	m_CollisionPool;

		/// <summary>
		/// Each enum value is cast to an int and used as a table index, so the three kinds differ
		/// only in which path tables they read: the same int in another enum picks another prefab.
		/// </summary>
		public CKiniroBulletData(int nDamage, KINIRO_SHOT_A bulletType, KINIRO_SHOT_A_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
			: this(nDamage, CBulletPrefabsPath.g_kiniro_shot_a[(int)bulletType], CBulletPrefabsPath.g_kiniro_shot_a_collision_effect[(int)collisionType], fSpeed, fVelocity, fPositionX, fPositionY, fAngle)
		{
		}

		public CKiniroBulletData(int nDamage, KINIRO_SHOT_B bulletType, KINIRO_SHOT_B_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
			: this(nDamage, CBulletPrefabsPath.g_kiniro_shot_b[(int)bulletType], CBulletPrefabsPath.g_kiniro_shot_b_collision_effect[(int)collisionType], fSpeed, fVelocity, fPositionX, fPositionY, fAngle)
		{
		}

		public CKiniroBulletData(int nDamage, KINIRO_LASER bulletType, KINIRO_LASER_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
			: this(nDamage, CBulletPrefabsPath.g_kiniro_laser[(int)bulletType], CBulletPrefabsPath.g_kiniro_laser_collision_effect[(int)collisionType], fSpeed, fVelocity, fPositionX, fPositionY, fAngle)
		{
		}

		private CKiniroBulletData(int nDamage, string strBulletPath, string strCollisionPath, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
		{
			m_nDamage = nDamage;
			m_fSpeed = fSpeed;
			m_fVelocity = fVelocity;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;

			m_BulletPool = new CObjectPool();
			m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CKiniroBulletObject>(strBulletPath);
			// Each pool gets its own new root object, named after the loaded prefab, and is asked
			// for 10 objects; the collision pool below is built the same way with its own root.
			m_BulletPool.CreatePool(new GameObject(m_BulletPool.m_ObjectPrefab.name).transform, 10, false);

			m_CollisionPool = new CObjectPool();
			m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CKiniroCollisionEffectObject>(strCollisionPath);
			m_CollisionPool.CreatePool(new GameObject(m_CollisionPool.m_ObjectPrefab.name).transform, 10, false);
		}
	}
}
