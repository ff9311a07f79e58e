/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_02 fire effect and one
 * HICON_02 bullet of 27 damage with collision effect S, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconGoldShotLevelData_2 : CHiconShotLevelData
{

    public CHiconGoldShotLevelData_2()
    {

        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_02, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(27, HICON_SHOT.HICON_02, HICON_SHOT_COLLISION_EFFECT.S, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
