/*
 * Fills the player profile screen when it is shown. It sets character and pet art, names and
 * levels, an experience bar, and world and special-match record labels, all read from the shared
 * BP2NetUser and BP2Net instances. Two labels are filled later by asynchronous callbacks. The
 * special-match rank comes from SpecialMatchList and then SpecialMatchRanking, and the world rank
 * comes from a two-step HSP chain (LoadRanking, then QueryScoresByScope) that ends in
 * setMyWorldRank. Until a callback succeeds those labels keep their rank-0 placeholder. Buttons
 * open the nickname and versus-record popups or return to MainMenu.
 */
using UnityEngine;
using SimpleJSON;

public class CMyInfo : UniPlug.CBaseScreen
{	
	public GameObject Back_Blink;
	public GameObject Btn_Back;
	public UISprite m_imgChar;
	public UISprite m_imgPet;
	public UISlider m_Progress;
	public UILabel m_lblLVChar;
	public UILabel m_lblLevel;
	public UILabel m_lblLVPet;
	public UILabel m_lblNameChar;
	public UILabel m_lblNickName;
	public UILabel m_lblPetName;

	public UILabel m_lblWRCurRank;
	public UILabel m_lblWRBestRound;
	public UILabel m_lblWRBestScore;
	public UILabel m_lblWRWeekScore;
	public UILabel m_lblWRRecordWin;
	public UILabel m_lblWRRecordLose;
	public UIButton m_btnWRRecord;
	public UILabel m_lblWRMy1stCnt;
	public UILabel m_lblWRMy2stCnt;
	public UILabel m_lblWRMy3stCnt;

	public UILabel m_lblSCurRank;
	public UILabel m_lblSMy1stCnt;
	public UILabel m_lblSMy2stCnt;
	public UILabel m_lblSMy3stCnt;
	public UILabel m_lblS1stLabel;
	public UILabel m_lblS2stLabel;
	public UILabel m_lblS3stLabel;
	public UILabel m_lblSMy1stPer;
	public UILabel m_lblSMy2stPer;
	public UILabel m_lblSMy3stPer;
	/// <summary>
	/// Weekly ranking reset date from HSPLoadRanking(HSPRanking), stored nine hours earlier than
	/// GetResetDate returns it.
	/// </summary>
	private System.DateTime m_restTimeUTC;

	public override void Init(bool hasBackKey)
	{
		base.Init(hasBackKey);
		UniPlug.CUniPlug.DebugLog("CIntroScreen:Init(" + hasBackKey + ")");
	}

	public override void OnBackKeyReleased()
	{
		base.OnBackKeyReleased();

		// With no popup open, back leaves for MainMenu; otherwise it only closes the topmost
		// popup, so one press never does both.
		if( CPopupManager.Instance.popupCount() == 0 ) {
			onClickBtnCancel();
		} else if( !CPopupManager.Instance.HideTop() ) {

		}
	}

	public override void OnShow()
	{
		BP2Net.Instance.LoadFriends(null);
		BP2Net.Instance.SpecialMatchList(onSpecialMatchList);
		
		BP2NetUser.Character character = BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter);
		BP2NetUser.Pet pet = BP2NetUser.Instance.FindPetInInventory(BP2NetUser.Instance.currentPet);

		// makeCharSprite switches on the sprite name, so it must run after the L_ name is
		// assigned.
		m_imgChar.spriteName = "L_" + character.ename;
		makeCharSprite(m_imgChar);
		m_imgPet.spriteName = "S_" + pet.ename;

		m_lblNameChar.text = character.name;
		m_lblPetName.text = pet.name;

		m_lblLevel.text = BP2NetUser.Instance.level.ToString();
		m_lblNickName.text = BP2NetUser.Instance.nickName;
		m_lblLVChar.text = character.level.ToString();
		m_lblLVPet.text = pet.level.ToString();
		
		float cur = (float)BP2NetUser.Instance.exp;
		// The level table row is level-1, so level 3 reads row 2; with exp 50 and nextScore 200
		// the bar shows 0.25. A nextScore of 0 is caught below so no division by zero happens.
		float next = (float)BP2Net.Instance.baseData["static_tbl_level"][BP2NetUser.Instance.level-1]["nextScore"].AsUInt32;
		if( next == 0 ) {
			m_Progress.value = 0;
		} else {
			m_Progress.value = cur / next;
		}
		// Applies the new value to the bar now instead of on the slider's next update.
		m_Progress.ForceUpdate();

