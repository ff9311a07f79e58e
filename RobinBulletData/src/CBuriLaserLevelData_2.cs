/*
 * Level 2 has one laser of 30 blocks, 0.1 above the pet, dealing 21 damage per block with type 02
 * visuals. Building it creates the hidden objects at once.
 */
using UnityEngine;

public class CBuriLaserLevelData_2 : CBuriLaserLevelData 
{
	public CBuriLaserLevelData_2()
	{
		m_Laser = new BuriBulletData.CBuriLaser[1]
		{
			new BuriBulletData.CBuriLaser
			(   
			    21, 0.0f, 0.1f, 30,
				BuriBulletData.BURI_LASER.BURI_02,
				new BuriBulletData.CBuriLaserFireEffectData( BuriBulletData.BURI_LASER_FIRE_EFFECT.BURI_02 ),
				new BuriBulletData.CBuriLaserCollisionEffectData( BuriBulletData.BURI_LASER_COLLISION_EFFECT.BURI_02 )
			)
		};
	}
}
