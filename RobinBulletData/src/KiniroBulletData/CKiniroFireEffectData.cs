using UnityEngine;

namespace KiniroBulletData
{
	/// <summary>
	/// A muzzle effect at an offset and angle from the fighter, created hidden; the enum type picks the
	/// shot or the laser table.
	/// </summary>
	public class CKiniroFireEffectData
	{
		public float		m_fPositionX;
		public float		m_fPositionY;
		public float		m_fAngle;
		public GameObject	m_FireEffect;

		public CKiniroFireEffectData(KINIRO_SHOT_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
			: this(CBulletPrefabsPath.g_kiniro_shot_fire_effect[(int)fireEffectType], fPositionX, fPositionY, fAngle)
		{
		}

		public CKiniroFireEffectData(KINIRO_LASER_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
			: this(CBulletPrefabsPath.g_kiniro_laser_fire_effect[(int)fireEffectType], fPositionX, fPositionY, fAngle)
		{
		}

		private CKiniroFireEffectData(string strPath, float fPositionX, float fPositionY, float fAngle)
		{
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_fAngle = fAngle;
			m_FireEffect = Object.Instantiate(UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(strPath)) as GameObject;
			m_FireEffect.SetActive(false);
		}
	}
}
