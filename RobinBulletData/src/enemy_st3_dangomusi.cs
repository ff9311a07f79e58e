/*
 * Drives a walking enemy whose live instances are counted in a static g_Count, which is passed to
 * InitEnemy. It hides its shell sprite at start, and picks walk frames from the movement
 * direction, mirroring the body for two of the directions.
 */
using UnityEngine;

public class enemy_st3_dangomusi : CEnemyBase
{
	/// <summary>
	/// Raised in Start and lowered in OnDestroy; each instance gets the count before its own
	/// increment.
	/// </summary>
	private static int g_Count = 0;

    tk2dSprite m_ShellSprite;
    // Use this for initialization
    void Start()
    {
        InitEnemy(0, g_Count);
        // Looks the shell up by object name in this enemy's hierarchy. If that object is missing this throws.
        m_ShellSprite = UniPlug.CUniPlug.Find("st03_ene_dang02_P000", gameObject).GetComponent<tk2dSprite>();
        // The shell sprite starts hidden.
        m_ShellSprite.gameObject.SetActive(false);
  
        g_Count ++;
    }

    protected override void SetAniSprite(int nDirection)
    {
        // Frames change only in movement mode 3 with a nonnegative move count.
        if (m_Func == 3)
        {
            if(m_MoveCnt >= 0)
            {
                // Rotation is reset on every call, so a mirrored case does not carry over to a new
                // direction.
                m_Transform.rotation = Quaternion.Euler(0.0f, 0f, 0f);
                
                switch (nDirection)
                {
	                // Direction 256 uses row 0; 320 and 192 use the row at offset 6; 384 and 128
	                // use offset 12. Directions 192 and 128 are also mirrored by a 180-degree Y
	                // turn. For example, 192 with frame 2 shows SpriteID+8, mirrored.
	                case 256: 
	                    m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + m_EnemyInfoList[1].m_SpriteVec);
	                    break;
	                case 320: 
	                    m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + 6 + m_EnemyInfoList[1].m_SpriteVec);
	                    break;
	                case 192:
	                    m_Transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0f);
	                    m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + 6 + m_EnemyInfoList[1].m_SpriteVec);
	                    break;
	                case 384:
	                    m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + 12 + m_EnemyInfoList[1].m_SpriteVec);
	                    break;
	                case 128:
	                    m_Transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0f);
	                    m_EnemyInfoList[1].m_Sprite.SetSprite(m_EnemyInfoList[1].m_SpriteID + 12 + m_EnemyInfoList[1].m_SpriteVec);
	                    break;
                }
                // The frame advances even for unmatched directions, cycling 0 to 5.
                m_EnemyInfoList[1].m_SpriteVec ++;
                m_EnemyInfoList[1].m_SpriteVec %= 6;
            }
        }
    }

    void OnDestroy()
    {
        g_Count --;
    }
}
