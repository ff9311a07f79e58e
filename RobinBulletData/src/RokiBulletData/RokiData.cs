/*
 * Holds Roki laser and bullet data, and builds their scene objects from asset-bundle prefabs.
 * CRokiLaser creates a control object, parents its fire and collision effects under it, and lets
 * CreateBlock fill a fixed block array one index at a time. Each effect data class instantiates
 * one prefab, chosen by its enum value as an index into a CBulletPrefabsPath table. CRokiBullet
 * groups fire effects with bullet data and frees their objects and pools in Release.
 */
using UnityEngine;
using System;
using RokiBulletData;
using UniPlug;

namespace RokiBulletData
{
	public class CRokiLaser
	{
		public int m_nLaserBlockSize;
		public float m_fPositionX;
		public float m_fPositionY;
    	public int m_LaserType;
		public CRokiLaserFireEffectData m_FireEffectData;
    	public CRokiLaserCollisionEffectData m_CollisionEffectData;
		public CRokiLaserObject[] m_LaserBlock;
		public CRokiLaserControlObject m_LaserControlObject;
		public int m_nDamage;

		/// <summary>
		/// m_nLaserBlockSize is set to 32 whatever nLaserBlockSize is, so the block array always
		/// has 32 empty slots for CreateBlock to fill. Both effects are moved to the control
		/// object's position (fPositionX, fPositionY, 0). The control object gets a back-reference
		/// to this data and is then deactivated, which also hides the effects parented under it.
		/// </summary>
		public CRokiLaser(int nDamage, float fPositionX, float fPositionY, int nLaserBlockSize, ROKI_LASER laserType, CRokiLaserFireEffectData fireEffectData, CRokiLaserCollisionEffectData collisionEffectData)
		{
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_nDamage = nDamage;
			m_nLaserBlockSize = 32;
        	m_LaserType = (int)laserType;
			m_FireEffectData = fireEffectData;
        	m_CollisionEffectData = collisionEffectData;

			GameObject laserControl = new GameObject("_RokiLaserControlObject");
			m_LaserControlObject = laserControl.AddComponent<CRokiLaserControlObject>();
			m_LaserControlObject.Init();
			m_LaserControlObject.m_Transform.position = new Vector3(m_fPositionX, m_fPositionY, 0f);

			m_FireEffectData.m_FireEffect.transform.parent = m_LaserControlObject.transform;
			m_FireEffectData.m_FireEffect.transform.position = m_LaserControlObject.m_Transform.position;

        	m_CollisionEffectData.m_CollisionEffect.transform.parent = m_LaserControlObject.transform;
	    	m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserControlObject.m_Transform.position;

			m_LaserControlObject.m_LaserData = this;

			m_LaserBlock = new CRokiLaserObject[m_nLaserBlockSize];
			m_LaserControlObject.m_This.SetActive(false);
		}

		/// <summary>
		/// nIndex must be below 32. The new block gets the control object, its index and the laser
		/// origin, is parented under the control object, copies the laser damage and starts
		/// inactive. Calling it again for the same index overwrites that slot.
		/// </summary>
		public void CreateBlock(int nIndex)
		{
			m_LaserBlock[nIndex] = (UnityEngine.Object.Instantiate(UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_roki_laser[m_LaserType])) as GameObject).GetComponent<CRokiLaserObject>();
			m_LaserBlock[nIndex].m_LaserCtrl = m_LaserControlObject;
			m_LaserBlock[nIndex].Init(nIndex, m_fPositionX, m_fPositionY);
			m_LaserBlock[nIndex].m_Transform.parent = m_LaserControlObject.m_Transform;
			m_LaserBlock[nIndex].m_nDamage = m_nDamage;
			m_LaserBlock[nIndex].m_This.SetActive(false);
		}
	}

	public class CRokiLaserFireEffectData
	{
		public int m_FireEffectType;
		public GameObject m_FireEffect;

		/// <summary>
		/// Unlike CRokiFireEffectData, this constructor leaves the new effect active; it stops
		/// being visible once CRokiLaser parents it under the deactivated control object.
		/// </summary>
		public CRokiLaserFireEffectData(ROKI_LASER_FIRE_EFFECT fireEffectType)
		{
			m_FireEffectType = (int)fireEffectType;
			m_FireEffect = UnityEngine.Object.Instantiate(UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_roki_laser_fire_effect[m_FireEffectType])) as GameObject;
		}
	}

	public class CRokiLaserCollisionEffectData
	{
		public int m_CollisionEffectType;
		public GameObject m_CollisionEffect;

		public CRokiLaserCollisionEffectData(ROKI_LASER_COLLISION_EFFECT collisionEffectType)
		{
			m_CollisionEffectType = (int)collisionEffectType;
			m_CollisionEffect = UnityEngine.Object.Instantiate(UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_roki_laser_collision_effect[m_CollisionEffectType])) as GameObject;
		}	
	}

	public class CRokiBullet
	{
		public float m_fDelay;
		public CRokiFireEffectData[]	m_FireEffectData;
		public CRokiBulletData[] m_BulletData;

		public CRokiBullet(float fDelay, CRokiFireEffectData[] fireEffectData, CRokiBulletData[] bulletData)
		{
			m_fDelay = fDelay;
			m_FireEffectData = fireEffectData;
			m_BulletData = bulletData;
		}

		/// <summary>
		/// Destroys every fire effect object and releases both pools of every bullet entry; the
		/// arrays themselves keep their references.
		/// </summary>
		public void Release()
		{
			for(int i = 0; i < m_FireEffectData.Length; i++)
			{
				UnityEngine.Object.Destroy(m_FireEffectData[i].m_FireEffect);
			}

			for(int i = 0; i < m_BulletData.Length; i++)
			{
				m_BulletData[i].m_CollisionPool.Release();
				m_BulletData[i].m_BulletPool.Release();
			}
		}
	}

	public class CRokiFireEffectData
	{
		public int m_FireEffectType;
		public float m_fPositionX;
		public float m_fPositionY;
		public float m_fAngle;
		public GameObject m_FireEffect;

		/// <summary>
		/// This overload takes a laser fire effect type and reads g_roki_laser_fire_effect; the
		/// next one takes a shot type and reads g_roki_shot_fire_effect. Both store the position
		/// and angle as given and start the effect inactive.
		/// </summary>
		public CRokiFireEffectData(ROKI_LASER_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
		{
			m_FireEffectType = (int)fireEffectType;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			m_FireEffect = UnityEngine.Object.Instantiate(UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_roki_laser_fire_effect[m_FireEffectType])) as GameObject;
			m_FireEffect.SetActive(false);
		}

		public CRokiFireEffectData(ROKI_SHOT_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
		{
			m_FireEffectType = (int)fireEffectType;
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			m_FireEffect = UnityEngine.Object.Instantiate(UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_roki_shot_fire_effect[m_FireEffectType])) as GameObject;
			m_FireEffect.SetActive(false);
		}
	}
}
