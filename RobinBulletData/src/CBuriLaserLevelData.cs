/*
 * Holds the lasers that one attack level fires. CBuriLaserAttack loops over m_Laser.
 */
using UnityEngine;

public class CBuriLaserLevelData 
{
	public BuriBulletData.CBuriLaser[] m_Laser;
}
