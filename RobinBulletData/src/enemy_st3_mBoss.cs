/*
 * Mid-boss: in multiplayer it takes its health from CGameData, and it adds 100 amber and enters
 * boss mode without phase thresholds. It shows its entrance part obj[1] and plays the appear clip.
 * When the clip completes it swaps to obj[0], starts the idle state and becomes hittable.
 * BossCheck then waits for the ground to scroll past a set position, after which it drives the
 * exit.
 */
using UnityEngine;
using System.Collections;

public class enemy_st3_mBoss : CEnemyBase
{
	public int m_nDirectionMax;
	public int m_nDirection;
	public tk2dSpriteAnimation animat;
    public tk2dSpriteAnimator[] _animator;
    public GameObject[] obj;
	tk2dSpriteAnimationClip[] anim;
	public int _action;

	bool m_bStop;
    public int m_nDirectionPerFrameCount = 5;

    void Start()
    {
        if (CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
        {
            m_nHealth = (int)Singleton<CGameData>.Instance.m_nBossHP;
        }

        InitEnemy();
        m_nAmberVariable[0] += 100;

        // -1 for both thresholds gives the UI no phase marks.
        CGameUI.Instance.BossMode(this, -1, -1);

        // The main body stays hidden until the appear clip completes.
        obj[0].SetActive(false); 
        if(!obj[1].activeSelf)
        {
            obj[1].SetActive(true);
        }
        anim = animat.clips;
        _animator[10].Play(anim[4]);
        // The collider is enabled only in this callback, so the boss cannot be hit during its
        // entrance.
        _animator[10].AnimationCompleted = ((a, b) =>
        {
            obj[1].SetActive(false);
            obj[0].SetActive(true);

            GetComponent<Animator>().Play("st3_mBoss_idle");

            m_Collider.enabled = true;
        });

        for (int i = 0; i < m_AudioClipAppear.Length; ++i)
        {
            CGameSystem.Instance.PlayAudio(m_AudioClipAppear[i], 0.7f);
        }

        m_Transform.parent = null;

        m_bStop = false;
        StartCoroutine(BossCheck(1.0f / 30.0f));
    }


    public void AppearEnd()
    {
    }

    /// <summary>
    /// Plays fixed clips on fixed animators for _action values 1 to 5 and then sets _action to -1,
    /// so each request plays once.
    /// </summary>
    void mouse_fire()
	{
		//상.하(빨간불 들어옴)
		if( _action == 1 )
		{
			_action = -1;
			_animator[0].Play(anim[8]);
			_animator[1].Play(anim[8]);
		}
		//상.하(파란불 들어옴)
		else if( _action == 2 )
		{
			_action = -1;
			_animator[2].Play(anim[9]);
			_animator[3].Play(anim[10]);
		}
		else if( _action == 3 )
		{
			_action = -1;
			_animator[2].Play(anim[18]);
			_animator[3].Play(anim[19]);
		}
		//우.좌(빨간불 들어옴)
		else if( _action == 4 )
		{
			_action = -1;
			_animator[4].Play(anim[0]);
			_animator[5].Play(anim[2]);
		}
		else if( _action == 5 )
		{
			_action = -1;
			_animator[6].Play(anim[14]);
			_animator[7].Play(anim[14]);
			_animator[8].Play(anim[15]);
			_animator[9].Play(anim[15]);
		}
	}

    IEnumerator BossCheck(float frameRate)
    {
		float speedX = 0.5f;
		float speedY = 0.5f;
		int nCount = 0;

        for (; ; )
        {
            if (!m_bStop)
			{
				// Once ground layer 2 passes 3160 the scripted Animator is switched off and the
				// exit starts.
				if(CGameSystem.Instance.m_Ground.m_CurrentGroundData[2].m_Layer.m_fRealPos > 3160)
				{
					GetComponent<Animator>().enabled = false;
					m_bStop = true;
				}
			}
			if(m_bStop)
			{
				// For the first 30 ticks both speeds rise from 0.5 by 0.05, up to 2.0.
				if (nCount < 30)
				{
					nCount++;
					speedX += 0.05f;
					speedY += 0.05f;
				}
				else
				{
					// These run on every tick after the 30th, not once. speedX falls by 0.07 per
					// tick, so after about 29 more ticks the boss drifts left while still rising.
					CGameSystem.Instance.IsBoss = false;
					CGameUI.Instance.BossEnd();
					IsBoss = false;
					m_Collider.enabled = false;
					speedX -= 0.07f;
				}

				// Movement is scaled by the last frame's deltaTime, not by the 1/30-second poll
				// interval.
				m_Transform.Translate(Time.deltaTime * speedX, Time.deltaTime * speedY, 0);
			}

            yield return new WaitForSeconds(frameRate);
        }
    }
}
