/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_08 fire effect and one
 * HICON_08 bullet of 65 damage with collision effect L, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconGoldShotLevelData_8 : CHiconShotLevelData
{

    public CHiconGoldShotLevelData_8()
    {
        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_08, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(65, HICON_SHOT.HICON_08, HICON_SHOT_COLLISION_EFFECT.L, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
