/*
 * Walking enemy with 4 frames per direction row, with the row taken from the movement direction.
 * Keeps a static live-instance count for InitEnemy.
 */
using UnityEngine;

public class enemy_st3_jigumo : CEnemyBase
{
	private static int g_Count = 0;
	int m_nMaxDir = 16;
	int m_nMaxFramePerDir = 4;
	int m_SpriteVec;

	// Use this for initialization
	void Start ()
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
				// Rows are 16 direction units wide: direction 100 gives row 6, which is
				// SpriteID+24 plus the frame.
				int nDir = nDirection / m_nMaxDir;

                m_EnemyInfoList[0].m_Sprite.SetSprite(
					m_EnemyInfoList[0].m_SpriteID + 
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
