/*
 * A hopping enemy. Sprite 0 plays a 16-frame cycle from a row chosen by direction: 256 uses row 0,
 * 320 row 1, 384 row 2, and any other value row 0. Its height follows m_fMovePos, which rises and
 * falls. While in the m_Func 3 move state the cycle wraps and repeats. After that, the hop in
 * progress is played to its end and the sprite then stays still.
 */
using UnityEngine;

public class enemy_st4_batta : CEnemyBase
{
    int m_SpriteVec = 0;
    int m_nMaxFramePerDir = 16;

    /// <summary>
    /// -1 means SetAniSprite has never seen a move direction, so the idle branch does nothing.
    /// </summary>
    int m_nDirection = -1;

    Vector3 m_vecTemp = Vector3.zero;

    /// <summary>
    /// The hop arc for each frame, scaled by 0.05 below. At its peak, value 7, sprite 0 sits 0.35
    /// above the body.
    /// </summary>
    static float[] m_fMovePos = new float[] { 0, 1, 2, 3, 4, 5, 6, 7, 7, 6, 5, 4, 3, 2, 1, 0 };
    void Start()
    {
        InitEnemy(4, 0);
    }

    protected override void SetAniSprite(int nDirection)
    {
        if (m_Func == 3 && m_MoveCnt >= 0)
        {
            m_nDirection = nDirection;
            // Wrapping before use brings the value 16, left behind by the idle branch, back into
            // range if movement starts again.
            m_SpriteVec %= m_nMaxFramePerDir;
            if (m_nDirection == 256)
            {
                m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + m_SpriteVec);
            }
            else if (m_nDirection == 320)
            {
                m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + m_nMaxFramePerDir + m_SpriteVec);
            }
            else if (m_nDirection == 384)
            {
                m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + (m_nMaxFramePerDir * 2) + m_SpriteVec);
            }
            else
            {
                m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + m_SpriteVec);
            }

            m_vecTemp.y = m_fMovePos[m_SpriteVec] * 0.05f;
            m_EnemyInfoList[0].m_Transform.position = m_Transform.position + m_vecTemp;
            m_SpriteVec++;
            m_SpriteVec %= m_nMaxFramePerDir;
        }
        else
        {
            if (m_nDirection != -1)
            {
                // Only a hop in progress, frame 1 to 15, keeps animating. For example, stopping at
                // frame 5 plays frames 5 to 15. The counter then reaches 16, and from then on this
                // branch returns early. A counter at 0 means the hop had just finished, so nothing
                // plays.
                if (m_SpriteVec > 0 && m_SpriteVec < m_nMaxFramePerDir)
                {
                }
                else
                {
                    return;
                }


                if (m_nDirection == 256)
                {
                    m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + m_SpriteVec);
                }
                else if (m_nDirection == 320)
                {
                    m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + m_nMaxFramePerDir + m_SpriteVec);
                }
                else if (m_nDirection == 384)
                {
                    m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + (m_nMaxFramePerDir * 2) + m_SpriteVec);
                }
                else
                {
                    m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + m_SpriteVec);
                }

                m_vecTemp.y = m_fMovePos[m_SpriteVec] * 0.05f;
                m_EnemyInfoList[0].m_Transform.position = m_Transform.position + m_vecTemp;
                // There is no wrap here. Moving up to 16 is what ends the idle animation.
                m_SpriteVec++;
                
            }
        }
    }
}
