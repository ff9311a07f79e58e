/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_09 fire effect and one
 * HICON_09 bullet of 72 damage with collision effect L, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconGoldShotLevelData_9 : CHiconShotLevelData
{

    public CHiconGoldShotLevelData_9()
    {

        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_09, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(72, HICON_SHOT.HICON_09, HICON_SHOT_COLLISION_EFFECT.L, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
