/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_07 fire effect and one
 * HICON_07 bullet of 53 damage with collision effect L, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconRedShotLevelData_7 : CHiconShotLevelData
{

    public CHiconRedShotLevelData_7()
    {

        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_07, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(53, HICON_SHOT.HICON_07, HICON_SHOT_COLLISION_EFFECT.L, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
