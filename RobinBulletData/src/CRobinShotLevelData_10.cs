/*
 * Pattern for attack level 9: one ROBIN_10 bullet, 72 damage, LL hit effect, speed 3, velocity
 * 0.2, spawned 0.3 above the owner at angle 0.
 */
using UnityEngine;
using RobinBulletData;

public class CRobinShotLevelData_10 : CRobinShotLevelData 
{
	public CRobinShotLevelData_10()
	{
		m_ShotA = new CRobinBullet(0.1f, new CRobinFireEffectData[]{
																	new CRobinFireEffectData(ROBIN_SHOT_FIRE_EFFECT.ROBIN_10, 0.0f, 0.2f, 0.0f)},
										 							new CRobinBulletData[]{
																	new CRobinBulletData(72, ROBIN_SHOT.ROBIN_10,
																		ROBIN_SHOT_COLLISION_EFFECT.LL, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)});
	}
}
