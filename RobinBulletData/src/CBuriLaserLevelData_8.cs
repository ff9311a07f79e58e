/*
 * Level 8 has one laser of 30 blocks, 0.1 above the pet, dealing 53 damage per block with type 08
 * visuals. Building it creates the hidden objects at once.
 */
using UnityEngine;

public class CBuriLaserLevelData_8 : CBuriLaserLevelData 
{
	public CBuriLaserLevelData_8()
	{
		m_Laser = new BuriBulletData.CBuriLaser[1]
		{
			new BuriBulletData.CBuriLaser
			(   
			    53, 0.0f, 0.1f, 30,
				BuriBulletData.BURI_LASER.BURI_08,
				new BuriBulletData.CBuriLaserFireEffectData( BuriBulletData.BURI_LASER_FIRE_EFFECT.BURI_08 ),
				new BuriBulletData.CBuriLaserCollisionEffectData( BuriBulletData.BURI_LASER_COLLISION_EFFECT.BURI_08 )
			)
		};
	}
}