		// Placeholder rank 0 until setMyWorldRank is called from the HSP score callback.
		m_lblWRCurRank.text		= string.Format(Localization.Get("IN_LBL_RANK"), 0);
		// Halves the round count, rounding up: 5 gives 2 + 1 = 3, and 4 gives 2 + 0 = 2.
		m_lblWRBestRound.text	= string.Format(Localization.Get("IN_LBL_ROUND"), BP2NetUser.Instance.successiveMaxRound / 2 + BP2NetUser.Instance.successiveMaxRound % 2);
		m_lblWRBestScore.text	= string.Format(Localization.Get("IN_LBL_SCORE"), BP2NetUser.Instance.successiveBestScore);
		m_lblWRWeekScore.text	= string.Format(Localization.Get("IN_LBL_SCORE"), BP2NetUser.Instance.currentBestScore);
		m_lblWRRecordWin.text	= string.Format(Localization.Get("IN_LBL_WIN"), BP2NetUser.Instance.win);
		m_lblWRRecordLose.text	= string.Format(Localization.Get("IN_LBL_LOSE"), BP2NetUser.Instance.lose);
		// The {0:#,###0} format adds group separators and always prints at least one digit, so
		// 12345 shows as 12,345 and 0 as 0.
		m_lblWRMy1stCnt.text	= string.Format("{0:#,###0}", BP2NetUser.Instance.medals[0]);
		m_lblWRMy2stCnt.text	= string.Format("{0:#,###0}", BP2NetUser.Instance.medals[1]);
		m_lblWRMy3stCnt.text	= string.Format("{0:#,###0}", BP2NetUser.Instance.medals[2]);

