/*
 * Shows the result screen after a single-player game. Init asks the ranking service for this
 * game's ranking. When that loads, a second query fetches the player's own global all-time score,
 * and its callback writes the rank label and an up or down arrow with the gap from the stored last
 * rank. OnShow fills the labels from shared singletons, syncs gold, may open purchase or
 * best-score popups, and posts leaderboard scores. Both buttons end in OnClickBackToMain, where a
 * flag picks the next screen; OnHide passes that flag on to the level-up screen.
 */
using UnityEngine;
using UniPlug;
using System;

public class C1P_ResultPop : CBaseScreen
{
	/// <summary>
	/// Callback for LoadRanking. Only a successful result with a non-null ranking goes on to
	/// HSPLoadRanking, so the score query runs only after the ranking has loaded; failures are just
	/// logged.
	/// </summary>
	private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
	{
		private C1P_ResultPop _instance;

		public onLoadHSPRanking(C1P_ResultPop instance)
		{
			_instance = instance;
		}
		
		public void OnRankingLoad(HSPRanking ranking, HSPResult result)
		{
			if (result.IsSuccess())
			{
				
				CUniPlug.DebugLog("success " + result.GetCode() + " : " + result.GetDetail() + " ");
				    
				if (ranking != null)
				{
		                _instance.HSPLoadRanking(ranking);
				}
				else
				{
					CUniPlug.DebugLog("ranking is null");
				}
			}
			else
			{
				
				CUniPlug.DebugLog("OnRankingLoad fail " + result.GetCode() + " : " + result.GetDetail() + " ");
			}
		}
	
	}
	
	public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB
	{
		
		private C1P_ResultPop _instance;
		
		public onLoadHSPRankingComplete(C1P_ResultPop instance)
		{
			_instance = instance;
		}
		
		/// <summary>
		/// The gap is lastRank - newRank, so a positive gap means a smaller rank number. For
		/// example, lastRank 10 and newRank 7 give a gap of 3 and an up arrow showing "3". lastRank
		/// 5 and newRank 8 give -3, a down arrow, and "3" after negation.
		/// </summary>
		public void OnScoresReceive(HSPScore myScore, System.Collections.Generic.List<HSPScore> scores, HSPResult result)
		{
			
			if (result.IsSuccess())
			{	
				CUniPlug.DebugLog("****** Request Ranking ====SUCCESS ");
				CUniPlug.DebugLog("success " + result.GetCode() + " : " + result.GetDetail() + " ");
			
				CUniPlug.DebugLog("aaaaa After my rnak : " + myScore.GetGrade() + " : " + myScore.GetScore());
			
				CUniPlug.DebugLog("scores : " + scores.Count);
				
					string rank = Localization.Get("IN_LBL_RANK");
					
					_instance.CurrentRank.text = string.Format(rank, myScore.GetGrade());
					
					int newRank = myScore.GetGrade();
					
					int gapRank = 0;
					
					gapRank = BP2NetUser.Instance.lastRank - newRank;
					
					CUniPlug.DebugLog("aaaaa BP2NetUser.Instance.lastRank = " + BP2NetUser.Instance.lastRank + ",rank = " + newRank);
				
					// A stored rank of 0 is treated as no earlier rank, so the arrow and gap stay
					// hidden whatever the new rank is.
					if(BP2NetUser.Instance.lastRank != 0)
					{
						if(gapRank == 0)
						{
							_instance.Arrow.gameObject.SetActive(false);
							_instance.Gap.gameObject.SetActive(false);
						}
						else
						{
							_instance.Arrow.gameObject.SetActive(true);
							_instance.Gap.gameObject.SetActive(true);
							
							if (  gapRank > 0)
							{
								_instance.Arrow.spriteName = "icon_arrow_up";
								_instance.Gap.text = gapRank.ToString();
							}
							else
							{
								_instance.Arrow.spriteName = "icon_arrow_down";
								_instance.Gap.text = (-gapRank).ToString();
							}
						}
					}
					else
					{
						_instance.Arrow.gameObject.SetActive(false);
						_instance.Gap.gameObject.SetActive(false);
						
						_instance.Gap.text = (-gapRank).ToString();
					}
					
						// Stores the new rank, so the next result screen compares against this
						// one.
						BP2NetUser.Instance.lastRank = newRank;
			}
			else
			{
				CUniPlug.DebugLog("fail : " + result.GetCode() + " : " + result.GetDetail() + " ");
			}
		}
	}
	public UISprite Char_Img_1P;

    private AudioSource BGM;

	public UILabel Level_1p;
	public UILabel Nick_1p;
	
	public GameObject Score_Main;
	public GameObject Best_Score;
	
