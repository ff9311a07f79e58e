/*
 * Pattern for attack level 2: one ROBIN_03 bullet, 29 damage, S hit effect, speed 3, velocity 0.2,
 * spawned 0.3 above the owner at angle 0.
 */
using UnityEngine;
using RobinBulletData;

public class CRobinShotLevelData_3 : CRobinShotLevelData 
{
	public CRobinShotLevelData_3()
	{
		m_ShotA = new CRobinBullet(0.1f, new CRobinFireEffectData[]{
																	new CRobinFireEffectData(ROBIN_SHOT_FIRE_EFFECT.ROBIN_03, 0.0f, 0.2f, 0.0f)},
										 							new CRobinBulletData[]{
																	new CRobinBulletData(29, ROBIN_SHOT.ROBIN_03,
																		ROBIN_SHOT_COLLISION_EFFECT.S, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)});
	}
}
