/*
 * Runs a fighter's character: it sets up per-level skill timings, drives the skill gauge and the
 * active-skill countdown, and plays the bomb, opening and death sequences. Init reads level data
 * and starts the SkillImpl coroutine, which fills the gauge and turns on the skill prompt once it
 * is full. SkillRun calls Skill, and SkillEnd resets both. Animation completion callbacks chain
 * the sequences: Bomb, then BombComplete, then Idle; Die, then Opening, then Idle. Subclasses
 * override Skill, SkillEnd and the bomb callbacks.
 */
using System.Collections;
using UnityEngine;

public abstract class CCharacter : MonoBehaviour
{
	public CPet					m_Pet;
	
	public int					m_nID;
	
	public AudioClip[]			m_AudioClipDie;
	
	public AudioClip[]			m_AudioClipBomb;
	public AudioClip			m_AudioClipAppear;
	
	public AudioClip[]			m_AudioClipItem;
	
	public Transform			m_Transform;
	
	public GameObject			m_This;
	
	public Animation			m_Ani;
	
	public CFighter				m_Fighter;
	
	public GameObject			m_Bomb;

	public float				m_fSkillWaitTime;
	public float				m_fSkillTime;

	public int					m_nShotCount;
	public int					m_nShotDamage;
	public float				m_fShotDelay;

	/// <summary>
	/// Seconds built up toward m_fSkillWaitTime. SkillRun, SkillEnd and Die set it back to zero.
	/// </summary>
	private float				m_fTimer;

	public bool					m_bSkillRun;

	public bool					m_bMagnetic;
	public bool					m_bStealth;
	public bool					m_bShot;
	public int					m_nSkillDamage;
	public int					m_nSkillType;

	protected		int			m_nCharacterIndex;
	protected		int			m_nCharacterLevel;

	/// <summary>
	/// Becomes true once when the gauge fills and stays true until SkillRun, so the ready prompt
	/// and wait effect turn on only once per fill.
	/// </summary>
	private 		bool		m_bAvailableSkill;
	
	public virtual void Init(CFighter fighter, int nCharacterIndex, int nCharacterLevel)
	{
		m_Transform = transform;
		m_This = gameObject;
		m_nCharacterIndex = nCharacterIndex;
		m_nCharacterLevel = nCharacterLevel;
		m_Fighter = fighter;
		
		m_Ani = GetComponent<Animation>();
		
		m_bAvailableSkill = false;
		
		// Every child renderer goes on the "Player" sorting layer, so all parts of the character
		// draw together.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		for(int i=0; i<renderers.Length; i++)
		{
			renderers[i].sortingLayerName = "Player";
		}

		m_bStealth = false;

		m_bMagnetic = false;

		m_bSkillRun = false;

		m_fTimer = 0;

		// Indices 0, 8 and 9, indices 6 and 7, and all others each read abilityValue in a
		// different format. Without server data, fields keep the values they already had.
		if( m_nCharacterIndex == 0 ||
			m_nCharacterIndex == 8 ||
			m_nCharacterIndex == 9 )
		{
			if( CGameSystem.Instance.IsSetServerData )
			{
				// skillGauge sets how many seconds of accumulated time fill the gauge.
				m_fSkillWaitTime = BP2Net.Instance.baseData[ "static_tbl_character" ][ m_nCharacterIndex ][ "data" ][ m_nCharacterLevel][ "skillGauge" ].AsInt;

				string strParsing = (string)BP2Net.Instance.baseData[ "static_tbl_character" ][ m_nCharacterIndex ][ "data" ][ m_nCharacterLevel][ "abilityValue" ];
				
				string[] stArrSrc = null;
				
				char[] charSeparators = new char[] {','};
				stArrSrc = strParsing.Split( charSeparators );
				
				// abilityValue "3,5,2" gives damage 3, count 5 and delay 2 tenths. That is a 0.2 s
				// delay and a skill time of 5 × 0.2 = 1.0 s. The value needs at least three
				// fields, or indexing throws.
				int.TryParse( stArrSrc[0], out m_nShotDamage );
				int.TryParse( stArrSrc[1], out m_nShotCount );
				
				int nShotDelayTenths = 0;
				int.TryParse( stArrSrc[2], out nShotDelayTenths );
				
				m_fShotDelay = (float)nShotDelayTenths * 0.1f;
				
				m_fSkillTime = m_nShotCount * m_fShotDelay;
			}
		}
		else if( m_nCharacterIndex == 6 ||
				m_nCharacterIndex == 7 )
		{
			if( CGameSystem.Instance.IsSetServerData )
			{
				m_fSkillWaitTime = BP2Net.Instance.baseData[ "static_tbl_character" ][ m_nCharacterIndex ][ "data" ][ m_nCharacterLevel][ "skillGauge" ].AsInt;
                string strParsing = (string)BP2Net.Instance.baseData[ "static_tbl_character" ][ m_nCharacterIndex ][ "data" ][ m_nCharacterLevel][ "abilityValue" ];
				
				string[] stArrSrc = null;
				
				char[] charSeparators = new char[] {','};
				stArrSrc = strParsing.Split( charSeparators );

				int nSkilTime = 0;
				int.TryParse( stArrSrc[0], out nSkilTime );
				int.TryParse( stArrSrc[1], out m_nSkillDamage );
				int.TryParse( stArrSrc[2], out m_nSkillType );
				// A first field of 25 gives a skill time of 2.5 s.
				m_fSkillTime = nSkilTime * 0.1f;
			} 
			else
			{
				// Only the damage gets a default here, while the skill times keep their earlier
				// values.
				m_nSkillDamage = 50;
			}
		}
		else
		{
			if( CGameSystem.Instance.IsSetServerData )
			{
                m_fSkillWaitTime = BP2Net.Instance.baseData[ "static_tbl_character" ][ m_nCharacterIndex ][ "data" ][ m_nCharacterLevel][ "skillGauge" ].AsInt ;
                // abilityValue is a single number in tenths of a second, so 35 gives 3.5 s.
                m_fSkillTime = (BP2Net.Instance.baseData[ "static_tbl_character" ][ m_nCharacterIndex ][ "data" ][ m_nCharacterLevel][ "abilityValue" ].AsInt) / 10f;
			}
		}
		
		if( m_fSkillWaitTime > 0 )
		{
			// Starting the coroutine by name is what lets Die stop it with
			// StopCoroutine("SkillImpl").
			StartCoroutine( "SkillImpl" );
		}
	}
	
