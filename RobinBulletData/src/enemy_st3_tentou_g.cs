/*
 * A ground enemy that can ride one of the three object_st3_dansou pieces. For m_nPostData 2 and 3
 * it parents to dansou 0 or 1 and shifts right by how far that piece has already slid. For 4 it
 * parents to dansou 2 and draws one z-order above it. The dansou must have registered itself
 * first. SetAniSprite picks frames for three sprites from the move direction while the enemy is in
 * the m_Func 3 move state.
 */
using UnityEngine;

public class enemy_st3_tentou_g : CEnemyBase
{
    static int g_Count = 10;

    int m_SpriteVec = 0;
    int m_nMaxDir = 16;
    int m_nMaxFramePerDir = 6;

    void Start()
    {
        m_Transform = transform;

        if (m_nPostData == 2)
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[0].m_SpriteTransform;
            // g_DansouDistanceList holds the signed distance that dansou has slid so far. Adding
            // it keeps the spawn point lined up with the moved piece.
            m_Transform.position = new Vector3(m_Transform.position.x + object_st3_dansou.g_DansouDistanceList[0], m_Transform.position.y, 0);
        }
        else if(m_nPostData == 3)
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[1].m_SpriteTransform;
            m_Transform.position = new Vector3(m_Transform.position.x + object_st3_dansou.g_DansouDistanceList[1], m_Transform.position.y, 0);
        }
        else if(m_nPostData == 4  )
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[2].m_SpriteTransform;
            m_nZOrder = object_st3_dansou.g_DansouList[2].m_nZOrder + 1;
        }
        InitEnemy(0, g_Count);
        g_Count++;
        
    }

    protected override void SetAniSprite( int nDirection )
    {
        if (m_Func == 3 && m_MoveCnt >= 0)
        {
            // Every 16 direction units make one direction block. For example, nDirection 40 gives
            // block 2.
            int index = nDirection / m_nMaxDir;
            m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + index);
            // Sprite 1 has 6 animation frames per direction, so block 2 uses frames 12 to 17.
            // Sprites 0 and 2 change only by block.
            m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + index * m_nMaxFramePerDir + m_SpriteVec);
            m_EnemyInfoList[2].m_Sprite.SetSprite(m_EnemyInfoList[2].m_SpriteID + index);
            m_SpriteVec++;
            m_SpriteVec %= m_nMaxFramePerDir;
        }
    }

    void OnDestroy()
    {
        g_Count--;
    }
}
