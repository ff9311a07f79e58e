/*
 * Loads a muzzle-effect prefab from the asset bundle by the path its enum value indexes and keeps
 * one live instance, which CHirowLaser then parents to its control object, so the effect shows and
 * hides with that object.
 */
using UnityEngine;

namespace HirowBulletData
{
	/// <summary>
	/// The muzzle effect of a laser, from the table of its kind (A, B or C).
	/// </summary>
	public class CHirowLaserFireEffectData
	{
		public GameObject m_FireEffect;

		/// <summary>
		/// The instance is created active here; it is hidden only once it is parented under a
		/// control object that is set inactive.
		/// </summary>
		public CHirowLaserFireEffectData( HIROW_LASER_A_FIRE_EFFECT fireEffectType )
		{
			this.m_FireEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_laser_a_fire_effect[ ( int )fireEffectType ] ) );
		}

		public CHirowLaserFireEffectData( HIROW_LASER_B_FIRE_EFFECT fireEffectType )
		{
			this.m_FireEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_laser_b_fire_effect[ ( int )fireEffectType ] ) );
		}

		public CHirowLaserFireEffectData( HIROW_LASER_C_FIRE_EFFECT fireEffectType )
		{
			this.m_FireEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_laser_c_fire_effect[ ( int )fireEffectType ] ) );
		}
	}
}
