/*
 * A large walking enemy built from six tk2d animators. Start sets up the enemy and, in tutorial
 * mode, clears the ground's m_bAttachEnemy flag, then returns begin_Play as its coroutine.
 * begin_Play starts the animators in a staggered order. Each one replays itself when its clip
 * completes, and animators 0 to 3 also spawn a foot effect at their own foot transform. When
 * SetAniSprite finds the enemy out of the m_Func 3 move state, it removes all six completion
 * callbacks, so the replays and foot effects stop.
 */
using UnityEngine;
using System.Collections;

public class enemy_st3_zoumusi : CEnemyBase
{
    public CExplosionCtrl m_FootEffect;
    public Transform[] m_Foot;
    public int m_nDirectionMax;
    public int m_nDirection;

    public tk2dSpriteAnimator[] m_Animator;

    public bool walk = false;
    IEnumerator Start()
    {

        InitEnemy(81, 0);
        if (CGameSystem.Instance.m_IsTutorialMode == true)
        {
            CGameSystem.Instance.m_Ground.m_bAttachEnemy = false; 
        }
        // Returning begin_Play's enumerator makes Unity run it as the coroutine started for Start.
        return begin_Play();
    }

    IEnumerator begin_Play()
    {
        m_Animator[0].Play();
        // Animator 0 is paired with foot 0. Animator 2 pairs with foot 3, 1 with foot 2, and 3
        // with foot 1. Animators 4 and 5 loop without spawning effects.
        m_Animator[0].AnimationCompleted = ((a, b) =>
            {
                m_Animator[0].Play();

                GameObject.Instantiate(m_FootEffect.gameObject, m_Foot[0].position, m_FootEffect.transform.rotation);
            });

        m_Animator[2].Play();
        m_Animator[2].AnimationCompleted = ((a, b) =>
        {
            m_Animator[2].Play();

            GameObject.Instantiate(m_FootEffect.gameObject, m_Foot[3].position, m_FootEffect.transform.rotation);
        });

        // A zero-second wait still yields, so animator 4 starts at least one frame after animators
        // 0 and 2.
        yield return new WaitForSeconds(0f);
        m_Animator[4].Play();
        m_Animator[4].AnimationCompleted = ((a, b) =>
        {
            m_Animator[4].Play();
        });
        // The 0.8-second pause puts the second group of animators out of phase with the first.
        yield return new WaitForSeconds(0.8f);

        m_Animator[1].Play();
        m_Animator[1].AnimationCompleted = ((a, b) =>
        {
            m_Animator[1].Play();
            GameObject.Instantiate(m_FootEffect.gameObject, m_Foot[2].position, m_FootEffect.transform.rotation);
        });
        yield return new WaitForSeconds(0f);

        m_Animator[3].Play();
        m_Animator[3].AnimationCompleted = ((a, b) =>
        {
            m_Animator[3].Play();
            GameObject.Instantiate(m_FootEffect.gameObject, m_Foot[1].position, m_FootEffect.transform.rotation);
        });

        m_Animator[5].Play();
        m_Animator[5].AnimationCompleted = ((a, b) =>
        {
            m_Animator[5].Play();
        });
    }


    protected override void SetAniSprite(int nDirection)
    {
        if (m_Func == 3 && m_MoveCnt >= 0)
        {
        }
        else
        {
            m_Animator[0].AnimationCompleted = null;
            m_Animator[1].AnimationCompleted = null;
            m_Animator[2].AnimationCompleted = null;
            m_Animator[3].AnimationCompleted = null;
            m_Animator[4].AnimationCompleted = null;
            m_Animator[5].AnimationCompleted = null;
        }

    }
}
