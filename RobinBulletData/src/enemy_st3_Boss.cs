/*
 * Runs a three-part stage boss: each health phase is carried by one child in obj, and that child's
 * collider, shooters and animations go live when its phase begins. Start sets the phase thresholds
 * and a three-way score split, then keeps all colliders off through a five-second entrance. After
 * that it picks a shooter on obj[0] by stage level and starts LoopAttackImpl and the
 * EnemyAnimation poll. EnemyAnimation moves to obj[1] and then obj[2] as health crosses nCheckHP1
 * and nCheckHP2, and EnemyDie pays the last share. m_Shooter is shared: each phase change replaces
 * it, and LoopAttackImpl restarts whichever shooter is current.
 */
using UnityEngine;
using System.Collections;

public class enemy_st3_Boss : CEnemyBase
{
    public int _health = 100;
    public int m_nDirectionMax;
    public int m_nDirection;
    public tk2dSpriteAnimation animat;
    public tk2dSpriteAnimator[] _animator;
    public int _action;
    public GameObject[] obj;
    int m_nPhaseGuard = 0;
    bool trans;
    /// <summary>
    /// Clip table copied from animat in Start; every Play call in this class indexes into it, so it
    /// must hold at least 41 clips.
    /// </summary>
    tk2dSpriteAnimationClip[] anim;
    int[] spriteList;
    CEnemyShooter[] m_Shooters;
    /// <summary>
    /// Shooter that is firing now; the phase changes reassign it and LoopAttackImpl restarts it.
    /// </summary>
    CEnemyShooter m_Shooter;

    /// <summary>
    /// Health at or below which phase two begins, counted down from full health.
    /// </summary>
    int nCheckHP1;
    /// <summary>
    /// Health at or below which phase three begins, taken as an absolute value.
    /// </summary>
    int nCheckHP2;
    /// <summary>
    /// Score split into three payouts, one per defeated part.
    /// </summary>
    int[] m_nScoreStep = new int[3];