	public virtual void Release()
	{
		
	}
		
	IEnumerator SkillImpl()
	{
		// Local countdown for the active skill. It is reloaded from m_fSkillTime after each
		// SkillEnd.
		float fSkillTime = m_fSkillTime;

		while( true )
		{
			if( !m_bSkillRun )
			{
				if( m_fTimer >= m_fSkillWaitTime )
				{
					if( !m_bAvailableSkill )
					{
						m_bAvailableSkill = true;
						
						if( m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.LOCAL )
						{
							CGameUI.Instance.ShowDoubleTab(true);
							CGameUI.Instance.m_ControlBox.Show( true, CGameUIControlBox.ControlBoxState.Skill );
							CGameSystem.Instance.PlayAudio(m_Fighter.m_AudioClipSkill[0]);
							
							if( CGameSystem.Instance.m_IsTutorialMode )
								CGameSystem.Instance.m_TutorialSystem.m_TutorialSequence[3].m_bEventSet = true;
						}
						
						m_Fighter.m_PlayerUIData.m_Skill.m_SkillWaitEffect.SetActive(true);
					}
				}
				else
				{
					// The gauge stops filling while the stage-clear object is active.
					if (CGameSystem.Instance.m_Ground.m_StageClear.activeSelf == false)
					{
					    m_fTimer += Time.deltaTime;
					}
					// With a wait of 10 s and a timer of 2.5 s, the gauge shows 0.25.
					m_Fighter.m_PlayerUIData.SetSkillGauge( m_fTimer / m_fSkillWaitTime );
				}
			}
			else
			{
				fSkillTime -= Time.deltaTime;
	
				// While the skill runs, the gauge drains from 1 toward 0 as the countdown falls.
				m_Fighter.m_PlayerUIData.SetSkillGauge( fSkillTime / m_fSkillTime );
				
				if( fSkillTime <= 0 )
				{
					SkillEnd(false);

					fSkillTime = m_fSkillTime;
				}
			}
				
			// Waiting exactly one frame per pass, so deltaTime accumulation
			// stays close to real time.
			yield return null;
		}
	}
	
	public bool IsAvailableSkill()
	{
		return m_bAvailableSkill;
	}
	
	public void SkillRun()
	{
		if( CGameSystem.Instance.m_IsTutorialMode )
		{
			if( CGameUI.Instance.m_SkillActivate != null )
				CGameUI.Instance.m_SkillActivate.SetActive(true);
		}
		
		// Clearing the flag and timer makes the gauge start filling again from zero.
		m_bAvailableSkill = false;
		m_fTimer = 0;
		Skill();
	}
	
