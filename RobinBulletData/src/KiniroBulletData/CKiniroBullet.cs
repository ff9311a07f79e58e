using UnityEngine;

namespace KiniroBulletData
{
	/// <summary>
	/// One stream of a level: its muzzle effects and the bullets fired together every m_fDelay seconds.
	/// </summary>
	public class CKiniroBullet
	{
		public float					m_fDelay;
		public CKiniroFireEffectData[]	m_FireEffectData;
		public CKiniroBulletData[]		m_BulletData;

		public CKiniroBullet(float fDelay, CKiniroFireEffectData[] fireEffectData, CKiniroBulletData[] bulletData)
		{
			m_fDelay = fDelay;
			m_FireEffectData = fireEffectData;
			m_BulletData = bulletData;
		}

		/// <summary>
		/// Destroys the muzzle effects and takes back every bullet and impact of both pools.
		/// </summary>
		public void Release()
		{
			for(int i = 0; i < m_FireEffectData.Length; i++)
			{
				Object.Destroy(m_FireEffectData[i].m_FireEffect);
			}

			for(int i = 0; i < m_BulletData.Length; i++)
			{
				m_BulletData[i].m_CollisionPool.Release();
				m_BulletData[i].m_BulletPool.Release();
			}
		}
	}
}
