/*
 * Holds the one bullet pattern, m_ShotA, that CHiconShotAttack fires.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconShotLevelData
{
    public CHiconBullet m_ShotA;
}