	protected virtual void Skill()
	{
		if( m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.LOCAL )
		{
	        CGameUI.Instance.ShowDoubleTab(false);
			CGameUI.Instance.m_ControlBox.Show(true, CGameUIControlBox.ControlBoxState.Default);
		}
		
		if ( m_Fighter.m_SpecialLaserSkill != null )
		{
			// This check uses m_nID, not the character index that Init uses.
			if( m_nID == 6 || m_nID == 7 )
			{
				m_Fighter.m_SpecialLaserSkill.m_Transform.position = m_Fighter.m_Transform.position;			
				m_Fighter.m_SpecialLaserSkill.Attack();			
			}
		}
		
		m_Fighter.m_PlayerUIData.m_Skill.EnableSkill( true );
		
		CGameSystem.Instance.PlayAudio( m_Fighter.m_AudioClipSkill[1]);
	}
		
	protected virtual void SkillEnd(bool bDirect)
	{
		if( CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY )
		{
			if(m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.LOCAL)
			{
				// Only the local player sends the skill end to the network client in multiplayer.
				BP2NetClient.Instance.SkillEnd(true);
			}
		}
		
		if ( m_Fighter.m_SpecialLaserSkill != null )
		{
			if( m_nID == 6 || m_nID == 7 )
			{
				m_Fighter.m_SpecialLaserSkill.StopAttack();				
			}
		}
		
		m_fTimer = 0f;
		
		m_Fighter.m_PlayerUIData.m_Skill.EnableSkill( false );
		
		m_Fighter.m_PlayerUIData.m_Skill.m_SkillWaitEffect.SetActive(false);
	}
	
	protected virtual void BombBackComplete()
	{
		Idle();
	}
	
	protected virtual void BombComplete()
	{
		GameObject bomb;
		
		// The bomb prefab is spawned at the world origin with the prefab's own rotation.
		bomb = Instantiate(m_Bomb, Vector3.zero, m_Bomb.transform.rotation) as GameObject;

		// CCharacterBomb reads this fighter's player type on every hit, so this must be set before
		// it collides.
		bomb.GetComponent<CCharacterBomb>().m_Fighter = m_Fighter;
		
		CGameSystem.Instance.m_CameraShake.Shake();
		CGameSystem.Instance.PlayAudio(m_AudioClipBomb[1], 0.5f);
		
		CUtil.PlayAnimationWithCompleteDelegate(this, m_Ani, "BombAttackBack", BombBackComplete);
	}

	protected void DestroyBullet()
	{
		CGameSystem.Instance.DestroyAllBullet(false);
	}
	
	public virtual void GetAmber()
	{
	}
	
	public void Bomb()
	{
		CGameSystem.Instance.PlayAudio(m_AudioClipBomb[2], 0.5f);
		CGameSystem.Instance.PlayAudio(m_AudioClipBomb[0], 0.3f);
		// Bullets are cleared at once, while the prefab spawns only when "BombAttack" finishes.
		CUtil.PlayAnimationWithCompleteDelegate(this, m_Ani, "BombAttack", BombComplete);
		
		DestroyBullet();
	}
	
	public void Idle()
	{
		m_Ani.Play("Idle");
	}
	
	void OpeningComplete()
	{
		Idle();
	}
	
	public void Opening()
	{
		// Speed 0.5 plays the animation at half speed, so it runs twice as long.
		m_Ani["Opening"].speed = 0.5f;
		CUtil.PlayAnimationWithCompleteDelegate(this, m_Ani, "Opening", OpeningComplete);
		
		StartCoroutine(OpeningSound());
		
	}
	
	IEnumerator OpeningSound()
	{
		yield return new WaitForSeconds(0.5f);
		
		if( m_Fighter.m_PlayerType == CFighter.PLAYER_TYPE.LOCAL )
		{
			CGameSystem.Instance.PlayAudio(m_AudioClipAppear, 0.5f);
		}
	}

	void DieComplete()
	{
		Opening ();
	}
	
	public void Die()
	{
		m_fTimer = 0.0f;
		SkillEnd(true);
		// Stops the gauge loop. Nothing shown here restarts it after the death and opening
		// sequence.
		StopCoroutine("SkillImpl");
		m_Ani["Die"].speed = 0.5f;
		CGameSystem.Instance.PlayAudio(m_AudioClipDie[0]);
		// The second death sound plays 0.15 s after the first.
		StartCoroutine(DieImpl(0.15f));
		CUtil.PlayAnimationWithCompleteDelegate(this, m_Ani, "Die", DieComplete);
	}
	
	IEnumerator DieImpl(float delay)
	{
		yield return new WaitForSeconds(delay);
		CGameSystem.Instance.PlayAudio(m_AudioClipDie[1]);
	}
}