    IEnumerator Start()
    {

        // Phase one lasts m_nHealthStep[0] damage: with 1000 health and a step of 300, phase two
        // starts at 700. The thresholds are read before InitEnemy runs.
        nCheckHP1 = m_nHealth - m_nHealthStep[0];
        nCheckHP2 = m_nHealthStep[2];

        // In multiplayer the health and both thresholds come from CGameData, and nCheckHP1 is
        // again full HP minus the first step.
        if (CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
        {
            m_nHealth = (int)Singleton<CGameData>.Instance.m_nBossHP;
            nCheckHP1 = (int)(Singleton<CGameData>.Instance.m_nBossHP - Singleton<CGameData>.Instance.m_nBossHP1);
            nCheckHP2 = (int)Singleton<CGameData>.Instance.m_nBossHP2;
        }

        InitEnemy(false, 0, 0);

        // With m_nScore 1000 the shares are 280, 330 and 390; the last share is a remainder, so
        // truncation never loses points.
        m_nScoreStep[0] = (int)(m_nScore * 0.28f);
        m_nScoreStep[1] = (int)(m_nScore * 0.33f);
        m_nScoreStep[2] = m_nScore - m_nScoreStep[0] - m_nScoreStep[1];

        // Passes both thresholds to the UI along with the boss.
        CGameUI.Instance.BossMode(this, nCheckHP1, nCheckHP2);

        m_fBulletVelocity = 1.2f;
        anim = animat.clips;

        // No part can be hit during the entrance. obj[0] is enabled after the wait, obj[1] at
        // phase two and obj[2] at phase three.
        obj[0].collider2D.enabled = false;
        obj[1].collider2D.enabled = false;
        obj[2].collider2D.enabled = false;

        // The phase-three part stays hidden until EnemyAnimation activates it.
        obj[2].SetActive(false);

		//5초 후 등장
        yield return new WaitForSeconds(5);

        m_Shooters = obj[0].GetComponents<CEnemyShooter>();
        if (m_Shooters != null)
        {
            for (int i = 0; i < m_Shooters.Length; ++i)
            {
                // Each shooter's m_nIndex is its position in the component array.
                m_Shooters[i].m_nIndex = i;
            }
            if (m_Shooters.Length >= 1)
            {
                // Stage level 0 uses shooter 0, level 1 uses shooter 1, and any other level uses
                // shooter 2, so that part needs that many shooters.
                if (CGameSystem.Instance.m_nStageLevel == 0)
                {
                    m_Shooter = m_Shooters[0];
                }
                else if (CGameSystem.Instance.m_nStageLevel == 1)
                {
                    m_Shooter = m_Shooters[1];
                }
                else
                {
                    m_Shooter = m_Shooters[2];
                }


                m_Shooter.StartAttack();
                // Stopping by name matches the string-based start, so a running loop is replaced
                // and its 36-second timer starts over.
                StopCoroutine("LoopAttackImpl");
                StartCoroutine("LoopAttackImpl", 36);
            }
        }

        //등장 완료
        obj[0].collider2D.enabled = true;
        // obj[0] becomes hittable here, and health polling starts at 0.1-second steps only once
        // the entrance is over.
        StartCoroutine(EnemyAnimation(0.1f));
    }

    /// <summary>
    /// Every delay seconds it stops the current shooter's coroutines and restarts its attack. It
    /// reads m_Shooter on each pass, so after a phase swap it drives the new shooter. It loops
    /// until stopped by name.
    /// </summary>
    IEnumerator LoopAttackImpl(float delay)
    {
        for (; ; )
        {
            yield return new WaitForSeconds(delay);
            if (m_Shooter != null)
            {
                m_Shooter.StopAllCoroutines();
                m_Shooter.StartAttack();
            }
        }
    }

    /// <summary>
    /// Plays a light-up clip for _action values 1 to 4 and then sets _action to -1, so each request
    /// plays only once. Any other value plays nothing. EnemyAnimation calls it on every poll.
    /// </summary>
    void mouse_fire()
    {
        //상.하(빨간불 들어옴)
        if (_action == 1)
        {
            _action = -1;
            _animator[0].Play(anim[6]);
            _animator[1].Play(anim[6]);
        }
        //상.하(파란불 들어옴)
        else if (_action == 2)
        {
            _action = -1;
            _animator[0].Play(anim[7]);
            _animator[1].Play(anim[7]);
        }
        //우.좌(빨간불 들어옴)
        else if (_action == 3)
        {
            _action = -1;
            _animator[2].Play(anim[8]);
        }
        //우.좌(파란불 들어옴)
        else if (_action == 4)
        {
            _action = -1;
            _animator[2].Play(anim[9]);
        }

        if (trans)
        {
            trans = false;
        }


    }

    /// <summary>
    /// Final defeat: it pays the third score share, clears bullets, plays explosion 2 and the death
    /// sounds, shows amber slot 2 and tells the ground to wait 9 seconds.
    /// </summary>
    protected override void EnemyDie(CFighter.PLAYER_TYPE playerType)
    {
        // Score and kill count go only to player one, and only while that fighter is alive.
        if (CGameSystem.Instance.m_Fighter1P.m_bAlive)
        {
            CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[2]);
            Singleton<CGameData>.Instance.m_1P.AddKillCount();

        }
        CGameSystem.Instance.DestroyAllBullet(true);
        if (m_Explosion != null)
        {
            Instantiate(m_Explosion[2], m_Transform.position, m_Explosion[2].transform.rotation);
        }
        for (int i = 0; i < m_AudioClipDie.Length; ++i)
        {
            CGameSystem.Instance.PlayAudio(m_AudioClipDie[i], 0.7f);
        }

        // CheckAmber decides whether slot 2's increment goes to the big or the small count; both
        // counts are then shown.
        if (CGameSystem.Instance.m_Fighter1P.CheckAmber())
        {
            m_nBossAmberBig[2] += m_nAmberVariable[2];
        }
        else
        {
            m_nBossAmberSmall[2] += m_nAmberVariable[2];
        }
        CGameSystem.Instance.m_AmberManager.Show(null, m_Transform.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder, m_nBossAmberSmall[2], m_nBossAmberBig[2], 0, 0);

        CGameSystem.Instance.m_Ground.WaitNext(9f);

    }

