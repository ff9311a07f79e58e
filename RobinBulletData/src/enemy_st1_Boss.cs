/*
 * Runs a two-phase boss whose CEnemyShooter components are picked by m_nLevel (0 to 2) in phase
 * one and by m_nLevel + 3 in phase two. Start sets the health threshold, keeps the collider and
 * shooters off, and starts two coroutines. BulletImpl waits through a 4.3 s intro, then loops arm
 * clips and timed arm bursts and waits for Restart; EnemyAnimation drives clips, legs and
 * foot-event bullets on each tick. When health reaches nCheckHP1, EnemyAnimation stops the
 * phase-one coroutines, starts StartPhase2 and swaps in damaged parts, and EnemyDie later pays out
 * the rest of the score.
 */
using UnityEngine;
using System.Collections;

public class enemy_st1_Boss : CEnemyBase {
    #region Variable

    public GameObject Arm_Back;
    public GameObject Arm_Front;
    public GameObject Arm_Damage;
    public GameObject Head_Damage;
    public GameObject Head_Default;
    public GameObject Head_Turn;
    public GameObject arm_tr_L;
    public GameObject arm_tr_R;
    public Transform m_ExplosionTransform;

    public tk2dSpriteAnimation animat;
    public tk2dSpriteAnimator[] _animator;

    public int[] m_nScoreSte;


    public int _action;
    public bool Stop;

    int m_nClipToggle;
    CEnemyShooter[] m_ShooterList;
    int m_nLevel;

    int[] m_nScoreStep = new int[2];

    bool m_bRestart;

    int nCheckHP1;
    int nCheckHP2;

    bool m_bFootRun;
    bool m_bOnce;
    #endregion

    #region Function

