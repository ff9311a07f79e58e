/*
 * Level 10 has one laser of 30 blocks, 0.1 above the pet, dealing 65 damage per block with type 10
 * visuals. Building it creates the hidden objects at once.
 */
using UnityEngine;

public class CBuriLaserLevelData_10 : CBuriLaserLevelData 
{
	public CBuriLaserLevelData_10()
	{
		m_Laser = new BuriBulletData.CBuriLaser[1]
		{
			new BuriBulletData.CBuriLaser
			(   
			    65, 0.0f, 0.1f, 30,
				BuriBulletData.BURI_LASER.BURI_10,
				new BuriBulletData.CBuriLaserFireEffectData( BuriBulletData.BURI_LASER_FIRE_EFFECT.BURI_10 ),
				new BuriBulletData.CBuriLaserCollisionEffectData( BuriBulletData.BURI_LASER_COLLISION_EFFECT.BURI_10 )
			)
		};
	}
}
