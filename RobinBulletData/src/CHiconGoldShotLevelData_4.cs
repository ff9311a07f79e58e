/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_04 fire effect and one
 * HICON_04 bullet of 40 damage with collision effect M, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconGoldShotLevelData_4 : CHiconShotLevelData
{

    public CHiconGoldShotLevelData_4()
    {

        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_04, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(40, HICON_SHOT.HICON_04, HICON_SHOT_COLLISION_EFFECT.M, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
