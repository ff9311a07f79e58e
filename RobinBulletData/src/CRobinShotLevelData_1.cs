/*
 * Pattern for attack level 0: one ROBIN_01 bullet, 19 damage, S hit effect, speed 3, velocity 0.2,
 * spawned 0.3 above the owner at angle 0.
 */
using UnityEngine;
using RobinBulletData;

public class CRobinShotLevelData_1 : CRobinShotLevelData 
{
	public CRobinShotLevelData_1()
	{
		m_ShotA = new CRobinBullet(0.1f, new CRobinFireEffectData[]{
																	new CRobinFireEffectData(ROBIN_SHOT_FIRE_EFFECT.ROBIN_01, 0.0f, 0.2f, 0.0f)},
										 							new CRobinBulletData[]{
																	new CRobinBulletData(19, ROBIN_SHOT.ROBIN_01,
																		ROBIN_SHOT_COLLISION_EFFECT.S, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)});
	}
}
