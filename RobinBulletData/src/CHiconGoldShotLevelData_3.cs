/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_03 fire effect and one
 * HICON_03 bullet of 32 damage with collision effect S, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconGoldShotLevelData_3 : CHiconShotLevelData
{

    public CHiconGoldShotLevelData_3()
    {

        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_03, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(32, HICON_SHOT.HICON_03, HICON_SHOT_COLLISION_EFFECT.S, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
