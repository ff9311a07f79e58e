/*
 * Builds m_ShotA and loads its assets and pools at once. It has a HICON_06 fire effect and one
 * HICON_06 bullet of 46 damage with collision effect M, fired every 0.1 s.
 */
using UnityEngine;
using HiconBulletData;

public class CHiconRedShotLevelData_6 : CHiconShotLevelData
{

    public CHiconRedShotLevelData_6()
    {

        m_ShotA = new HiconBulletData.CHiconBullet(0.1f,
            new CHiconFireEffectData[]{
                new CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT.HICON_06, 0.0f, 0.2f, 0.0f)
            },
            new CHiconBulletData[]{
                new CHiconBulletData(46, HICON_SHOT.HICON_06, HICON_SHOT_COLLISION_EFFECT.M, 3.0f, 0.2f, 0.0f, 0.3f, 0.0f)
            }
        );

    }

}
