/*
 * Shows the end-of-duel result screen, then animates player two's score and gold draining away
 * before player one's totals count up. Init reads the match result from CCarrier and sets the
 * starting and target numbers. It also starts a ranking load whose callbacks end by storing the
 * player's global grade in lastRank. OnShow displays the starting numbers Init set, opens popups
 * and fills the labels; PopUpCount tracks open popups through Add_Pop and Minus_Pop, and Update
 * starts Effect_Lose only when that count is zero or below. Effect_Lose hands off to Effect_Win,
 * and the remaining methods handle the add-friend button and leaving for the next screen.
 */
using UniPlug;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class C2P_ResultWin : CBaseScreen
{
	/// <summary>
	/// Found by name once in OnShow and cached there; its volume is set again on every show.
	/// </summary>
	private AudioSource BGM;

	public UISprite Char_Img_1P;
	public UISprite Char_Img_2P;
	
	public UILabel Level_1p;
	public UILabel Level_2p;

	public UILabel Nick_1p;
	public UILabel Nick_2p;

	public UILabel Win_Count;
	public UILabel Lose_Count;

	public UILabel GoldBonus_1p;
	public UILabel GoldBonus_2p;

	public UILabel Score_Main_1P;
	public UILabel Score_Main_2P;

	public UILabel Amber1_1P;
	public UILabel Amber2_1P;
	public UILabel Amber3_1P;
	public UILabel Amber4_1P;

	public UILabel Amber1_2P;
	public UILabel Amber2_2P;
	public UILabel Amber3_2P;
	public UILabel Amber4_2P;

	public GameObject Btn_Confirm;
	public GameObject Btn_Again;

	public UILabel LevelBonus;

	public GameObject Win_Effect;
	public GameObject Lose_Effect;

	public GameObject Title;
	public GameObject Btn_AddFriend;

	/// <summary>
	/// Set by the Confirm and Again buttons just before leaving; it selects Mount_Item as the next
	/// screen and is passed to the level-up screen in OnHide.
	/// </summary>
	private bool backtoMountItem = false;

	/// <summary>
	/// Displayed scores: WinNum starts at score minus otherScore and counts up to TotalNum in
	/// Effect_Win, while LoseNum starts at otherScore and counts down below zero in Effect_Lose.
	/// </summary>
	private int WinNum;
	private int LoseNum;

	private int TotalNum;

	/// <summary>
	/// Gold_1P climbs toward Gold_Total, the sum of both players' gold, while Gold_2P drains.
	/// </summary>
	private int Gold_1P;
	private int Gold_2P;
	private int Gold_Total;

	/// <summary>
	/// Count of open popups; OnShow resets it to zero, and Effect_Lose sets it to 1 so Update
	/// starts that coroutine only once.
	/// </summary>
	private int PopUpCount;

	/// <summary>
	/// Lose, LoseGold, Win and WinGold keep the starting values, so each animation step stays the
	/// same size while the counters change.
	/// </summary>
	private int Lose;
	private int LoseGold;

	private int Win;
	private int WinGold;

	/// <summary>
	/// Called by onLoadHSPRanking after the ranking loads; the global, all-period query answers to
	/// onLoadHSPRankingComplete, which keeps only the player's grade.
	/// </summary>
	public void HSPLoadRanking(HSPRanking ranking)
	{
		ranking.QueryScoresByScope(HSPRanking.HSPRankingScope.SCOPE_GLOBAL,
		                           HSPRanking.HSPRankingPeriod.PERIOD_ALL, 1, 1,
		                           new onLoadHSPRankingComplete(this));
	}

	public override void Init (bool hasBackKey)
	{
		base.Init (hasBackKey);
        UniPlug.CUniPlug.DebugLog("Init(" + hasBackKey + ")");

		// Example: obtainGold 300 and eventGold 50 give Gold_1P 350; with otherGold 100,
		// Gold_Total is 450, the value Effect_Win counts up to.
		Gold_1P = (int)CCarrier.Instance.playResult.obtainGold + CCarrier.Instance.playResult.eventGold;
		Gold_2P = (int)CCarrier.Instance.playResult.otherGold;
		Gold_Total = Gold_1P + Gold_2P;

		UniPlug.CUniPlug.DebugLog( (CCarrier.Instance.playResult.score - CCarrier.Instance.playResult.otherScore) +" vs "+ CCarrier.Instance.playResult.otherScore + " ----------------- " + CCarrier.Instance.playResult.score );
		
		UniPlug.CUniPlug.DebugLog("gold : " + Gold_1P + " = " + CCarrier.Instance.retGold + " : " + BP2NetUser.Instance.gold);
		// Adopts the gold carried from the match result as the user's current gold.
		BP2NetUser.Instance.gold = CCarrier.Instance.retGold;

		GoldBonus_1p.text = String.Format("{0:#,###0}", Gold_1P);
		GoldBonus_2p.text = String.Format("{0:#,###0}", Gold_2P);
		
		// Example: score 3500 and otherScore 2500 give WinNum 1000, LoseNum 2500 and TotalNum
		// 3500, so player one counts up by the 2500 that drains from player two.
		WinNum = (int)(CCarrier.Instance.playResult.score - CCarrier.Instance.playResult.otherScore);
		LoseNum = (int)(CCarrier.Instance.playResult.otherScore);

		TotalNum = (int)CCarrier.Instance.playResult.score;

		Lose = LoseNum;
		LoseGold = Gold_2P;

		Win = WinNum;
		WinGold = Gold_1P;

		// Only a positive bonus gets a plus sign; zero or a negative bonus shows "0".
		if(CCarrier.Instance.playResult.levelBonus > 0)
		{
			LevelBonus.text = "+" + String.Format("{0:#,###0}", CCarrier.Instance.playResult.levelBonus);
		}
		else
		{
			LevelBonus.text = "0";
		}
		
		// First step of the ranking load: on success with a non-null ranking, onLoadHSPRanking
		// calls HSPLoadRanking.
		HSPRanking.LoadRanking( HSPCore.GetInstance().GetGameNo(), 1,
		                       new onLoadHSPRanking(this));
	}
	
	/// <summary>
	/// After a one-second pause, drains player two's score and gold every 0.1 s, then starts
	/// Effect_Win.
	/// </summary>
	IEnumerator Effect_Lose()
	{
		Title.SetActive(true);
		// Setting the count above zero stops Update from starting this coroutine again while it
		// runs.
		PopUpCount = 1;
		yield return new WaitForSeconds(1f);
		Lose_Effect.SetActive(true);

		while(true)
		{
			// Each tick removes 1% of the starting score, at least 1. Example: Lose 2500 steps by
			// 25, reaching 0 after 100 ticks and going below zero on the 101st.
			Score_Main_2P.text = String.Format("{0:#,###0}", LoseNum = (LoseNum - Math.Max(1, (int)(Lose * 0.01f))));
			// Each tick removes 20% of the starting gold, so it goes negative on the sixth tick
			// and the label then reads "0"; below 5 gold the step rounds to 0 and the figure stays
			// put.
			GoldBonus_2p.text = String.Format("{0:#,###0}", Gold_2P = (Gold_2P - (int)(LoseGold * 0.2f) ));
			
			UniPlug.CUniPlug.DebugLog("333333 Gold_2P === " + Gold_2P);
			if(Gold_2P < 0)
			{
				GoldBonus_2p.text = "0";
			}

			// Only the score ends this loop, so the gold label stops wherever it stands on that
			// tick.
			if( LoseNum < 0)
			{
				Score_Main_2P.text = "0";
				// Effect_Win is started only here, so player one's count-up always follows the
				// drain.
				StartCoroutine(Effect_Win());
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Counts player one's gold and score up every 0.1 s, after a one-second pause and then two
	/// more seconds with the win effect shown.
	/// </summary>
	IEnumerator Effect_Win()
	{
		yield return new WaitForSeconds(1f);
		Win_Effect.SetActive(true);
		yield return new WaitForSeconds(2f);

		while(true)
		{
			// Adds 20% of the starting gold per tick; once Gold_1P is no longer below Gold_Total,
			// the label shows Gold_Total.
			if(Gold_Total > Gold_1P)
				GoldBonus_1p.text = String.Format("{0:#,###0}", Gold_1P = (Gold_1P + (int)(WinGold * 0.2f)));
			else
				GoldBonus_1p.text = String.Format("{0:#,###0}", Gold_Total);

			// Adds 1% of the starting score, at least 1, per tick. Example: Win 1000 steps by 10,
			// so climbing from 1000 to 3500 takes 250 ticks; then TotalNum is shown, the win
			// effect hides and the loop ends.
			if(TotalNum > WinNum)
				Score_Main_1P.text = String.Format("{0:#,###0}", WinNum = (WinNum + Math.Max(1, (int)(Win * 0.01f))));
			else
			{
				Score_Main_1P.text = String.Format("{0:#,###0}", TotalNum);
				Win_Effect.SetActive(false);
				break;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Each handler removes itself, so one popup adds and removes exactly one from the count.
	/// </summary>
	void Add_Pop(CPopupManager.CPopupBase a)
	{
		a.OnShow -= Add_Pop;
		PopUpCount++;
	}
	
	/// <summary>
	/// When the count falls back to zero, the next Update starts the animation.
	/// </summary>
	void Minus_Pop(CPopupManager.CPopupBase a)
	{
		a.OnHide -= Minus_Pop;
		PopUpCount--;
	}

	/// <summary>
	/// StartCoroutine runs Effect_Lose up to its first yield at once, so PopUpCount becomes 1 in
	/// this same frame.
	/// </summary>
	public override void Update()
	{
		if(PopUpCount <= 0)
		{
			StartCoroutine(Effect_Lose());
		}
		
		base.Update ();
	}
	
	public override void OnShow()
	{
		if(BGM == null)
		{
			BGM = GameObject.Find("BGM").gameObject.GetComponent<AudioSource>();
		}
		
		// Music volume follows the effect-volume setting: 0.3 when it is above zero, silent
		// otherwise.
		BGM.volume =  BP2NetUser.Instance.volumeEffect > 0.0f ? 0.3f : 0.0f;
		
		// Reset before the popups open, so their OnShow events count from zero.
		PopUpCount = 0;

		Win_Effect.SetActive(false);
		Lose_Effect.SetActive(false);

		// The purchase popup appears only for users with no billing, on play counts divisible by 5
		// (including zero).
		if(BP2NetUser.Instance.getTotalBillingCount() == 0 && BP2NetUser.Instance.getTotalPlayCount() % 5 == 0 )
		{
			CPopBuyFirst popup = new CPopBuyFirst();
			popup.OnShow += this.Add_Pop;
			popup.OnHide += this.Minus_Pop;
			popup.Show();
		}

		if(CCarrier.Instance.isBestScore)
		{
			// The flag is cleared so the best-score popup shows once per record; the same branch
			// raises larva to at least 5.
			CCarrier.Instance.isBestScore = false;
			if(BP2NetUser.Instance.larva < 5)
			{
				BP2NetUser.Instance.larva = 5;
			}
			
			CBestScore popup = new CBestScore();
			popup.OnShow += this.Add_Pop;
			popup.OnHide += this.Minus_Pop;
			popup.Show(CCarrier.Instance.playResult.score);
		}

		// Opened on every show, with the reward item carried from the match.
		CVS_2P_Present present = new CVS_2P_Present();
		present.OnShow += this.Add_Pop;
		present.OnHide += this.Minus_Pop;
		present.Show(CCarrier.Instance.rewardItem);

		// Sprite names are "S_" plus the character's ename from the static table; player two's
		// adds the "_WB" suffix.
		Char_Img_1P.spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][BP2NetUser.Instance.currentCharacter]["ename"];

        Char_Img_2P.spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][(int)BP2NetUser.Instance.other.chslot]["ename"] + "_WB";

		if(CCarrier.Instance.isLevelUp)
		{
			// With isLevelUp set, shows the user's level minus one.
			Level_1p.text = (BP2NetUser.Instance.level - 1).ToString();
		}
		else
		{
			Level_1p.text = BP2NetUser.Instance.level.ToString();
		}
       
		Level_2p.text = BP2NetUser.Instance.other.userlv.ToString();


		Nick_1p.text = BP2NetUser.Instance.nickName;
		Nick_2p.text = BP2NetUser.Instance.other.nickname;
		
		Win_Count.text = string.Format(Localization.Get("LBL_WIN_PAIR"), BP2NetUser.Instance.win);
		Lose_Count.text = string.Format(Localization.Get("LBL_LOSE_PAIR"), BP2NetUser.Instance.lose);

		// These starting values are set only in Init, so Init must run before OnShow.
		Score_Main_1P.text = String.Format("{0:#,###0}", WinNum);
		Score_Main_2P.text = String.Format("{0:#,###0}", LoseNum);
		
		Amber1_1P.text = String.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber1);
		Amber2_1P.text = String.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber2);
		Amber3_1P.text = String.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber3);
		Amber4_1P.text = String.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber4);
		
		Amber1_2P.text = String.Format("{0:#,###0}", CGameData.Instance.m_2P.m_nAmber1);
		Amber2_2P.text = String.Format("{0:#,###0}", CGameData.Instance.m_2P.m_nAmber2);
		Amber3_2P.text = String.Format("{0:#,###0}", CGameData.Instance.m_2P.m_nAmber3);
		Amber4_2P.text = String.Format("{0:#,###0}", CGameData.Instance.m_2P.m_nAmber4);

		BP2Net.Instance.UpdateAchievement();
		BP2Net.Instance.UpdateLeaderBoard(BP2NetUser.Instance.win, "LEADERBOARD_ID_WINS");
		BP2Net.Instance.UpdateLeaderBoard(CCarrier.Instance.playResult.score, "LEADERBOARD_ID_SCORE");

		FriendData.FriendState state =  BP2NetFriends.Instance.getFriendState(BP2NetUser.Instance.other.useridx);


		// For local logins the button stays visible, and onClick_AddFriend offers account linking
		// instead.
		if(HSPCore.GetInstance().GetLoginType() != HSPCore.HSPLoginType.TYPE_LOCAL)
		{
			if( state == FriendData.FriendState.STATE_MUTUALFRIEND || state == FriendData.FriendState.STATE_FOLLOWING )
			{
				Btn_AddFriend.SetActive(false);
			}
		}


		// Flag sprites are named by the country codes of the user and the opponent.
		this.transform.Find("02_1P/Box1/FlagBox/Flag").gameObject.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;
		this.transform.Find("03_2P/Box1/FlagBox/Flag").gameObject.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.other.countryCode;
	}
	
	/// <summary>
	/// With no popup open, back leaves the screen; otherwise only the top popup is closed.
	/// </summary>
	public override void OnBackKeyReleased()
	{
		if(CPopupManager.Instance.popupCount() == 0)
		{
			this.OnClickBackToMain();
		}
		else if(!CPopupManager.Instance.HideTop())
		{
			//something wrong!!
		}
		base.OnBackKeyReleased ();
	}

	public void onClick_AddFriend()
	{
		// Local logins get the social connect popup instead of a friend request.
		if(HSPCore.GetInstance().GetLoginType() == HSPCore.HSPLoginType.TYPE_LOCAL)
		{
			UniPlug.CUniPlug.DebugLog("=== 계정 연동");
			CSocial popup = new CSocial(CSocial.MODE.SOCIAL_MODE_CONNECT);
			popup.Show();
		}
		else
		{
			// Mutual or following opponents get a notice only; anyone else gets a register prompt
			// whose success runs OnSuccessCallBack.
			if(BP2NetFriends.Instance.findInMutual(BP2NetUser.Instance.other.useridx) ||
				BP2NetFriends.Instance.findInFollowing(BP2NetUser.Instance.other.useridx))
			{
				CAlert Popup = new CAlert();
				Popup.Show(Localization.Get("TITLE_NOTIFICATION"),
				                 Localization.Get("AF_LBL_ALREADY_FRIEND")
				                 );
				
					Popup = null;
			}
			else
			{

				CAlert Popup = new CAlert();
				Popup.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_REGISTER);
				Popup.OnSuccess += OnSuccessCallBack;
				Popup.Show(Localization.Get("TITLE_NOTIFICATION"),
				                 string.Format(Localization.Get("AF_LBL_REGISER_FRIEND"), this.Nick_2p.text)
				                 
				                 );
				Popup = null;
			}
		}
	}
	
	/// <summary>
	/// No relation sends a new friend request; any other state is answered with an accept request.
	/// </summary>
	public void OnSuccessCallBack(CAlert popup)
	{
		popup.OnSuccess -= OnSuccessCallBack;
		UniPlug.CUniPlug.DebugLog("성공 콜백");
		CConnectingIndicator.Instance.Show(0.5f);
		FriendData.FriendState state =  BP2NetFriends.Instance.getFriendState(BP2NetUser.Instance.other.useridx);
		
		if(state == FriendData.FriendState.STATE_NON_RELATION)
		{
			BP2Net.Instance.requestRegisterFriend( BP2NetUser.Instance.other.useridx.ToString(),new BP2NetResponseHandler.delegateCompleteWithReturnCode(this.onRequestRegisterFriend) );
		}
		else
		{
			BP2Net.Instance.requestAcceptRegisterFriend( BP2NetUser.Instance.other.useridx.ToString(),new BP2NetResponseHandler.delegateCompleteWithReturnCode(this.onRequestAcceptRegisterFriend));
		}
		
		
	}
	
	void onRequestRegisterFriend(int retCode)
	{
		// Code 1 is success; FRIEND_REQUEST_RECEIVED switches to accepting the other side's
		// request. The indicator is hidden on every path.
		if (retCode == 1)
		{
			Btn_AddFriend.SetActive(false);
			BP2Net.Instance.LoadFriends();

			CAlert a = new CAlert{autoclose = true, delayTime = 0.5f};
			a.Show(Localization.Get("TITLE_NOTIFICATION")
				                 ,string.Format(Localization.Get("LBL_REQUEST_FRIEND"), this.Nick_2p.text)
				                 
				                 , true);
			a = null;

		}
		else if(retCode == (int)BP2Net.ERRORCODE.FRIEND_REQUEST_RECEIVED)
		{
			BP2Net.Instance.requestAcceptRegisterFriend(BP2NetUser.Instance.other.useridx.ToString(), new BP2NetResponseHandler.delegateCompleteWithReturnCode(this.onRequestAcceptRegisterFriend));
		}
		CConnectingIndicator.Instance.Hide();
	}
	
	void onRequestAcceptRegisterFriend(int retCode)
	{
		// On success the button hides and the friend list reloads; any other code is only logged.
		if (retCode == 1)
		{
			Btn_AddFriend.SetActive(false);
			BP2Net.Instance.LoadFriends();

			CAlert a = new CAlert{autoclose = true, delayTime = 0.5f};
			a.Show(Localization.Get("TITLE_NOTIFICATION")
			       ,string.Format(Localization.Get("LBL_ACCEPT_FRIEND"), this.Nick_2p.text)
			       
			       , true);
			a = null;
			
		}
		else
		{
			UniPlug.CUniPlug.DebugLog("retCode : " + retCode);
		}
		CConnectingIndicator.Instance.Hide();
	}

	/// <summary>
	/// Clearing the flag sends the user to GameMode unless a level-up comes first.
	/// </summary>
	public void onClick_Confirm()
	{
		backtoMountItem = false;
		OnClickBackToMain();
	}

	public void onClickBtnAgain()
	{
		UniPlug.CUniPlug.DebugLog ("");
		backtoMountItem = true;
		OnClickBackToMain();
	}

	/// <summary>
	/// Level_Up takes priority over Mount_Item, and GameMode is the fallback.
	/// </summary>
	public void OnClickBackToMain()
	{
		BP2Net.Instance.RefreshUserData();

		if(CCarrier.Instance.isLevelUp)
		{
			CUniPlug.Instance.sceneManager.DoNextScreen("Level_Up");
		}
		else if(backtoMountItem)
		{
			CUniPlug.Instance.sceneManager.DoNextScreen("Mount_Item");
		}
		else
		{
			CUniPlug.Instance.sceneManager.DoNextScreen("GameMode");
		}

		// Leaves single-play state and clears m_autoDeny after the next screen is requested.
		BP2NetClient.Instance.SetSinglePlayState(false);
		BP2NetClient.Instance.m_autoDeny = false;
	}

	/// <summary>
	/// Next screens are matched by name prefix and cast to their screen types; the level-up screen
	/// receives backtoMountItem.
	/// </summary>
	public override void OnHide(CBaseScreen nextscreen)
	{
		if (nextscreen.name.StartsWith("Level_Up"))
		{
			CLevelUp levelUp = (CLevelUp)nextscreen;
			levelUp.SetBackToMountItem(backtoMountItem, false);
		}
		else if(nextscreen.name.StartsWith("Mount_Item"))
		{
			CUniPlug.DebugLog("onHideEvent ==== 222");
			CMount_Item mountItem = (CMount_Item)nextscreen;			
			mountItem.SetMode (CMount_Item.MODE.DUEL_QUCIK_FRIEND);
		}
		
		base.OnHide (nextscreen);
	}
		

	/// <summary>
	/// Holds the screen so a successful ranking load can continue with HSPLoadRanking.
	/// </summary>
	private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
	{
		private C2P_ResultWin _instance;

		public onLoadHSPRanking(C2P_ResultWin instance)
		{
			_instance = instance;
		}
		
		public void OnRankingLoad(HSPRanking ranking, HSPResult result)
		{
			if (result.IsSuccess())
			{
				UniPlug.CUniPlug.DebugLog("success " +
				                      result.GetCode() + " : " +
				                      result.GetDetail() + " ");
				
				if (ranking != null)
				{
					_instance.HSPLoadRanking(ranking);
				}
				else
				{
					UniPlug.CUniPlug.DebugLog("ranking is null");
				}
			}
			else
			{
				UniPlug.CUniPlug.DebugLog("OnRankingLoad fail " +
				                      result.GetCode() + " : " +
				                      result.GetDetail() + " ");
			}
		}
	};

	public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB
	{
		private C2P_ResultWin _instance;

		public onLoadHSPRankingComplete(C2P_ResultWin instance)
		{
			_instance = instance;
		}
		
		public void OnScoresReceive(HSPScore myScore, System.Collections.Generic.List<HSPScore> scores, HSPResult result)
		{
			if (result.IsSuccess())
			{
				UniPlug.CUniPlug.DebugLog("****** Request Ranking ====SUCCESS ");
				UniPlug.CUniPlug.DebugLog("success " +
				                      result.GetCode() + " : " +
				                      result.GetDetail() + " ");
				
				UniPlug.CUniPlug.DebugLog("aaaaa After my rnak : " + myScore.GetGrade() + " : " + myScore.GetScore());
				UniPlug.CUniPlug.DebugLog("scores : " + scores.Count);
				
				// Only the player's own grade is kept; the returned score list is only counted in
				// the log.
				BP2NetUser.Instance.lastRank = myScore.GetGrade();
			}
			else
			{
				UniPlug.CUniPlug.DebugLog("fail : " +
				                      result.GetCode() + " : " +
				                      result.GetDetail() + " ");
			}
		}
	}
}