		// Placeholder until onSpecialMatchList or onSpecialMatchRanking replaces it.
		m_lblSCurRank.text		= string.Format("{0:#,###0}", 0);
		m_lblSMy1stCnt.text		= string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchMedals[0]);
		m_lblSMy2stCnt.text		= string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchMedals[1]);
		m_lblSMy3stCnt.text		= string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchMedals[2]);
		m_lblS1stLabel.text		=  string.Format(Localization.Get("IN_LBL_SM_TOP"), 1);
		m_lblS2stLabel.text		= string.Format(Localization.Get("IN_LBL_SM_TOP"), 3);
		m_lblS3stLabel.text		= string.Format(Localization.Get("IN_LBL_SM_TOP"), 5);
		m_lblSMy1stPer.text		= string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchHigherRanks[0]);
		m_lblSMy2stPer.text		= string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchHigherRanks[1]);
		m_lblSMy3stPer.text		= string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchHigherRanks[2]);

		requestMyWorldRank();
	}

	private void onSpecialMatchList(int retCode)
	{
		// Any return code other than 1, a missing history, or no history entry for the latest
		// match each end with the no-data text.
		if (retCode == 1) 
		{
			if( BP2Net.Instance.specialMatchInfo["history"] != null )
			{
				bool hasInfo = false;
				
				// 최근 1건에 대한 정보만 요청을 한다
				foreach (JSONNode matchToEntryInfo in BP2Net.Instance.specialMatchInfo["history"].AsArray)
				{
					// The latest match is the list entry at position latestListIdx. Only the first
					// history entry carrying that match's idx triggers a ranking request, and the
					// loop stops there.
					if (matchToEntryInfo["missionMatchIdx"].AsInt == BP2Net.Instance.specialMatchInfo["list"][BP2Net.Instance.specialMatchInfo["latestListIdx"].AsInt]["idx"].AsInt)
					{
						hasInfo = true;
						BP2Net.Instance.SpecialMatchRanking(matchToEntryInfo["missionMatchIdx"].AsInt, onSpecialMatchRanking);
						break;
					}
				}
				
				if (!hasInfo)
				{
					m_lblSCurRank.text = Localization.Get("LBL_MATCH_NODATA");
				}
			}
			else
			{
				m_lblSCurRank.text = Localization.Get("LBL_MATCH_NODATA");
			}
		}
		else
		{
			m_lblSCurRank.text = Localization.Get("LBL_MATCH_NODATA");
		}
	}
	
	private void onSpecialMatchRanking(int retCode, int matchIdx, int group, JSONArray ranking, JSONNode myRank)
	{
		if (retCode == 1) 
		{
			// Combines the localized rank and percent strings from myRank into the form
			// rank(percent).
			string rank		= string.Format(Localization.Get("SM_MATCH_RANK"), myRank["rank"].AsInt);
			string percent	= string.Format(Localization.Get("SM_RANK_PERCENT"), myRank["rankPercent"].AsInt);
			m_lblSCurRank.text = string.Format("{0}({1})", rank, percent);
		}
		else
		{
			m_lblSCurRank.text = Localization.Get("LBL_MATCH_NODATA");
		}
	}

	public void onClickBtnCancel()
	{
		// 전단계로 씬이동
		(UniPlug.CUniPlug.Instance.sceneManager as CSceneManager).DoNextScreen("MainMenu");
	}

	public void OnClickBtnProfile()
	{
		HSPUiUri uri = HSPUiFactory.GetUiUri("profile.myprofile");
		HSPUiLauncher.GetInstance().Launch(uri);
	}

	/// <summary>
	/// Only the listed large character names get a fixed position, border and 0.8 scale; any other
	/// name leaves the sprite as laid out.
	/// </summary>
	private void makeCharSprite(UISprite target)
	{
		switch (target.spriteName)
		{
		case "L_RECO":
			setSpriteBorder(target, new Vector3(-15f, -29.0f, 0), new Vector4(0, 100, 0, 31));
			break;
		case "L_RECO BLACK":
			setSpriteBorder(target, new Vector3(-51f, -24.0f, 0), new Vector4(0, 93, 0, 37));
			break;
		case "L_RECO GOLD":
			setSpriteBorder(target, new Vector3(-68f, -29.0f, 0), new Vector4(19, 101, 0, 29));
			break;
		case "L_PALM":
			setSpriteBorder(target, new Vector3(-90f, -36f, 0), new Vector4(0, 110, 0, 20));
			break;
		case "L_PALM BLACK":
			setSpriteBorder(target, new Vector3(-107f, -22f, 0), new Vector4(0, 93, 0, 37));
			break;
		case "L_PALM GOLD":
			setSpriteBorder(target, new Vector3(-103f, -22f, 0), new Vector4(60, 92, 0, 38));
			break;
		case "L_MIKI":
			setSpriteBorder(target, new Vector3(-125f, -29f, 0), new Vector4(0, 101, 0, 29));
			break;
		case "L_YURI":
			setSpriteBorder(target, new Vector3(-90f, -30f, 0), new Vector4(0, 102, 0, 28));
			break;
		case "L_MAI":
			setSpriteBorder(target, new Vector3(-87f, -30f, 0), new Vector4(0, 102, 0, 28));
			break;
		case "L_KYOU":
			setSpriteBorder(target, new Vector3(-103f, -38f, 0), new Vector4(0, 114, 0, 16));
			break;
		case "L_YURI BLACK":
			setSpriteBorder(target, new Vector3(-125f, -55f, 0), new Vector4(0, 135, 0, 0));
			break;
		case "L_YURI GOLD":
			setSpriteBorder(target, new Vector3(-125f, -55f, 0), new Vector4(0, 135, 0, 0));
			break;
		default:
			break;
		}
	}

	private void setSpriteBorder(UISprite target, Vector3 position, Vector4 border)
	{
		// Resizes the sprite to its native pixel size first; the position and 0.8 scale are set
		// afterwards so they are the values that remain.
		target.MakePixelPerfect();
		target.transform.localPosition = position;
		target.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		target.border = border;
	}

	public void OnClickBtnChangeNick()
	{
		UniPlug.CUniPlug.DebugLog("=== 닉네임 변경");


		CPopNickChange popupNick = new CPopNickChange();
		popupNick.m_objParent = this.transform.gameObject;
		popupNick.Show();
	}

	public void OnClickBtnShowVSRecord()
	{
		UniPlug.CUniPlug.DebugLog("=== 전적보기");
		
		CPopVSRecord popupVsRecord = new CPopVSRecord();
		popupVsRecord.Show();
	}

	/// <summary>
	/// Only re-reads the nickname already stored in BP2NetUser into the label; nothing is fetched.
	/// </summary>
	public void OnChangeNickName()
	{
		m_lblNickName.text = BP2NetUser.Instance.nickName;
	}

	//HSP랭킹요청
	public void requestMyWorldRank()
	{
		UniPlug.CUniPlug.DebugLog("requestMyWorldRank = 0");
		// The overload below does not read these arguments; it always loads ranking 1 for the
		// current game number.
		HSPLoadRanking(1, 1);

	}

	/// <summary>
	/// Last step of the HSP chain; receives the grade of the player's own score for this week.
	/// </summary>
	public void setMyWorldRank(int rank)
	{
		m_lblWRCurRank.text		= string.Format(Localization.Get("IN_LBL_RANK"), rank);
	}

	/// <summary>
	/// Callback for LoadRanking. It holds the screen so that a successful, non-null ranking can be
	/// passed to HSPLoadRanking(HSPRanking) for the score query. A failure or a null ranking is
	/// only logged, and the world rank label keeps 0.
	/// </summary>
	private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
	{
		private CMyInfo _instance;
		public onLoadHSPRanking(CMyInfo instance) {
			_instance = instance;
		}
		public void OnRankingLoad(HSPRanking ranking, HSPResult result)
		{
			if (result.IsSuccess())
			{
				UniPlug.CUniPlug.DebugLog("OnRankingLoad success " + result.GetCode() + " : " + result.GetDetail() + " ");
				if( ranking != null ) {
					_instance.HSPLoadRanking(ranking);
				} else {
					UniPlug.CUniPlug.DebugLog("ranking is null");
				}
			}
			else
			{
				UniPlug.CUniPlug.DebugLog("OnRankingLoad fail " + result.GetCode() + " : " + result.GetDetail() + " ");
			}
		}
	}

	/// <summary>
	/// Callback for QueryScoresByScope: on success it passes myScore's grade to setMyWorldRank; on
	/// failure it only logs.
	/// </summary>
	public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB
	{
		private CMyInfo _instance;
		public onLoadHSPRankingComplete(CMyInfo instance) {
			_instance = instance;
		}
		public void OnScoresReceive(HSPScore myScore, System.Collections.Generic.List<HSPScore> scores, HSPResult result)
		{
			if (result.IsSuccess())
			{
				UniPlug.CUniPlug.DebugLog("****** Request Ranking ====SUCCESS " );
				UniPlug.CUniPlug.DebugLog("OnScoresReceive success " + result.GetCode() + " : " + result.GetDetail() + " ");
				UniPlug.CUniPlug.DebugLog("my rnak : "+ myScore.GetGrade() + " : " + myScore.GetScore() );
				UniPlug.CUniPlug.DebugLog("scores : " + scores.Count );
				_instance.setMyWorldRank(myScore.GetGrade() );
			}
			else
			{
				UniPlug.CUniPlug.DebugLog("OnScoresReceive fail : " + result.GetCode() + " : " + result.GetDetail() + " ");
			}
		}
	}

	//HSP랭킹요청
	public void HSPLoadRanking(int index, int count){
		HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(), 1, new onLoadHSPRanking(this));
	}
	public void HSPLoadRanking(HSPRanking ranking){
		
		// Asks for this week's top-players-and-neighbours scores with arguments 1 and 1; the reply
		// goes to onLoadHSPRankingComplete.
		ranking.QueryScoresByScope(HSPRanking.HSPRankingScope.TOP_PLAYERS_NEIGHBOURS, HSPRanking.HSPRankingPeriod.THIS_WEEK, 1, 1,	new onLoadHSPRankingComplete(this));
		m_restTimeUTC = ranking.GetResetDate(HSPRanking.HSPRankingPeriod.THIS_WEEK );
		m_restTimeUTC = m_restTimeUTC.AddHours(-9);
	}

	public void onHideLoadRanking(CPopupManager.CPopupBase p)
	{
	}
}
