/*
 * A decorative light whose sprite 0 alpha pulses between 0.1 and 0.45 at 0.1 per second, reversing
 * at each limit. One way takes 3.5 seconds, so a full pulse takes 7.
 */
using UnityEngine;

public class object_st3_komorebi : CEnemyBase
{

    Color m_alpha = new Color(1, 1, 1, 1);
    int dir = 1;

    // Use this for initialization
    void Start()
    {

        InitEnemy(false, 50, 0);

        m_Transform.parent = null;
    }

    void Update()
    {
        // Alpha starts at 1, so the first frame clamps it to 0.45 and turns it downward.
        m_alpha.a += (dir * Time.deltaTime) * 0.1f;
        if (m_alpha.a >= 0.45f)
        {
            dir = -1;
            m_alpha.a = 0.45f;
        }
        else if (m_alpha.a <= 0.1f)
        {
            dir = 1;
            m_alpha.a = 0.1f;
        }

        m_EnemyInfoList[0].m_Sprite.color = m_alpha;

    }


}
