/*
 * A lamp object that starts three effects in a chain. Start makes both light sprites fully
 * transparent and remembers their alphas. MusiyokeImpl checks every 0.05 seconds until the root's
 * y is below 2, then starts LightImpl. LightImpl fades the lights back in over 24 steps, plays the
 * animators on sprites 0 and 1, then starts GaImpl. GaImpl makes 24 spawn attempts, 0.1 seconds
 * apart. Each enemy_st3_ga it spawns is placed at a random point and given sprite 0 as its target
 * through SetDest.
 */
using UnityEngine;
using System.Collections;

public class object_st3_musiyoke : CEnemyBase
{
    public GameObject m_PrefabGA;
    public tk2dSprite[] m_Light;
    Vector3 m_GaPos = Vector3.zero;
    Color m_Alpha;

    /// <summary>
    /// The original light alphas, which are the goals of the fade-in.
    /// </summary>
    float[] m_defaultAlpha = new float[2];
	// Use this for initialization
	void Start()
    {
        InitEnemy(false, 60, 0);
        m_Light[0].gameObject.SetActive(true);
        m_Light[1].gameObject.SetActive(true);

        m_defaultAlpha[0] = m_Light[0].color.a;
        m_defaultAlpha[1] = m_Light[1].color.a;

        m_Alpha = m_Light[0].color;
        m_Alpha.a = 0;
        m_Light[0].color = m_Alpha;
        m_Alpha = m_Light[1].color;
        m_Alpha.a = 0;
        m_Light[1].color = m_Alpha;
        StartCoroutine(MusiyokeImpl());
    }

    IEnumerator MusiyokeImpl()
    {
        bool bRun = true;
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            // bRun makes sure LightImpl starts only once, though this loop goes on polling.
            if (bRun == true && m_Player != null && m_Transform != null)
            {
                if (m_Transform.position.y < 2)
                {
                    bRun = false;
                    StartCoroutine(LightImpl());
                }
            }
        }
    }

    IEnumerator LightImpl()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 24; ++i)
        {

            m_Alpha = m_Light[0].color;
            // Step i sets alpha to i/24 of the original value. Because i runs from 0 to 23, the
            // last step leaves it at 23/24.
            m_Alpha.a = (m_defaultAlpha[0] / 24) * i;
            m_Light[0].color = m_Alpha;
            m_Alpha = m_Light[1].color;
            m_Alpha.a = (m_defaultAlpha[1] / 24) * i;
            m_Light[1].color = m_Alpha;
            yield return new WaitForSeconds(0.041666666f);
        }
        m_EnemyInfoList[0].m_thisGameObject.GetComponent<tk2dSpriteAnimator>().Play();
        m_EnemyInfoList[1].m_thisGameObject.GetComponent<tk2dSpriteAnimator>().Play();

        StartCoroutine(GaImpl());
    }

    IEnumerator GaImpl()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 24; ++i)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject ga;
            // Stage level 0 spawns only when the shared counter in slot 298 of
            // m_AppearCheckEnemyList is even, so starting from 0 it spawns on every other attempt,
            // 12 of 24. The counter sits on the ground object, so it carries on across lamps.
            if (CGameSystem.Instance.m_nStageLevel == 0)
            {
                if (CGameSystem.Instance.m_Ground.m_AppearCheckEnemyList[298] % 2 == 0)
                {
                    m_GaPos.Set(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(-1.5f, 1.5f), 0);
                    ga = Instantiate(m_PrefabGA, m_GaPos, m_PrefabGA.transform.rotation) as GameObject;
                    ga.GetComponent<enemy_st3_ga>().SetDest(m_nZOrder, m_EnemyInfoList[0].m_Transform);
                }
                CGameSystem.Instance.m_Ground.m_AppearCheckEnemyList[298]++;
            }
            else if (CGameSystem.Instance.m_nStageLevel == 1)
            {
                // Stage level 1 skips every fourth attempt, when the counter is a multiple of 4.
                // Starting from 0 this gives 18 spawns out of 24.
                if (CGameSystem.Instance.m_Ground.m_AppearCheckEnemyList[298] % 4 != 0)
                {
                    m_GaPos.Set(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(-1.5f, 1.5f), 0);
                    ga = Instantiate(m_PrefabGA, m_GaPos, m_PrefabGA.transform.rotation) as GameObject;
                    ga.GetComponent<enemy_st3_ga>().SetDest(m_nZOrder, m_EnemyInfoList[0].m_Transform);
                }
                CGameSystem.Instance.m_Ground.m_AppearCheckEnemyList[298]++;
            }
            else
            {
                // Any other stage level spawns on every attempt and leaves the counter untouched.
                m_GaPos.Set(UnityEngine.Random.Range(-3.5f, 3.5f), UnityEngine.Random.Range(-1.5f, 1.5f), 0);
                ga = Instantiate(m_PrefabGA, m_GaPos, m_PrefabGA.transform.rotation) as GameObject;
                ga.GetComponent<enemy_st3_ga>().SetDest(m_nZOrder, m_EnemyInfoList[0].m_Transform);
            }
        }
    }
}
