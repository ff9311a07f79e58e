using System.Collections;
using UnityEngine;

/// <summary>
/// The start object of the game scene. It sets up the play from the loadout that the menus left in
/// BP2NetUser and CCarrier, runs it round by round on m_Ground until the player's fighter dies, then
/// reports it through BP2Net and loads the main scene again with CCarrier holding the result. A tutorial
/// revives the fighter instead, ends with its first round and reports nothing. A match (multi play) adds the
/// opponent's fighter, fights its bosses with health that the live server keeps, and once the server has
/// decided it from both players' ends, reports the play with the winner's score taking in the loser's.
/// </summary>
public class CGameSystem : MonoBehaviour
{
	public static CGameSystem Instance;

	public CGround				m_Ground;
	public Camera				m_MainCamera;
	public CCameraShake			m_CameraShake;
	public GameObject			m_Damaged;
	public CTutorialSystem		m_TutorialSystem;
	public CAmberManager		m_AmberManager;
	public item_power			m_ItemPrefab;
	public CFighter				m_FighterPrefab;
	public CPlayerCharacter[]	m_CharacterPrefab = new CPlayerCharacter[0];
	public AudioClip[]			m_AudioBGM = new AudioClip[0];
	public AudioClip			m_AudioStageClear;
	public AudioClip[]			UI_BGM = new AudioClip[0];

	public Transform			m_MainCameraTransform;
	public CCoroutineObject[]	m_TemporaryObject;
	public CFighter				m_Fighter1P;
	public CFighter				m_Fighter2P;
	public int					m_nStageLevel;
	public bool					m_IsTutorialMode;
	public bool					IsSetServerData;
	public bool					IsUI;
	public bool					IsBoss;
	/// <summary>
	/// Set while the server has answered for the boss being fought: damage to it is sent only then.
	/// </summary>
	public bool					m_bStageEndRS;

	private AudioSource			m_AudioEffect;
	private AudioSource			m_AudioBGMSource;
	private AudioSource			m_AudioLaser;
	private bool				m_bEnd;
	private bool				m_bPaused;
	private bool				m_IsMultiPlay;
	private bool				m_bWin;
	private int					m_nGoldBefore;
	private int					m_nLevelBefore;
	private int					m_nBestScoreBefore;

	void Awake()
	{
		Instance = this;
		m_IsTutorialMode = CCarrier.Instance.State() == CCarrier.STATE.INGAME_TUTORIAL;
		m_IsMultiPlay = CCarrier.Instance.State() == CCarrier.STATE.INGAME_MULTI_PLAY;
		m_bStageEndRS = m_IsMultiPlay;
		IsSetServerData = BP2Net.Instance.baseData["static_tbl_character"].Count > 0;
		IsUI = true;
		m_MainCameraTransform = m_MainCamera.transform;

		m_AudioEffect = gameObject.AddComponent<AudioSource>();
		m_AudioBGMSource = gameObject.AddComponent<AudioSource>();
		m_AudioBGMSource.loop = true;
		m_AudioLaser = gameObject.AddComponent<AudioSource>();
		m_AudioLaser.loop = true;

		m_TemporaryObject = new CCoroutineObject[2];
		for(int i = 0; i < m_TemporaryObject.Length; i++)
		{
			m_TemporaryObject[i] = new GameObject("TemporaryObject" + (i + 1) + "P").AddComponent<CCoroutineObject>();
		}

		CGameData data = Singleton<CGameData>.Instance;
		data.m_1P = new CGameData.CPlayerData();
		data.m_2P = new CGameData.CPlayerData();
		data.m_nBossHP = CCarrier.Instance.firstRoundMBossHP;
		data.m_nBossHP1 = data.m_nBossHP2 = 0;
	}

	/// <summary>
	/// The first round starts on the stage and at the level the play was loaded with (a single play's
	/// level is its difficulty). The character's level counts from 1; its table row from 0.
	/// </summary>
	void Start()
	{
		m_nStageLevel = CCarrier.Instance.mapDifficulty;
		m_Ground.m_nStage = CCarrier.Instance.mapIdx % m_AudioBGM.Length;

		int nCharacter = BP2NetUser.Instance.currentCharacter;
		BP2NetUser.Character character = BP2NetUser.Instance.FindCharacterInInventory(nCharacter);
		m_Fighter1P = CreateFighter(CFighter.PLAYER_TYPE.PLAYER_1P, nCharacter, character != null ? character.level - 1 : 0, 0, Singleton<CGameData>.Instance.m_1P);

		m_Ground.Next(true);
		PlayBGM(m_AudioBGM[m_Ground.m_nStage]);
		m_Fighter1P.AttackShot();

		if(m_IsMultiPlay)
		{
			m_Fighter2P = CreateFighter(CFighter.PLAYER_TYPE.PLAYER_2P, BP2NetUser.Instance.other.chslot, 0, 1, Singleton<CGameData>.Instance.m_2P);
			m_Fighter2P.AttackShot();
			BP2NetPacket packet = BP2NetClient.Instance.pktManager;
			packet.onBossHP += OnBossHP;
			packet.onStageEnd += OnStageEnd;
			packet.onPlayResult += OnPlayResult;
		}

		if(m_IsTutorialMode)
		{
			m_TutorialSystem.Begin();
		}
	}

