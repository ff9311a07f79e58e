/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_10 fire effect and one
 * HICON_10 bullet of 70 damage with collision effect LL, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconRedShotLevelData_10 : CHiconShotLevelData
{

    public CHiconRedShotLevelData_10()
    {
        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_10, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(70, HICON_SHOT.HICON_10, HICON_SHOT_COLLISION_EFFECT.LL, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
