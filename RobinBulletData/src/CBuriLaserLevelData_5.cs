/*
 * Level 5 has one laser of 30 blocks, 0.1 above the pet, dealing 36 damage per block with type 05
 * visuals. Building it creates the hidden objects at once.
 */
using UnityEngine;

public class CBuriLaserLevelData_5 : CBuriLaserLevelData 
{
	public CBuriLaserLevelData_5()
	{
		m_Laser = new BuriBulletData.CBuriLaser[1]
		{
			new BuriBulletData.CBuriLaser
			(   
			    36, 0.0f, 0.1f, 30,
				BuriBulletData.BURI_LASER.BURI_05,
				new BuriBulletData.CBuriLaserFireEffectData( BuriBulletData.BURI_LASER_FIRE_EFFECT.BURI_05 ),
				new BuriBulletData.CBuriLaserCollisionEffectData( BuriBulletData.BURI_LASER_COLLISION_EFFECT.BURI_05 )
			)
		};
	}
}