	private CFighter CreateFighter(CFighter.PLAYER_TYPE playerType, int nCharacter, int nLevel, int nUI, CGameData.CPlayerData data)
	{
		CFighter fighter = (CFighter)Instantiate(m_FighterPrefab);
		fighter.gameObject.SetActive(true);
		CGameUI.CPlayerUIData playerUIData = CGameUI.Instance.m_PlayerUIData[nUI];
		playerUIData.m_Data = data;
		fighter.Init(playerType, m_CharacterPrefab[nCharacter], nCharacter, nLevel, playerUIData);
		return fighter;
	}

	public void PlayAudio(AudioClip clip, float fVolume = 1f)
	{
		m_AudioEffect.PlayOneShot(clip, fVolume);
	}

	public void PlayBGM(AudioClip clip)
	{
		m_AudioBGMSource.clip = clip;
		m_AudioBGMSource.Play();
	}

	public void PlayAudioLaser(AudioClip clip)
	{
		m_AudioLaser.clip = clip;
		m_AudioLaser.Play();
	}

	public void StopAudioLaser()
	{
		m_AudioLaser.Stop();
	}

	/// <summary>
	/// Bursts every enemy bullet in flight; bGenAmber turns each into amber.
	/// </summary>
	public void DestroyAllBullet(bool bGenAmber)
	{
		foreach(GameObject bullet in GameObject.FindGameObjectsWithTag("enemyBullet"))
		{
			CBulletCollision collision = bullet.GetComponent<CBulletCollision>();
			if(collision != null)
			{
				collision.m_Parent.DestroyBullet(bGenAmber);
			}
		}
	}

	/// <summary>
	/// A tutorial's fighter comes back once its death and entrance have played; otherwise the play is over.
	/// </summary>
	public void FighterDied(CFighter fighter)
	{
		if(fighter != m_Fighter1P)
		{
			return;
		}
		m_Damaged.SetActive(true);
		StopAudioLaser();
		if(m_IsTutorialMode)
		{
			StartCoroutine(Revive(fighter));
		}
		else if(!m_bEnd)
		{
			StartCoroutine(GameOver());
		}
	}

	IEnumerator Revive(CFighter fighter)
	{
		yield return null;
		while(!fighter.m_Character.m_Ani.IsPlaying("Idle"))
		{
			yield return null;
		}
		m_Damaged.SetActive(false);
		fighter.Revive();
	}

	/// <summary>
	/// The game over sign fades in for 2 seconds before the play is reported.
	/// </summary>
	IEnumerator GameOver()
	{
		m_bEnd = true;
		CGameUI.Instance.ShowGameOver();
		yield return new WaitForSeconds(2f);
		Report();
	}

	/// <summary>
	/// Called by the ground when a round is over: the tutorial ends there.
	/// </summary>
	public bool EndTutorial()
	{
		if(!m_IsTutorialMode)
		{
			return false;
		}
		m_bEnd = true;
		CCarrier.Instance.SetState(CCarrier.STATE.UI_EXIT_TUTORIAL);
		LoadMainScene();
		return true;
	}

	/// <summary>
	/// A match's end goes to the live server first, which answers with OnPlayResult.
	/// </summary>
	private void Report()
	{
		CGameData.CPlayerData data = Singleton<CGameData>.Instance.m_1P;
		CCarrier.Instance.playResult = new CCarrier.Result();
		CCarrier.Instance.playResult.score = (uint)data.m_nScore;
		CCarrier.Instance.playResult.round = (uint)(m_Ground.m_nRound + 1);
		if(m_IsMultiPlay)
		{
			BP2NetClient.Instance.PlayEnd(CCarrier.Instance.playResult.score, CCarrier.Instance.playResult.round, data.m_nKillCount,
				new int[] { data.m_nAmber1, data.m_nAmber2, data.m_nAmber3, data.m_nAmber4 });
			return;
		}
		EndPlay();
	}

