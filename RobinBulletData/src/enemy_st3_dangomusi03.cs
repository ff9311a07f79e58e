/*
 * Picks a walking enemy's sprite row from its movement direction, with 8 animation frames per row,
 * and keeps a static live-instance count for InitEnemy.
 */
using UnityEngine;

public class enemy_st3_dangomusi03 : CEnemyBase
{
	private static int g_Count = 0;	

	int m_SpriteVec;
    int m_nMaxFramePerDir = 8;

    // Use this for initialization
    void Start()
    {
        InitEnemy(0, g_Count);
        g_Count ++;
    }

    protected override void SetAniSprite(int nDirection)
    {
        if (m_Func == 3)
        {
            if(m_MoveCnt >= 0)
            {
                // Clamping to 128..384 keeps the row in range.
                if(nDirection > 384)
                {
                    nDirection = 384;
                }
                if(nDirection < 128)
                {
                    nDirection = 128;
                }
		        // 384 gives row 0, 256 gives row 8 and 128 gives row 16; 300 gives 84*0.0664=5.58,
		        // so row 5 starts at SpriteID+40.
		        int nDir = (int)((384 - nDirection) * 0.0664f);
                
                m_EnemyInfoList[0].m_Sprite.SetSprite(m_EnemyInfoList[0].m_SpriteID + 
													  (nDir * m_nMaxFramePerDir) + 
													  (m_SpriteVec));
                m_SpriteVec ++;
                m_SpriteVec %= m_nMaxFramePerDir;
            }
        }
    }
    void OnDestroy()
    {
        g_Count --;
    }

}