	public GameObject Score1;
	public GameObject Score2;
	public GameObject Score3;
	public GameObject Score4;
	public GameObject Gold_Score;
	
	public UILabel CurrentRank;
	
	public UILabel Gap;
	public UISprite Arrow;
	
	public GameObject BtnClose;
	
	public GameObject BtnAgain; 
	
	public GameObject LevelBonus;
	
	public GameObject Confirm_Blink;
	public GameObject Again_Blink;
	
	/// <summary>
	/// Set by onClick_Again or onClick_Confirm before navigating. True leads to Mount_Item in
	/// SINGLE_START mode, and OnHide forwards it to the level-up screen.
	/// </summary>
	private bool backtoMountItem;

	public void HSPLoadRanking(HSPRanking ranking)
	{
		// Requests GLOBAL, ALL_TIME scores. The reply goes to onLoadHSPRankingComplete, which
		// writes this screen's CurrentRank, Arrow and Gap.
		ranking.QueryScoresByScope(HSPRanking.HSPRankingScope.GLOBAL, 
                                   HSPRanking.HSPRankingPeriod.ALL_TIME, 
									1, 
                                   1, 
                                   new onLoadHSPRankingComplete(this));
	}

	public override void Init (bool hasBackKey)
	{
		base.Init (hasBackKey);

		CUniPlug.DebugLog("Init(" + hasBackKey + ")");
		// Starts the two-step callback chain. The rank labels are filled from the callbacks, not
		// from OnShow.
		HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(), 1, new onLoadHSPRanking(this));
	}
		
	public override void OnShow ()
	{
        // The BGM AudioSource is found by object name once and cached for later shows.
        if(BGM == null)
        {
            BGM = GameObject.Find("BGM").gameObject.GetComponent<AudioSource>();
        }
        
        // Music plays at 0.3 when the effect volume is positive, otherwise it is muted.
        BGM.volume = (BP2NetUser.Instance.volumeEffect > 0) ? 0.3f : 0;

		// Hidden until the score callback decides whether a rank change is shown.
		Arrow.gameObject.SetActive(false);

		Gap.gameObject.SetActive(false);

		// Players with no purchases get CPopBuyFirst on every fifth play (counts 5, 10, 15).
		// Paying players get CPopBuySpecial when isLevelAfterSinglePlay is 1.
		if(BP2NetUser.Instance.getTotalBillingCount() == 0)
		{
			int nPlayCount = BP2NetUser.Instance.getTotalPlayCount();
			
			if(nPlayCount > 0 && nPlayCount % 5 == 0)
			{
				CPopBuyFirst buyFirst = new CPopBuyFirst();
				buyFirst.Show();
			}
		}
		else 
		{
			if (BP2NetUser.Instance.isLevelAfterSinglePlay == 1)
			{
				CPopBuySpecial buySpecial = new CPopBuySpecial();
				buySpecial.Show();
			}	
		}
		
		Char_Img_1P.spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][BP2NetUser.Instance.currentCharacter]["ename"]; 
		
		// While isLevelUp is set, the label shows level minus one; the Level_Up screen follows in
		// OnClickBackToMain.
		if(CCarrier.Instance.isLevelUp)
            Level_1p.text = (BP2NetUser.Instance.level - 1).ToString();
        else
            Level_1p.text = BP2NetUser.Instance.level.ToString();
		
		Nick_1p.text = BP2NetUser.Instance.nickName;
		
		// The "#,###0" format adds group separators and prints 0 for zero.
		Score1.GetComponent<UILabel>().text = string.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber1);
		Score2.GetComponent<UILabel>().text = string.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber2);
		Score3.GetComponent<UILabel>().text = string.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber3);
		Score4.GetComponent<UILabel>().text = string.Format("{0:#,###0}", CGameData.Instance.m_1P.m_nAmber4);
		
		
		CUniPlug.DebugLog("nAddGold = " + CCarrier.Instance.playResult.obtainGold + " " + CCarrier.Instance.retGold + " - " + BP2NetUser.Instance.gold);
		// Local gold is replaced with retGold from the carrier; obtainGold is only displayed.
		BP2NetUser.Instance.gold = CCarrier.Instance.retGold;
		Gold_Score.GetComponent<UILabel>().text = string.Format("{0:#,###0}", CCarrier.Instance.playResult.obtainGold);
		
		Score_Main.GetComponent<UILabel>().text = string.Format("{0:#,###0}", CCarrier.Instance.playResult.score);
		
		if(CCarrier.Instance.playResult.levelBonus > 0)
		{
			LevelBonus.GetComponent<UILabel>().text = "+" + string.Format("{0:#,###0}", CCarrier.Instance.playResult.levelBonus);
		}
		else
		{
			LevelBonus.GetComponent<UILabel>().text = "0";
		}
		
		// This label is set before the best-score branch updates successiveBestScore, so it shows
		// the value held before this game's record.
		Best_Score.GetComponent<UILabel>().text = string.Format("{0:#,###0}", BP2NetUser.Instance.successiveBestScore);
		
		// The flag is cleared so the popup does not return on the next show. Larva is raised to at
		// least 5, and both best-score fields take the play score cast to int.
		if(CCarrier.Instance.isBestScore)
		{
			CCarrier.Instance.isBestScore = false;		
			
			if(BP2NetUser.Instance.larva < 5) 
	        {
	            BP2NetUser.Instance.larva = 5;
	        }
			
	        CBestScore Best_Pop = new CBestScore();
	        Best_Pop.Show(CCarrier.Instance.playResult.score);
			BP2NetUser.Instance.successiveBestScore = (int)CCarrier.Instance.playResult.score;
			BP2NetUser.Instance.currentBestScore = (int)CCarrier.Instance.playResult.score;
		}
		else
		{
		}
		
		// 게임센터 리더보드 갱신
		switch ( CCarrier.Instance.mapDifficulty  )
		{
			// Difficulty 0 and 1 each post score and round to their own leaderboards. Difficulty
			// 2, and any other value, posts nothing.
			case 0: 
				BP2Net.Instance.UpdateLeaderBoard( CCarrier.Instance.playResult.score, "LEADERBOARD_ID_SINGLE_EASY" );
				BP2Net.Instance.UpdateLeaderBoard( CCarrier.Instance.playResult.round, "LEADERBOARD_ID_SINGLE_EASY_ROUND" );
				break;
			case 1:
				BP2Net.Instance.UpdateLeaderBoard( CCarrier.Instance.playResult.score, "LEADERBOARD_ID_SINGLE_NORMAL" );
				BP2Net.Instance.UpdateLeaderBoard( CCarrier.Instance.playResult.round, "LEADERBOARD_ID_SINGLE_NORMAL_ROUND" );
				break;
			case 2:
				break;
				
		}
		
		// Found by child path under this screen; the sprite name is the user's Country value.
		Transform trans = transform.Find("01_Box_Amber/Box1/FlagBox/Flag");
		trans.gameObject.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;
	}
	
	public override void OnBackKeyReleased ()
	{
		// With no popup open, back acts like a button press, reusing whatever backtoMountItem
		// already holds.
		if(CPopupManager.Instance.popupCount() == 0)
		{
			OnClickBackToMain();
		}
		else
		{
			// Otherwise only the top popup is closed; the return value is not used.
			if(CPopupManager.Instance.HideTop())
			{
			}
		}
			
		base.OnBackKeyReleased ();
	}
	
	public void onClick_Again()
	{
		backtoMountItem = true;
		OnClickBackToMain();
	}
	
	public void onClick_Confirm()
	{
		backtoMountItem = false;
		OnClickBackToMain();
	}
	
	public void OnClickBackToMain()
	{	
        // User data is refreshed on every exit. On the level-up path the single-play state and
        // m_autoDeny are left unchanged.
        BP2Net.Instance.RefreshUserData(-1, null);

		if (CCarrier.Instance.isLevelUp)
		{
			CUniPlug.Instance.sceneManager.DoNextScreen("Level_Up");
		}
		else
		{
			if (backtoMountItem)
			{
				CMount_Item cMountItem = (CMount_Item)CUniPlug.Instance.sceneManager.GetScreen("Mount_Item");
				cMountItem.SetMode(CMount_Item.MODE.SINGLE_START);
				CUniPlug.Instance.sceneManager.DoNextScreen("Mount_Item");
			}
			else
			{
				CUniPlug.Instance.sceneManager.DoNextScreen("GameMode");
			}
			
			BP2NetClient.Instance.SetSinglePlayState(false);
			BP2NetClient.Instance.m_autoDeny = false;
		}
	}
	
	public override void OnHide(CBaseScreen nextscreen)
	{

		// Matching is by name prefix, and the cast assumes a screen with that name is a CLevelUp.
		if(nextscreen.name.StartsWith("Level_Up") )
		{
			((CLevelUp)nextscreen).SetBackToMountItem(backtoMountItem, true);
			CUniPlug.DebugLog("@@@@@@@@@@@ backtoMountItem = " + backtoMountItem);
		}
		
		// At most one blink object is turned off, Again_Blink first.
		if(Again_Blink.activeSelf == true)
		{
			Again_Blink.SetActive(false);
		}
		else if(Confirm_Blink.activeSelf == true)
		{
			Confirm_Blink.SetActive(false);
		}
		base.OnHide(nextscreen);
	}
}
