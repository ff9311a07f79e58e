/*
 * Runs a boss that changes form twice. Start sets two health thresholds, splits the kill score
 * into three shares and registers the boss with the UI, then starts two coroutines. EnemyAnimation
 * polls every frameRate seconds. It calls Fire to switch the arm clip by _action, and it swaps the
 * active body objects when health crosses each threshold. EnemyDie pays out the last share. Each
 * form change, and death, adds amber to the slot with the same index (0, 1, 2), big or small by
 * the fighter's CheckAmber result.
 */
using UnityEngine;
using System.Collections;

//! @brief	St5_boss action control.
public class St5_Boss : CEnemyBase
{
	public GameObject Boss_1;
	public GameObject Boss_2;
	public GameObject Boss_3;
	public GameObject Boss_Arm;
	public GameObject Boss_Head_guard;
	public GameObject Rasa;
	public GameObject Arm_R;
	
	public int m_nDirectionMax;
	public int m_nDirection;
	public int _health = 100;
	
	public tk2dSpriteAnimation animat;
	public tk2dSpriteAnimator[] _animator;
	private tk2dSpriteAnimationClip[] anim;
	/// <summary>
	/// Three shares of m_nScore, paid at the second form, the third form and death.
	/// </summary>
	private int[] m_nScoreStep = new int[3];
	public int _action = 0;

	CEnemyShooter[] m_Shooters;
	CEnemyShooter m_Shooter;
	
	/// <summary>
	/// Health at or below which the second form appears; by default it is m_nHealthStep[0] below
	/// the starting health.
	/// </summary>
	int nCheckHP1 = 0;
	/// <summary>
	/// Health at or below which the third form appears, taken directly as m_nHealthStep[2] rather
	/// than as an offset from starting health.
	/// </summary>
	int nCheckHP2 = 0;
	int m_nClipToggle = 0;


	void Start ()
	{
		nCheckHP1 = m_nHealth - m_nHealthStep[0];
		nCheckHP2 = m_nHealthStep[2] ;
		
		// Multiplayer replaces the health and both thresholds with values from CGameData, so all
		// three come from the same place.
		if(CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY)
		{
			m_nHealth = (int)(Singleton<CGameData>.Instance.m_nBossHP);
			nCheckHP1 = (int)(Singleton<CGameData>.Instance.m_nBossHP - Singleton<CGameData>.Instance.m_nBossHP1);
			nCheckHP2 = (int)(Singleton<CGameData>.Instance.m_nBossHP2);
		}
		
		// tutorial
		if( CGameSystem.Instance.m_IsTutorialMode )
		{
			// In tutorial mode the stage level is forced to 2 before InitEnemy runs.
			CGameSystem.Instance.m_nStageLevel = 2;
		}
		
		InitEnemy(false, 800, 0);
		
		// Example: m_nScore 1000 gives 300, 330 and the remainder 370; taking the last share as a
		// remainder keeps truncation from losing any points.
		m_nScoreStep[0] = (int)(m_nScore * 0.3f);
		m_nScoreStep[1] = (int)(m_nScore * 0.33f);
		m_nScoreStep[2] = m_nScore - m_nScoreStep[0] - m_nScoreStep[1];

		CGameUI.Instance.BossMode(this, nCheckHP1, nCheckHP2);
		anim = animat.clips;
		// The boss cannot be hit until AppearEnd runs or CheckCollider's four-second timer runs
		// out, whichever comes first.
		m_Collider.enabled = false;
		
		StartCoroutine(EnemyAnimation(0.1f));
		StartCoroutine(CheckCollider());
	}
	
	IEnumerator CheckCollider()
	{
		yield return new WaitForSeconds(4.0f);
		
		if(!m_Collider.enabled)
		{
			m_Collider.enabled = true;
		}
	}

	void AppearEnd()
	{
		m_Collider.enabled = true;
	}
	void Fire()
	{
		// m_nClipToggle flips between 0 and -1, so each change of _action plays its clip once rather than
		// on every tick.
		if (_action == 1 && m_nClipToggle == 0)
		{
			m_nClipToggle = -1;
			_animator[0].Play();
		}
		else if (_action == 2 && m_nClipToggle == -1)
		{
			m_nClipToggle = 0;
			_animator[0].Play(anim[1]);
		}
	}

	//! @brief St5_boss die.
	protected override void EnemyDie(CFighter.PLAYER_TYPE playerType)
	{
		// The final share goes only to 1P, and only while 1P is alive; the bullet clear,
		// explosion, sounds and amber happen either way.
		if(CGameSystem.Instance.m_Fighter1P.m_bAlive)
		{
			CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[2]);
			Singleton<CGameData>.Instance.m_1P.AddKillCount();
		}
		
		CGameSystem.Instance.DestroyAllBullet(true);
		
		if(m_Explosion != null)
		{
			Instantiate(m_Explosion[2], m_Transform.position, m_Explosion[2].transform.rotation);	
		}
		
		for(int i=0; i<m_AudioClipDie.Length; i++)
		{
			CGameSystem.Instance.PlayAudio(m_AudioClipDie[i], 0.7f);
		}
		
