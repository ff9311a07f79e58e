/*
 * Enemy attached to an object_st3_dansou chosen by m_nPostData. For 2 and 3 it is shifted on X by
 * that object's distance entry. For 4 it is drawn one above that object's z-order. It then draws
 * three sprite layers per direction row and keeps a static live-instance count.
 */
using UnityEngine;

public class enemy_st3_kamemusi : CEnemyBase
{
	private static int g_Count = 0;
	int m_nMaxDir = 16;
	int m_nMaxFramePerDir = 6;
    int m_SpriteVec;

	// Use this for initialization
    void Start()
    {
        // Cached here because the parenting below runs before InitEnemy.
        m_Transform = transform;

        if(m_nPostData == 2)
        {
            // Assigning parent keeps the world position, so the X shift below is applied on top of
            // where the enemy already is.
            m_Transform.parent = object_st3_dansou.g_DansouList[0].m_SpriteTransform;

			//dansou distance list is 0~2 index
			//desert distance list is 3~5 index
            m_Transform.position = new Vector3(m_Transform.position.x + object_st3_dansou.g_DansouDistanceList[0],
                                               m_Transform.position.y, 
                                               0);
        }
        else if(m_nPostData == 3)
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[1].m_SpriteTransform;
            m_Transform.position = new Vector3(m_Transform.position.x + object_st3_dansou.g_DansouDistanceList[1],
                                               m_Transform.position.y, 
                                               0);
        }
        else if(m_nPostData == 4)
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[2].m_SpriteTransform;
            // Case 4 sets the z-order before InitEnemy and does not shift the position.
            m_nZOrder = object_st3_dansou.g_DansouList[2].m_nZOrder +1;
        }

		InitEnemy(5, g_Count);

		g_Count ++;
    }

	void OnDestroy()
	{
		g_Count --;
	}

	protected override void SetAniSprite(int nDirection)
	{
        if (m_Func == 3)
        {
            if(m_MoveCnt >= 0)
            {
				// Direction 48 gives row 3: layer 0 shows SpriteID+18 plus the frame, and layers 1
				// and 2 show SpriteID+3.
				int nDir = nDirection / m_nMaxDir;

                m_EnemyInfoList[0].m_Sprite.SetSprite(
					m_EnemyInfoList[0].m_SpriteID + 
					(nDir * m_nMaxFramePerDir) +
					(m_SpriteVec));
				
				m_EnemyInfoList[1].m_Sprite.SetSprite(
					m_EnemyInfoList[1].m_SpriteID + 
					(nDir));
				
				m_EnemyInfoList[2].m_Sprite.SetSprite(
					m_EnemyInfoList[2].m_SpriteID + 
					(nDir));

				// Only layer 0 animates; it cycles 6 frames.
				m_SpriteVec ++;
                m_SpriteVec %= m_nMaxFramePerDir;
            }
        }
	}
}