	private void EndPlay()
	{
		CGameData.CPlayerData data = Singleton<CGameData>.Instance.m_1P;
		m_nGoldBefore = BP2NetUser.Instance.gold;
		m_nLevelBefore = BP2NetUser.Instance.level;
		m_nBestScoreBefore = BP2NetUser.Instance.successiveBestScore;
		BP2Net.Instance.EndPlay(CCarrier.Instance.playResult.score, CCarrier.Instance.playResult.round, data.m_nKillCount,
			new int[] { data.m_nAmber1, data.m_nAmber2, data.m_nAmber3, data.m_nAmber4 }, OnEndPlay);
	}

	/// <summary>
	/// The match is decided: the opponent's score and amber are its player data, and the winner's score takes
	/// in the loser's.
	/// </summary>
	private void OnPlayResult(bool bWin, uint nOtherScore, int[] otherAmber, uint nOtherGold)
	{
		CGameData.CPlayerData other = Singleton<CGameData>.Instance.m_2P;
		m_Fighter2P.m_PlayerUIData.AddScore((int)nOtherScore);
		other.m_nAmber1 = otherAmber[0];
		other.m_nAmber2 = otherAmber[1];
		other.m_nAmber3 = otherAmber[2];
		other.m_nAmber4 = otherAmber[3];
		m_bWin = bWin;
		CCarrier.Instance.playResult.otherScore = nOtherScore;
		CCarrier.Instance.playResult.otherGold = nOtherGold;
		if(bWin)
		{
			CCarrier.Instance.playResult.score += nOtherScore;
		}
		EndPlay();
	}

	/// <summary>
	/// The boss being fought takes the health the server decided; below 0 the server has killed it, and the
	/// next boss's health is asked for.
	/// </summary>
	private void OnBossHP(int nBossHP)
	{
		CEnemyBase boss = CEnemyBase.enemyList.Find(enemy => enemy != null && enemy.IsBoss);
		if(boss != null)
		{
			boss.m_nHealth = nBossHP;
		}
		if(nBossHP < 0)
		{
			m_bStageEndRS = false;
			BP2NetClient.Instance.StageEnd();
			if(boss != null)
			{
				boss.BossDie();
			}
		}
	}

	private void OnStageEnd(uint nBossHP, uint nBossHP1, uint nBossHP2)
	{
		CGameData data = Singleton<CGameData>.Instance;
		data.m_nBossHP = nBossHP;
		data.m_nBossHP1 = nBossHP1;
		data.m_nBossHP2 = nBossHP2;
		m_bStageEndRS = true;
	}

	/// <summary>
	/// The reply gives the new gold and jewel totals and the user's new level; the result screen shows
	/// what the play earned against what the user had before it.
	/// </summary>
	private void OnEndPlay(int retCode, ulong obtainExp, int gold, int jewel, int freeJewel)
	{
		CCarrier carrier = CCarrier.Instance;
		carrier.retGold = gold;
		carrier.retJewel = jewel;
		carrier.playResult.obtainGold = gold > m_nGoldBefore ? (uint)(gold - m_nGoldBefore) : 0;
		carrier.isLevelUp = BP2NetUser.Instance.level > m_nLevelBefore;
		carrier.isBestScore = retCode == 1 && carrier.playResult.score > m_nBestScoreBefore;
		if(m_IsMultiPlay)
		{
			carrier.SetState(m_bWin ? CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN : CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE);
		}
		else
		{
			carrier.SetState(carrier.State() == CCarrier.STATE.INGAME_SPECIAL_MATCH ? CCarrier.STATE.UI_RESULT_SPECIAL_MATCH : CCarrier.STATE.UI_RESULT_SINGLE_PLAY);
		}
		LoadMainScene();
	}

	private void LoadMainScene()
	{
		Time.timeScale = 1f;
		Application.LoadLevel(CSceneManager.SCENE_NAME);
	}

	void OnDestroy()
	{
		if(!m_IsMultiPlay)
		{
			return;
		}
		BP2NetPacket packet = BP2NetClient.Instance.pktManager;
		packet.onBossHP -= OnBossHP;
		packet.onStageEnd -= OnStageEnd;
		packet.onPlayResult -= OnPlayResult;
	}

	/// <summary>
	/// The play stops while the application is in the background and counts down before going on.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		if(m_bEnd)
		{
			return;
		}
		if(bPause)
		{
			m_bPaused = true;
			Time.timeScale = 0f;
		}
		else if(m_bPaused)
		{
			m_bPaused = false;
			CGameUI.Instance.ShowWaitResume();
		}
	}
}
