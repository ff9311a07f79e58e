/*
 * Pattern for attack level 3: one ROBIN_04 bullet, 36 damage, M hit effect, speed 3, velocity 0.2,
 * spawned 0.3 above the owner at angle 0.
 */
using UnityEngine;
using RobinBulletData;

public class CRobinShotLevelData_4 : CRobinShotLevelData 
{
	public CRobinShotLevelData_4()
	{
		m_ShotA = new CRobinBullet(0.1f, new CRobinFireEffectData[]{
																	new CRobinFireEffectData(ROBIN_SHOT_FIRE_EFFECT.ROBIN_04, 0.0f, 0.2f, 0.0f)},
										 							new CRobinBulletData[]{
																	new CRobinBulletData(36, ROBIN_SHOT.ROBIN_04,
																		ROBIN_SHOT_COLLISION_EFFECT.M, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)});
	}
}