    /// <summary>
    /// Polls the health thresholds every frameRate seconds. m_nPhaseGuard is the phase guard: 0 for phase
    /// one, 1 for phase two, and -1 while a transition runs, so each transition fires only once.
    /// </summary>
    IEnumerator EnemyAnimation(float frameRate)
    {
        for (; ; )
        {
            mouse_fire();
            // Damage large enough to skip straight past nCheckHP2 runs phase two first, then phase
            // three on a later check.
            if (m_nHealth <= nCheckHP1 && m_nPhaseGuard == 0)
            {

                // Phase one to two: bullets are cleared, amber slot 0 and score share 0 are paid,
                // and explosion 0 plays.
                CGameSystem.Instance.DestroyAllBullet(true);
                if (CGameSystem.Instance.m_Fighter1P.CheckAmber())
                {
                    m_nBossAmberBig[0] += m_nAmberVariable[0];
                }
                else
                {
                    m_nBossAmberSmall[0] += m_nAmberVariable[0];
                }
                CGameSystem.Instance.m_AmberManager.Show(null, m_Transform.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder, m_nBossAmberSmall[0], m_nBossAmberBig[0], 0, 0);

                Instantiate(m_Explosion[0], m_Transform.position, m_Explosion[0].transform.rotation);
                if (CGameSystem.Instance.m_Fighter1P.m_bAlive)
                {
                    CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[0]);
                }
                for (int i = 0; i < m_AudioClipStep1.Length; ++i)
                {
                    CGameSystem.Instance.PlayAudio(m_AudioClipStep1[i], 0.7f);
                }

                m_nPhaseGuard = -1;
                // The phase-one part is hidden and its damaged animations start, and only then
                // does obj[1] become hittable.
                obj[0].SetActive(false);
                _animator[0].Play(anim[4]);
                _animator[1].Play(anim[5]);



                obj[1].collider2D.enabled = true;

                // Stops the phase-one shooter before m_Shooter is reassigned, since LoopAttackImpl
                // only reaches the current one.
                m_Shooter.StopAllCoroutines();
                m_Shooters = obj[1].GetComponents<CEnemyShooter>();
                if (m_Shooters != null)
                {
                    for (int i = 0; i < m_Shooters.Length; ++i)
                    {
                        m_Shooters[i].m_nIndex = i;
                    }
                    if (m_Shooters.Length >= 1)
                    {
                        if (CGameSystem.Instance.m_nStageLevel == 0)
                        {
                            m_Shooter = m_Shooters[0];
                        }
                        else if (CGameSystem.Instance.m_nStageLevel == 1)
                        {
                            m_Shooter = m_Shooters[1];
                        }
                        else
                        {
                            m_Shooter = m_Shooters[2];
                        }
                        m_Shooter.StartAttack();
                        StopCoroutine("LoopAttackImpl");
                        StartCoroutine("LoopAttackImpl", 36);
                    }
                }

                // Re-arms the guard so that the phase-three check can fire on a later poll.
                m_nPhaseGuard = 1;
            }
            else if (m_nHealth <= nCheckHP2 && m_nPhaseGuard == 1)
            {
                // Phase two to three: it pays score share 1, swaps obj[1] for obj[2], plays
                // explosion 1 and pays amber slot 1.
                CGameSystem.Instance.DestroyAllBullet(true);
                if (CGameSystem.Instance.m_Fighter1P.m_bAlive)
                {
                    CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[1]);
                }
                // The guard is never set back after this, so no further transition runs; later
                // polls only call mouse_fire.
                m_nPhaseGuard = -1;
                obj[1].SetActive(false);
                obj[2].SetActive(true);

                Instantiate(m_Explosion[1], m_Transform.position, m_Explosion[1].transform.rotation);

                if (CGameSystem.Instance.m_Fighter1P.CheckAmber())
                {
                    m_nBossAmberBig[1] += m_nAmberVariable[1];
                }
                else
                {
                    m_nBossAmberSmall[1] += m_nAmberVariable[1];
                }
                CGameSystem.Instance.m_AmberManager.Show(null, m_Transform.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder, m_nBossAmberSmall[1], m_nBossAmberBig[1], 0, 0);

                for (int i = 0; i < m_AudioClipStep2.Length; ++i)
                {
                    CGameSystem.Instance.PlayAudio(m_AudioClipStep2[i], 0.7f);
                }

                m_Shooter.StopAllCoroutines();
                m_Shooters = obj[2].GetComponents<CEnemyShooter>();
                if (m_Shooters != null)
                {
                    for (int i = 0; i < m_Shooters.Length; ++i)
                    {
                        m_Shooters[i].m_nIndex = i;
                    }
                    if (m_Shooters.Length >= 1)
                    {
                        if (CGameSystem.Instance.m_nStageLevel == 0)
                        {
                            m_Shooter = m_Shooters[0];
                        }
                        else if (CGameSystem.Instance.m_nStageLevel == 1)
                        {
                            m_Shooter = m_Shooters[1];
                        }
                        else
                        {
                            m_Shooter = m_Shooters[2];
                        }
                        m_Shooter.StartAttack();
                        StopCoroutine("LoopAttackImpl");
                        StartCoroutine("LoopAttackImpl", 36);
                    }
                }

                // obj[2] becomes hittable only after its shooter is running.
                obj[2].collider2D.enabled = true;
                // These calls need at least 15 animators. Each animator gets a fixed clip from the
                // table.
                _animator[2].Play(anim[20]);
                _animator[3].Play(anim[23]);

                _animator[4].Play(anim[40]);

                _animator[5].Play(anim[32]);
                _animator[6].Play(anim[33]);
                _animator[7].Play(anim[34]);
                _animator[8].Play(anim[35]);
                _animator[9].Play(anim[36]);
                _animator[10].Play(anim[37]);
                _animator[11].Play(anim[39]);
                _animator[12].Play(anim[38]);

                _animator[13].Play(anim[28]);
                _animator[14].Play(anim[29]);
            }

            // frameRate sets how quickly a health drop is noticed.
            yield return new WaitForSeconds(frameRate);
        }
    }

}