    void Start()
    {
        // Phase two starts when health reaches this value, which is the starting health less the
        // first health step; for example, 1000 health and a step of 300 give a threshold of 700.
        nCheckHP1 = m_nHealth - m_nHealthStep[0];

        // In multi-play, both the health and the threshold come from shared game data instead, and
        // the threshold is m_nBossHP less m_nBossHP1.
        if (CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
        {
            m_nHealth = (int)Singleton<CGameData>.Instance.m_nBossHP;
            nCheckHP1 = (int)(Singleton<CGameData>.Instance.m_nBossHP - Singleton<CGameData>.Instance.m_nBossHP1);
        }

        m_fDestroyPosTop = 9f;

        m_nLevel = CGameSystem.Instance.m_nStageLevel;
        // Capping the level at 2 keeps m_ShooterList[m_nLevel] within the first three shooters and
        // m_nLevel + 3 within the next three.
        if (m_nLevel > 2)
        {
            m_nLevel = 2;
        }

        InitEnemy(false, 0, 0);
        CGameUI.Instance.BossMode(this, nCheckHP1);

        // Score is split 40/60 between the phase change and death. With m_nScore 1005 the steps
        // are 402 and 603; the second is taken by subtraction, so the two always add up to
        // m_nScore despite truncation.
        m_nScoreStep[0] = (int)((float)m_nScore * 0.4f);
        m_nScoreStep[1] = m_nScore - m_nScoreStep[0];

        m_Collider.enabled = false;

        // Shooters are numbered in component order and left disabled; attacks are begun by direct
        // StartAttack calls.
        m_ShooterList = GetComponents<CEnemyShooter>();
        for (int i = 0; i < m_ShooterList.Length; ++i)
        {
            m_ShooterList[i].m_nIndex = i;
            m_ShooterList[i].enabled = false;
        }

        Arm_Front.SetActive(true);
        Arm_Back.SetActive(false);
        Arm_Damage.SetActive(false);
        Head_Default.SetActive(true);
        Head_Turn.SetActive(false);
        Head_Damage.SetActive(false);

        // EnemyAnimation is started from an IEnumerator, so it cannot be stopped by name.
        // BulletImpl is started by name, so the phase change can end it with StopCoroutine and the
        // name BulletImpl.
        StartCoroutine(EnemyAnimation(0.05f));
        StartCoroutine("BulletImpl");

        // Sequences 12 to 25 are exactly the ones the ArmBullet coroutines and their left and
        // right helpers start by index; before the first StartAttack, their wait index is set to
        // -2 and their delay to 0.
        for (int i = 12; i <= 25; i++)
        {
            m_ShooterList[m_nLevel].m_BulletSequence[i].m_nWaitSequenceIndex = -2;
            m_ShooterList[m_nLevel].m_BulletSequence[i].m_fSequenceDelay = 0f;
        }
        m_ShooterList[m_nLevel].StartAttack();
    }

    /// <summary>
    /// One pass of the loop takes 12 s of waits (1 + 1 + 2 + 1 + 3 + 2.5 + 1 + 0.5), then holds
    /// until Restart sets m_bRestart.
    /// </summary>
    IEnumerator BulletImpl()
    {
        yield return new WaitForSeconds(4.3f);
        m_bFootRun = true;
        m_Collider.enabled = true;

        while (true)
        {
            _animator[0].Play(animat.clips[0]);
            _animator[1].Play(animat.clips[0]);
            yield return new WaitForSeconds(1.0f);

            StartCoroutine("ArmBullet1");
            yield return new WaitForSeconds(1.0f);

            _animator[0].Play(animat.clips[1]);
            _animator[1].Play(animat.clips[1]);
            yield return new WaitForSeconds(2.0f);

            _animator[0].Play(animat.clips[0]);
            _animator[1].Play(animat.clips[0]);
            yield return new WaitForSeconds(1f);

            // ArmBullet2's two helpers finish 2.3 s and 2.5 s after it starts, inside the 3 s wait
            // that follows.
            StartCoroutine("ArmBullet2");
            yield return new WaitForSeconds(3.0f);

            _animator[0].Play(animat.clips[1]);
            _animator[1].Play(animat.clips[1]);
            yield return new WaitForSeconds(2.5f);

            _animator[0].Play(animat.clips[0]);
            _animator[1].Play(animat.clips[0]);
            yield return new WaitForSeconds(1f);

            StartCoroutine("ArmBullet3");
            yield return new WaitForSeconds(0.5f);

            _animator[0].Play(animat.clips[1]);
            _animator[1].Play(animat.clips[1]);

            // Polled each frame, so the shooter is restarted only after Restart has been called.
            while (!m_bRestart)
                yield return null;
            
            m_bRestart = false;

            m_ShooterList[m_nLevel].StopAllCoroutines();

            // On the first restart only, every sequence delay of at least 4.3 s is cut by 4.3 s,
            // the length of the intro wait that later passes skip; a delay of 5.0 becomes 0.7,
            // while 3.0 is left alone.
            if (m_bOnce == false)
            {
                m_bOnce = true;

                for (int i = 0; i < m_ShooterList[m_nLevel].m_BulletSequence.Length; i++)
                {
                    if (m_ShooterList[m_nLevel].m_BulletSequence[i].m_fSequenceDelay >= 4.3f)
                        m_ShooterList[m_nLevel].m_BulletSequence[i].m_fSequenceDelay -= 4.3f;
                }

            }

            m_ShooterList[m_nLevel].StartAttack();
        }
    }

    /// <summary>
    /// Releases the wait at the end of a BulletImpl pass; several calls before that point count as
    /// one.
    /// </summary>
    public void Restart()
    {
        m_bRestart = true;
    }

    IEnumerator ArmBullet1()
    {
        m_ShooterList[m_nLevel].StartAttack(12);
        yield return new WaitForSeconds(0.5f);
        m_ShooterList[m_nLevel].StartAttack(19);
    }

    /// <summary>
    /// Runs both arm helpers concurrently, with the right one starting 0.5 s after the left.
    /// </summary>
    IEnumerator ArmBullet2()
    {
        StartCoroutine("LeftArmBullet2");
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("RightArmBullet2");
    }

    IEnumerator LeftArmBullet2()
    {
        m_ShooterList[m_nLevel].StartAttack(20);
        yield return new WaitForSeconds(0.1f);
        m_ShooterList[m_nLevel].StartAttack(21);
        yield return new WaitForSeconds(1.6f);
        m_ShooterList[m_nLevel].StartAttack(22);
        yield return new WaitForSeconds(0.3f);
        m_ShooterList[m_nLevel].StartAttack(23);
        yield return new WaitForSeconds(0.3f);
        m_ShooterList[m_nLevel].StartAttack(24);
    }

    IEnumerator RightArmBullet2()
    {
        m_ShooterList[m_nLevel].StartAttack(13);
        yield return new WaitForSeconds(0.3f);
        m_ShooterList[m_nLevel].StartAttack(14);
        yield return new WaitForSeconds(0.6f);
        m_ShooterList[m_nLevel].StartAttack(15);
        yield return new WaitForSeconds(0.5f);
        m_ShooterList[m_nLevel].StartAttack(16);
        yield return new WaitForSeconds(0.6f);
        m_ShooterList[m_nLevel].StartAttack(17);
    }

    IEnumerator ArmBullet3()
    {
        m_ShooterList[m_nLevel].StartAttack(18);
        yield return null;
        m_ShooterList[m_nLevel].StartAttack(25);
        yield return null;
    }

    /// <summary>
    /// Loops the phase-two shooter: start its attack, let it run 23 s, stop it, then start again;
    /// nothing in this class stops this coroutine once the phase change has started it.
    /// </summary>
    IEnumerator StartPhase2()
    {
        while (true)
        {
            m_ShooterList[m_nLevel + 3].StartAttack();
            yield return new WaitForSeconds(23f);
            m_ShooterList[m_nLevel + 3].StopAllCoroutines();
        }
    }

    /// <summary>
    /// m_nClipToggle toggles between 0 and -1 so each arm and turn clip pair plays once per _action change
    /// and is not restarted every frame.
    /// </summary>
    void Fire()
    {

        if (_action == 1 && m_nClipToggle == 0) // Normal
        {
            m_nClipToggle = -1;
            _animator[0].Play(animat.clips[0]);
            _animator[1].Play(animat.clips[0]);
        }
        else if (_action == 2 && m_nClipToggle == -1)
        {
            m_nClipToggle = 0;
            _animator[0].Play(animat.clips[1]);
            _animator[1].Play(animat.clips[1]);
        }


        // This pair shares m_nClipToggle with the pair above, so after _action 1 sets it to -1,
        // _action 3 plays nothing until _action 2 or 4 sets it back to 0.
        if (_action == 3 && m_nClipToggle == 0) // Turn
        {
            m_nClipToggle = -1;
            _animator[4].Play(animat.clips[2]);
            _animator[5].Play(animat.clips[2]);
        }
        else if (_action == 4 && m_nClipToggle == -1)
        {
            m_nClipToggle = 0;
            _animator[4].Play(animat.clips[3]);
            _animator[5].Play(animat.clips[3]);
        }
    }

    IEnumerator Move_Leg()
    {
        _animator[6].Play(animat.clips[6]);
        _animator[7].Play(animat.clips[7]);
        _animator[8].Play(animat.clips[8]);

        yield return new WaitForSeconds(1.0f);

        _animator[9].Play(animat.clips[6]);
        _animator[10].Play(animat.clips[7]);
        _animator[11].Play(animat.clips[8]);
    }

    void Stop_Leg()
    {
        _animator[6].Stop();
        _animator[7].Stop();
        _animator[8].Stop();

        _animator[9].Stop();
        _animator[10].Stop();
        _animator[11].Stop();
    }

    /// <summary>
    /// Handles death here without calling the base EnemyDie. The 1P fighter, if alive, gets a kill
    /// and the 60% score step; then bullets are cleared, the death explosion and sounds play, amber
    /// is added and shown, and the ground is told WaitNext(9).
    /// </summary>
    protected override void EnemyDie(CFighter.PLAYER_TYPE playerType)
    {
        if (CGameSystem.Instance.m_Fighter1P.m_bAlive == true)
        {
            Singleton<CGameData>.Instance.m_1P.AddKillCount();
            CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[1]);
        }

        CGameSystem.Instance.DestroyAllBullet(true);

        // m_Explosion needs at least two entries: index 0 is used at the phase change and index 1
        // here.
        if (m_Explosion != null)
            Instantiate(m_Explosion[1], m_ExplosionTransform.position, m_Explosion[1].transform.rotation);

        for (int i = 0; i < m_AudioClipDie.Length; ++i)
            CGameSystem.Instance.PlayAudio(m_AudioClipDie[i]);
        if (CGameSystem.Instance.m_Fighter1P.CheckAmber())
            m_nBossAmberBig[1] += m_nAmberVariable[1];
        else
            m_nBossAmberSmall[1] += m_nAmberVariable[1];
        CGameSystem.Instance.m_AmberManager.Show(null, m_ExplosionTransform.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder, m_nBossAmberSmall[1], m_nBossAmberBig[1]);

        CGameSystem.Instance.m_Ground.WaitNext(9);
    }

