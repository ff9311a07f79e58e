/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_01 fire effect and one
 * HICON_01 bullet of 17 damage with collision effect S, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconRedShotLevelData_1 : CHiconShotLevelData
{

    public CHiconRedShotLevelData_1()
    {
        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_01, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(17, HICON_SHOT.HICON_01, HICON_SHOT_COLLISION_EFFECT.S, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );


    }

}
