/*
 * A sliding ground piece, one of up to three, IDs 0 to 2. In Start it registers itself and resets
 * its slid distance in static arrays, so other stage objects can parent to its m_SpriteTransform
 * and offset by how far it has moved. Each SetAniSprite call moves sprite 0 toward m_fDestPosX and
 * adds the signed step to the shared distance. OnDestroy clears both slots.
 */
using UnityEngine;

public class object_st3_dansou : CEnemyBase
{
    public static float[] g_DansouDistanceList = new float[3];
    public static object_st3_dansou[] g_DansouList = new object_st3_dansou[3];

    public float m_fDestPosX;
    public int m_nDansouID; // 0, 1, 2

    public Transform m_SpriteTransform;
    // Use this for initialization
    void Start()
    {
        InitEnemy();

        m_fDestroyPosTop = 10;
        m_fDestroyPos = -10;
        g_DansouDistanceList[m_nDansouID] = 0;

        g_DansouList[m_nDansouID] = this;
    }

    protected override void SetAniSprite(int nDirection)
    {
        // The 0.07 dead zone stops the piece once it is close, instead of it stepping back and
        // forth across the target. The step is 3 × deltaTime, about 0.05 at 60 frames per second.
        if (Mathf.Abs(m_EnemyInfoList[0].m_Transform.position.x - m_fDestPosX) > 0.07f)
        {
            float moveDistance = Time.deltaTime * 3;
            if (m_EnemyInfoList[0].m_Transform.position.x < m_fDestPosX)
            {
                // The distance is kept in step with the Translate below, so objects placed later
                // see the same offset.
                g_DansouDistanceList[m_nDansouID] += moveDistance;
                m_EnemyInfoList[0].m_Transform.Translate(moveDistance, 0, 0);
            }
            else
            {
                g_DansouDistanceList[m_nDansouID] += -moveDistance;
                m_EnemyInfoList[0].m_Transform.Translate(-moveDistance, 0, 0);
            }
        }
    }

    void OnDestroy()
    {
        g_DansouList[m_nDansouID] = null;
        g_DansouDistanceList[m_nDansouID] = 0;
    }
}
