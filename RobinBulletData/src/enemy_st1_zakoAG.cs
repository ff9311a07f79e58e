/*
 * Animates this enemy's sprites by direction while m_Func is 3 and m_MoveCnt is not negative,
 * cycling the first sprite through six frames.
 */
using UnityEngine;

public class enemy_st1_zakoAG : CEnemyBase
{
    private int m_SpriteVec;
    private int m_nMaxDir = 16;
    private int m_nMaxFramePerDir = 6;

    void Start()
    {
        InitEnemy(4, 2);
    }

    protected override void SetAniSprite(int nDirection)
    {
        if (m_Func == 3 && m_MoveCnt >= 0)
        {
            // Integer division: nDirection 35 gives direction 2, so the first sprite is its base
            // ID + 12 + m_SpriteVec.
            int direction = nDirection / m_nMaxDir;

            m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + direction * m_nMaxFramePerDir + m_SpriteVec);
            m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + direction);
            m_EnemyInfoList[2].m_Sprite.SetSprite(m_EnemyInfoList[2].m_SpriteID + direction);

            m_SpriteVec++;
            m_SpriteVec %= m_nMaxFramePerDir;
        }
    }
}
