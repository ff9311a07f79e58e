/*
 * Runs a mid-boss that plays an appear clip, swaps its body objects when that clip ends, and exits
 * on its own once the ground has scrolled far enough. Start takes health from shared data in
 * multi-play, enters boss mode, detaches from its parent and starts BossCheck. BossCheck polls the
 * ground position each tick; past the threshold it turns off the Animator and collider, ends boss
 * mode and drifts the boss away with growing speed.
 */
using UnityEngine;
using System.Collections;

public class enemy_st1_mBoss : CEnemyBase {
    #region Variable

    public int m_nDirectionMax;
    public int m_nDirection;

    public int m_nDirectionPerFrameCount = 5; // 몇 번 프레임마다 방향을 바꿀것인지.

    public tk2dSpriteAnimation animat;
    public tk2dSpriteAnimator[] _animator;

    public GameObject[] m_Body;

    tk2dSpriteAnimationClip[] anim;

    public int _action;

    bool m_bStop;

    #endregion

    #region Function

    void Start()
    {
        if (CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
        {
            m_nHealth = (int)Singleton<CGameData>.Instance.m_nBossHP;
        }

        InitEnemy(false, 100, 0);

        CGameUI.Instance.BossMode(this);

        m_Body[0].SetActive(false);

        if (m_Body[1].activeSelf == false)
            m_Body[1].SetActive(true);

        anim = animat.clips;

        for (int i = 0; i < m_AudioClipAppear.Length; ++i)
            CGameSystem.Instance.PlayAudio(m_AudioClipAppear[i]);

        // Animator 5 plays clip 0; on completion, m_Body[0] replaces m_Body[1] and the Animator
        // enters the idle state.
        _animator[5].Play(anim[0]);
        _animator[5].AnimationCompleted = (a, b) =>
        {
            m_Body[0].SetActive(true);
            m_Body[1].SetActive(false);
            GetComponent<Animator>().Play("st01_Mboss_idle");
        };

        m_Collider.enabled = true;

        m_Transform.parent = null;

        m_bStop = false;
        StartCoroutine(BossCheck(0.016666668f));
    }

    /// <summary>
    /// Each matched branch sets _action to -1, so the later checks in the same call fail and one
    /// call plays at most one clip set.
    /// </summary>
    void mouse_fire()
    {

        if (_action == 1) //Slash 1
        {
            _action = -1;
            _animator[0].Play(anim[4]);
            _animator[1].Play(anim[4]);
        }
        else if (_action == 2)
        {
            _action = -1;
            _animator[0].Play(anim[5]);
            _animator[1].Play(anim[5]);
        }

        if (_action == 3) //Slash 2
        {
            _action = -1;
            _animator[2].Play(anim[6]);
            _animator[3].Play(anim[6]);
        }
        else if (_action == 4)
        {
            _action = -1;
            _animator[2].Play(anim[7]);
            _animator[3].Play(anim[7]);
        }

        if (_action == 5) //Furyput
        {
            _action = -1;
            _animator[4].Play(anim[2]);
        }
        else if (_action == 6)
        {
            _action = -1;
            _animator[4].Play(anim[3]);
        }
    }

    public void AppearEnd()
    {

    }

    IEnumerator BossCheck(float frameRate)
    {

        float speed = 0.5f;

        while (true)
        {
            // m_bStop makes this exit block run only once.
            if (!m_bStop && CGameSystem.Instance.m_Ground.m_CurrentGroundData[2].m_Layer.m_fRealPos > 3306)
            {
                GetComponent<Animator>().enabled = false;
                m_bStop = true;
                m_Collider.enabled = false;
                CGameSystem.Instance.IsBoss = false;
                CGameUI.Instance.BossEnd();
                IsBoss = false;
            }

            if (m_bStop)
            {
                // Speed rises by 0.05 per tick, from 0.55 on the first tick to 1.0 by the tenth,
                // and the boss moves by that amount on both local x and y.
                speed += 0.05f;
                m_Transform.Translate(Time.deltaTime * speed, Time.deltaTime * speed, 0);
            }

            yield return new WaitForSeconds(frameRate);
        }
    }

    #endregion
}
