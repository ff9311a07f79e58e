/*
 * Level 6 has one laser of 30 blocks, 0.1 above the pet, dealing 42 damage per block with type 06
 * visuals. Building it creates the hidden objects at once.
 */
using UnityEngine;

public class CBuriLaserLevelData_6 : CBuriLaserLevelData 
{
	public CBuriLaserLevelData_6()
	{
		m_Laser = new BuriBulletData.CBuriLaser[1]
		{
			new BuriBulletData.CBuriLaser
			(   
			    42, 0.0f, 0.1f, 30,
				BuriBulletData.BURI_LASER.BURI_06,
				new BuriBulletData.CBuriLaserFireEffectData( BuriBulletData.BURI_LASER_FIRE_EFFECT.BURI_06 ),
				new BuriBulletData.CBuriLaserCollisionEffectData( BuriBulletData.BURI_LASER_COLLISION_EFFECT.BURI_06 )
			)
		};
	}
}