		if(CGameSystem.Instance.m_Fighter1P.CheckAmber())
		{
			m_nBossAmberBig[2] += m_nAmberVariable[2];
		}
		else
		{
			m_nBossAmberSmall[2] += m_nAmberVariable[2];
		}
		
		CGameSystem.Instance.m_AmberManager.Show (null, m_Transform.position, (m_nDefaultZOrder + 2) + m_nDefaultMinZorder, m_nBossAmberSmall[2], m_nBossAmberBig[2], 0, 0);
		
		// Start Ground animation
		CGameSystem.Instance.m_Ground.WaitNext(9.0f);
	}

	IEnumerator EnemyAnimation(float frameRate)
	{
		int n = 0;
		
		float fTime = 0.0f;
		
		bool bDie = false;
		
		while (true)
		{
			if(CGameSystem.Instance.m_IsTutorialMode)
			{
				if( !CGameSystem.Instance.m_Damaged.activeSelf && !CGameSystem.Instance.m_TutorialSystem.m_TutorialSequence[5].m_bEventSet )
				{
					CGameSystem.Instance.m_TutorialSystem.m_TutorialSequence[5].m_bEventSet = true;
				}
				
				// Tutorial time advances by frameRate per tick, not by measured time; with 0.1 the
				// fighter is killed after about 150 ticks, and bDie keeps that from repeating.
				fTime += frameRate;
				
				if( fTime > 15.0f && !bDie )
				{
					bDie = true;
					CGameSystem.Instance.m_Fighter1P.Die();
				}
			}

			Fire();
			// n gates the stages. At 0, stage 2 runs once a check finds health at or below
			// nCheckHP1. At 1, stage 3 runs. After stage 3, n is -1, so neither
			// branch repeats.
			if (m_nHealth <= nCheckHP1 && n == 0)
			{
				// If one hit drops health below both thresholds, this branch runs now and the
				// third-form branch runs on the next tick, frameRate seconds later, because the
				// branches are joined by else-if.
				if(CGameSystem.Instance.m_Fighter1P.m_bAlive)
				{
					CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[0]);
				}
			
				if(CGameSystem.Instance.m_Fighter1P.CheckAmber())
				{
					m_nBossAmberBig[0] += m_nAmberVariable[0];
				}
				else
				{
					m_nBossAmberSmall[0] += m_nAmberVariable[0];
				}
				
				CGameSystem.Instance.m_AmberManager.Show (null, m_Transform.position, (m_nDefaultZOrder + 2) + m_nDefaultMinZorder, m_nBossAmberSmall[0], m_nBossAmberBig[0], 0, 0);
				
				// Delete enemy bullet
				Instantiate(m_Explosion[0], m_Transform.position, m_Explosion[0].transform.rotation);
				CGameSystem.Instance.DestroyAllBullet(true);
				n = -1;
				// The first body is hidden and the second body and its arm are shown.
				Boss_1.SetActive(false);
				Boss_2.SetActive(true);
				Boss_Arm.SetActive(true);
				
				for(int i=0; i<m_AudioClipStep1.Length; i++)
				{
					CGameSystem.Instance.PlayAudio(m_AudioClipStep1[i], 0.7f);
				}
				n = 1; 
			}
			else if (m_nHealth <= nCheckHP2 && n == 1)
			{
				if(CGameSystem.Instance.m_Fighter1P.m_bAlive)
				{
					CGameSystem.Instance.m_Fighter1P.m_PlayerUIData.AddScore(m_nScoreStep[1]);
				}

				Instantiate(m_Explosion[1], m_Transform.position, m_Explosion[1].transform.rotation);
				
				if(CGameSystem.Instance.m_Fighter1P.CheckAmber())
				{
					m_nBossAmberBig[1] += m_nAmberVariable[1];
				}
				else
				{
					m_nBossAmberSmall[1] += m_nAmberVariable[1];
				}
				
				for(int i=0; i<m_AudioClipStep2.Length; i++)
				{
					CGameSystem.Instance.PlayAudio(m_AudioClipStep2[i], 0.7f);
				}

				CGameSystem.Instance.m_AmberManager.Show (null, m_Transform.position, (m_nDefaultZOrder + 2) + m_nDefaultMinZorder, m_nBossAmberSmall[1], m_nBossAmberBig[1], 0, 0);
				
				// Delete enemy bullet
				CGameSystem.Instance.DestroyAllBullet(true);
				n = -1;
				
				Boss_2.SetActive(false);
				Boss_3.SetActive(true);
				Boss_Head_guard.SetActive(false);
				
				// Each part animator gets its own clip from the library, so anim must hold at
				// least 15 clips for index 14.
				_animator[1].Play(anim[2]);
				_animator[2].Play(anim[13]);
				_animator[3].Play(anim[8]);
				_animator[4].Play(anim[14]);
				
				// Reparenting Rasa to the right arm makes it follow that arm at a fixed local
				// offset.
				Rasa.transform.parent = Arm_R.transform;
				Rasa.transform.localPosition = new Vector3(1.45f, -1.4f, 0);
			}
			yield return new WaitForSeconds(frameRate);
		}
	}
}