    /// <summary>
    /// Each tick calls Fire, then walks or stops the legs, then checks for the phase change; a
    /// walking tick lasts about 1.05 s because of its 1 s wait, and a stopped tick lasts 0.05 s.
    /// </summary>
    IEnumerator EnemyAnimation(float frameRate)
    {
        int nPhaseGuard = 0;

        while (true)
        {
            Fire();

            if (Stop)
            {
                Stop_Leg();
            }
            else
            {
                _animator[6].Play(animat.clips[6]);
                // The handler is replaced, not added, on each walking tick, and it reads m_nHealth
                // when the event fires. Above nCheckHP1 it starts sequence 33 on the phase-one
                // shooter; otherwise it starts sequence 37 on the phase-two shooter.
                _animator[6].AnimationEventTriggered = (arg1, arg2, arg3) => {
                    if (m_bFootRun)
                    {
                        if (m_nHealth > nCheckHP1)
                            m_ShooterList[m_nLevel].StartAttack(33);
                        else
                            m_ShooterList[m_nLevel + 3].StartAttack(37);
                    }
                };
                _animator[7].Play(animat.clips[7]);
                _animator[8].Play(animat.clips[8]);
                yield return new WaitForSeconds(1.0f);
                _animator[9].Play(animat.clips[6]);
                // Same as above for the second leg set, with sequences 34 and 38.
                _animator[9].AnimationEventTriggered = (arg1, arg2, arg3) => {
                    if (m_bFootRun)
                    {
                        if (m_nHealth > nCheckHP1)
                            m_ShooterList[m_nLevel].StartAttack(34);
                        else
                            m_ShooterList[m_nLevel + 3].StartAttack(38);
                    }
                };
                _animator[10].Play(animat.clips[7]);
                _animator[11].Play(animat.clips[8]);
            }

            // nPhaseGuard blocks a second phase change; this runs once when health crosses the threshold.
            if (m_nHealth <= nCheckHP1 && nPhaseGuard == 0)
            {
                Instantiate(m_Explosion[0], m_ExplosionTransform.position, m_Explosion[0].transform.rotation);
                if (CGameSystem.Instance.m_Fighter1P.CheckAmber())
                    m_nBossAmberBig[0] += m_nAmberVariable[0];
                else
                    m_nBossAmberSmall[0] += m_nAmberVariable[0];
                CGameSystem.Instance.m_AmberManager.Show(null, m_ExplosionTransform.position, m_nDefaultZOrder + 2 + m_nDefaultMinZorder, m_nBossAmberSmall[0], m_nBossAmberBig[0]);

                CGameSystem.Instance.DestroyAllBullet(true);

                for (int i = 0; i < m_AudioClipStep1.Length; ++i)
                    CGameSystem.Instance.PlayAudio(m_AudioClipStep1[i]);

                if (CGameSystem.Instance.m_Fighter1P.m_bAlive == true)
                {
                    // Pays the 40% score step to the 1P fighter if alive, without the kill count
                    // that EnemyDie adds.
                    CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[0]);
                }

                // Cleared here, but the next walking tick assigns them again, and with health now
                // at or below nCheckHP1 they fire sequences 37 and 38 from the phase-two shooter.
                _animator[6].AnimationEventTriggered = null;
                _animator[9].AnimationEventTriggered = null;

                GetComponent<Animator>().CrossFade("st01_Boss_idle", 0.5f);
                // Stopping by name works because each of these was started by name; the shooter's
                // own sequences are stopped separately below.
                StopCoroutine("BulletImpl");
                StopCoroutine("ArmBullet1");
                StopCoroutine("ArmBullet2");
                StopCoroutine("LeftArmBullet2");
                StopCoroutine("RightArmBullet2");
                StopCoroutine("ArmBullet3");
                m_ShooterList[m_nLevel].StopAllCoroutines();
                StartCoroutine("StartPhase2");

                nPhaseGuard = -1;
                Head_Default.SetActive(false);
                Head_Damage.SetActive(true);
                Arm_Front.SetActive(false);
                Arm_Damage.SetActive(true);

                // Animators 14 and 15 play clip 13; when 15 finishes, both arm_tr objects are
                // hidden and Arm_Back is shown.
                _animator[14].Play(animat.clips[13]);
                _animator[15].Play(animat.clips[13]);

                _animator[15].AnimationCompleted = (a, b) =>
                {
                    arm_tr_L.SetActive(false);
                    arm_tr_R.SetActive(false);
                    Arm_Back.SetActive(true);
                };
            }

            yield return new WaitForSeconds(frameRate);
        }
    }

    #endregion
}
