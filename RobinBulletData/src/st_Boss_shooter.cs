/*
 * Starts a boss's bullet pattern when enabled: all CEnemyShooter components on the object are
 * disabled and numbered, one is chosen by stage level and started, and LoopAttack can restart it
 * on a timer.
 */
using UnityEngine;
using System.Collections;

public class st_Boss_shooter : MonoBehaviour {

    public bool m_bLoop;
    public float m_fCheckTime;
    CEnemyShooter[] m_Shooters;
    CEnemyShooter m_Shooter;

    // Use this for initialization
    void OnEnable()
    {
        // Tutorial mode sets the shared stage level to 2, which takes the third-shooter branch
        // below.
        if (CGameSystem.Instance.m_IsTutorialMode == true)
            CGameSystem.Instance.m_nStageLevel = 2;

        m_Shooters = GetComponents<CEnemyShooter>();
        if (m_Shooters != null)
        {
            for (int i = 0; i < m_Shooters.Length; ++i)
            {
                m_Shooters[i].enabled = false;
                m_Shooters[i].m_nIndex = i;
            }

            // With several shooters, stage level picks one: 0 the first, 1 the second, anything
            // else the third, or the last one when there are fewer.
            if (m_Shooters.Length > 1)
            {
                if (CGameSystem.Instance.m_nStageLevel == 0)
                    m_Shooter = m_Shooters[0];
                else if (CGameSystem.Instance.m_nStageLevel == 1)
                    m_Shooter = m_Shooters[1];
                else
                    m_Shooter = m_Shooters[Mathf.Min(2, m_Shooters.Length - 1)];
                m_Shooter.enabled = true;
                m_Shooter.StartAttack();
            }
            else if (m_Shooters.Length == 1)
            {
                m_Shooter = m_Shooters[0];
                m_Shooter.enabled = true;
                m_Shooter.StartAttack();
            }
        }

        if (m_bLoop)
            StartCoroutine(LoopAttack());
    }

    /// <summary>
    /// The first restart comes m_fCheckTime seconds after enabling, and each restart stops the
    /// shooter's running coroutines before starting it again; when no shooter was found, it does
    /// nothing.
    /// </summary>
    IEnumerator LoopAttack()
    {
        while (true)
        {
            yield return new WaitForSeconds(m_fCheckTime);
            if (m_Shooter != null)
            {
                m_Shooter.StopAllCoroutines();
                m_Shooter.StartAttack();
            }
        }
    }
}
