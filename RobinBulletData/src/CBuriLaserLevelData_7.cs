/*
 * Level 7 has one laser of 30 blocks, 0.1 above the pet, dealing 48 damage per block with type 07
 * visuals. Building it creates the hidden objects at once.
 */
using UnityEngine;

public class CBuriLaserLevelData_7 : CBuriLaserLevelData 
{
	public CBuriLaserLevelData_7()
	{
		m_Laser = new BuriBulletData.CBuriLaser[1]
		{
			new BuriBulletData.CBuriLaser
			(   
			    48, 0.0f, 0.1f, 30,
				BuriBulletData.BURI_LASER.BURI_07,
				new BuriBulletData.CBuriLaserFireEffectData( BuriBulletData.BURI_LASER_FIRE_EFFECT.BURI_07 ),
				new BuriBulletData.CBuriLaserCollisionEffectData( BuriBulletData.BURI_LASER_COLLISION_EFFECT.BURI_07 )
			)
		};
	}
}
