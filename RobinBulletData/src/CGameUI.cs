using System;
using UnityEngine;

/// <summary>
/// The HUD of the game scene: each player's score and skill gauge, the control box, the round banner, the
/// boss warning and health bar, the buttons, the game over sign and the resume countdown. It takes the
/// player's touch for the fighter: a drag moves it, a double tap runs its skill, the buttons switch its
/// attack (the laser button) and drop a bomb.
/// </summary>
public class CGameUI : MonoBehaviour
{
	/// <summary>
	/// The score and skill gauge of one player; the score is kept in that player's game data.
	/// </summary>
	[Serializable]
	public class CPlayerUIData
	{
		public CGameUIScore	m_Score;
		public CSkillGauge	m_Skill;
		[NonSerialized]
		public CGameData.CPlayerData m_Data;

		public void AddScore(int nScore)
		{
			m_Data.m_nScore += nScore;
			m_Score.SetScore(m_Data.m_nScore);
		}

		public void SetSkillGauge(float fValue)
		{
			m_Skill.SetGauge(fValue);
		}
	}

	public static CGameUI Instance;

	public CPlayerUIData[]			m_PlayerUIData;
	public CGameUIControlBox		m_ControlBox;
	public CGameUIRound				m_Round;
	public CGameUIGameOver			m_GameOver;
	public CInGameBossAttack		m_BossAttack;
	public GameObject				m_BossHPBar;
	public tk2dSlicedSprite			m_BossHP;
	public Transform[]				m_BossHPCheck = new Transform[0];
	public CInGamePopupWaitResume	m_PopupWaitResume;
	public CInGameTutorialTextControl	m_TutorialText;
	public GameObject				m_HUD;
	public GameObject				m_DoubleTab;
	public GameObject				m_SkillActivate;
	public GameObject				m_LaserButton;
	public GameObject[]				m_Button = new GameObject[0];

	private CEnemyBase				m_Boss;
	private float					m_fBossMaxHP;
	private float					m_fBossHPWidth;
	private Vector3					m_vecTouch;
	private float					m_fTapTime = -1f;

	void Awake()
	{
		Instance = this;
		m_fBossHPWidth = m_BossHP.dimensions.x;
	}

	public void ShowRound()
	{
		HideUI(false);
		m_Round.gameObject.SetActive(true);
		m_Round.Init();
	}

	public void ShowDoubleTab(bool bShow)
	{
		m_DoubleTab.SetActive(bShow);
	}

	public void ShowButton(bool bShow)
	{
		for(int i = 0; i < m_Button.Length; i++)
		{
			m_Button[i].SetActive(bShow);
		}
	}

	/// <summary>
	/// Buttons stay shown but take no touch while disabled.
	/// </summary>
	public void EnableButton(bool bEnable)
	{
		for(int i = 0; i < m_Button.Length; i++)
		{
			m_Button[i].collider.enabled = bEnable;
		}
	}

	public void ActivateButton()
	{
		ShowButton(true);
		EnableButton(true);
	}

	public void HideUI(bool bHide)
	{
		m_HUD.SetActive(!bHide);
		CGameSystem.Instance.IsUI = !bHide;
	}

	/// <summary>
	/// A boss has come: the warning plays and its health bar shows until BossEnd, with a mark at each
	/// health where its phase changes (-1 for none; the bar's left end is 0).
	/// </summary>
	public void BossMode(CEnemyBase boss, int nCheckHP1 = -1, int nCheckHP2 = -1)
	{
		CGameSystem.Instance.IsBoss = true;
		boss.IsBoss = true;
		m_Boss = boss;
		m_fBossMaxHP = boss.m_nHealth;
		int[] nCheckHP = { nCheckHP1, nCheckHP2 };
		for(int i = 0; i < m_BossHPCheck.Length; i++)
		{
			m_BossHPCheck[i].gameObject.SetActive(nCheckHP[i] >= 0);
			m_BossHPCheck[i].localPosition = new Vector3(m_fBossHPWidth * 0.01f * nCheckHP[i] / m_fBossMaxHP, 0f, 0f);
		}
		m_BossAttack.gameObject.SetActive(true);
		m_BossHPBar.SetActive(true);
		m_ControlBox.Show(true, CGameUIControlBox.ControlBoxState.Warning);
	}

	public void BossEnd()
	{
		CGameSystem.Instance.IsBoss = false;
		m_Boss = null;
		m_BossHPBar.SetActive(false);
		m_ControlBox.Show(true, CGameUIControlBox.ControlBoxState.Default);
	}

	public void ShowGameOver()
	{
		ShowButton(false);
		m_GameOver.gameObject.SetActive(true);
	}

	/// <summary>
	/// The countdown after a pause; it starts the play again itself.
	/// </summary>
	public void ShowWaitResume()
	{
		EnableButton(false);
		m_PopupWaitResume.gameObject.SetActive(true);
	}

	void Update()
	{
		if(m_Boss != null && m_fBossMaxHP > 0f)
		{
			m_BossHP.dimensions = new Vector2(m_fBossHPWidth * Mathf.Clamp(m_Boss.m_nHealth / m_fBossMaxHP, 0f, 1f), m_BossHP.dimensions.y);
		}
		Touch(CGameSystem.Instance.m_Fighter1P);
	}

	/// <summary>
	/// The fighter follows the finger's drag, staying within the screen; a second tap within 0.3 s runs its skill
	/// (timed in real time: the tutorial stops the play to ask for it).
	/// </summary>
	private void Touch(CFighter fighter)
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(Time.realtimeSinceStartup - m_fTapTime < 0.3f)
			{
				fighter.Skill();
			}
			m_fTapTime = Time.realtimeSinceStartup;
		}
		else if(Input.GetMouseButton(0) && fighter.m_bAlive)
		{
			Camera camera = CGameSystem.Instance.m_MainCamera;
			Vector3 vecPos = fighter.m_Transform.position + camera.ScreenToWorldPoint(Input.mousePosition) - camera.ScreenToWorldPoint(m_vecTouch);
			Vector3 vecMin = camera.ScreenToWorldPoint(Vector3.zero);
			Vector3 vecMax = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
			fighter.m_Transform.position = new Vector3(Mathf.Clamp(vecPos.x, vecMin.x, vecMax.x), Mathf.Clamp(vecPos.y, vecMin.y, vecMax.y), fighter.m_Transform.position.z);
		}
		m_vecTouch = Input.mousePosition;
	}

	/// <summary>
	/// The laser button switches the fighter between its shot and its laser; a tutorial step waiting for it closes.
	/// </summary>
	public void OnClickLaser()
	{
		CFighter fighter = CGameSystem.Instance.m_Fighter1P;
		if(!fighter.m_bAlive)
		{
			return;
		}
		if(fighter.m_AttackStatus == CFighter.ST_ATTACK.LASER)
		{
			fighter.AttackShot();
		}
		else
		{
			fighter.AttackLaser();
		}
		if(CGameSystem.Instance.m_IsTutorialMode)
		{
			CGameSystem.Instance.m_TutorialSystem.ActionDone();
		}
	}

	public void OnClickBomb()
	{
		CGameSystem.Instance.m_Fighter1P.Bomb();
	}
}
