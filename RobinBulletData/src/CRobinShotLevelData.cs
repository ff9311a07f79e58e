/*
 * Base holding the one shot pattern CRobinShotAttack fires and releases.
 */
using UnityEngine;
using RobinBulletData;

public class CRobinShotLevelData 
{
	public CRobinBullet			m_ShotA;
}
