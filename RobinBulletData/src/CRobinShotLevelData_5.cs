/*
 * Pattern for attack level 4: one ROBIN_05 bullet, 42 damage, M hit effect, speed 3, velocity 0.2,
 * spawned 0.3 above the owner at angle 0.
 */
using UnityEngine;
using RobinBulletData;

public class CRobinShotLevelData_5 : CRobinShotLevelData 
{
	public CRobinShotLevelData_5()
	{
		m_ShotA = new CRobinBullet(0.1f, new CRobinFireEffectData[]{
																	new CRobinFireEffectData(ROBIN_SHOT_FIRE_EFFECT.ROBIN_05, 0.0f, 0.2f, 0.0f)},
										 							new CRobinBulletData[]{
																	new CRobinBulletData(42, ROBIN_SHOT.ROBIN_05,
																		ROBIN_SHOT_COLLISION_EFFECT.M, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)});
	}
}
