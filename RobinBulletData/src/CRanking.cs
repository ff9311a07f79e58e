/*
 * Runs a ranking screen with three tabs: world and country rankings come from HSPRanking, and
 * special match rankings come from BP2Net. A tab click sets m_nSelectIndex and starts
 * requestRankingList, which waits 0.1 s and then calls either HSPLoadRanking(1, 50) or
 * requestMatchRanking. On the HSP path, onLoadHSPRanking receives the ranking object and
 * HSPLoadRanking(HSPRanking) queries weekly scores. onLoadHSPRankingComplete then fills TotalRank
 * and asks for player profiles, and OnReceiveProfiles merges them and builds the rows. On the
 * match path, rows are drawn only after a user data refresh has signalled through
 * isRefreshedUserData. Each successful result path calls ResetScrollView before adding rows; that
 * call clears TotalRank and the grid and switches the visible tab layout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

using UniPlug;

public class CRanking : CBaseScreen {

	/// <summary>
	/// One row of the ranking list. HSP rows start with only rank, score and memberNO; the other
	/// fields are filled later from profile JSON whose "hanoId" equals memberNO.
	/// </summary>
	public class RANKER {
		public int rankNum;
		public string nickname;
		public ulong currentBestScore;

		public string contryCode;
		public int chrIdx;
		public int level;

		public int findType;
		public string memberNO;
        public ulong memberID;
		
		/// <summary>
		/// A value of -1 in chrIdx or level means unset, and AddScrollItem then leaves the
		/// character image or level label as it is. memberID 0 makes OnClickItem show an alert
		/// instead of a profile.
		/// </summary>
		public RANKER() {
            contryCode = "KR";
            chrIdx = -1;
            level = -1;
            findType = 2;
            memberID = 0;
		}
	};

	/// <summary>
	/// Callback for HSPRanking.LoadRanking. With a ranking, it hands off to
	/// HSPLoadRanking(HSPRanking), which starts the score query. A null ranking clears the list and
	/// shows the no-record message, and a failure shows a retry alert. Both of those paths hide the
	/// connecting indicator.
	/// </summary>
	private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB {
		private CRanking _instance;

		public onLoadHSPRanking(CRanking instance)
		{
			_instance = instance;
		}

		public void OnRankingLoad(HSPRanking ranking, HSPResult result)
		{
			if (result.IsSuccess() == true)
			{
				CUniPlug.DebugLog("OnRankingLoad success " + result.GetCode() + " : " + result.GetDetail() + " ");
				if(ranking != null)
					_instance.HSPLoadRanking(ranking);
				else
				{
					CUniPlug.DebugLog("ranking is null");
					_instance.ResetScrollView ();
					_instance.NoDataControl(Localization.Get("RK_LBL_NO_RECORD"), true);
					CConnectingIndicator.Instance.Hide();
				}
			}
			else
			{
				CUniPlug.DebugLog("OnRankingLoad fail " + result.GetCode() + " : " + result.GetDetail() + " ");
				CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("RK_LBL_WAIT_AGAIN"));
				CConnectingIndicator.Instance.Hide();
			}		
		}
	}
		
	/// <summary>
	/// Callback for the weekly score query. It clears the list, fills the player's own panel and
	/// queues other players in TotalRank, then either requests their profiles or shows a no-data
	/// message.
	/// </summary>
	public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB {
		private CRanking _instance;

		public onLoadHSPRankingComplete(CRanking instance)
		{
			_instance = instance;
		}

		public void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result)
		{
			if (result.IsSuccess() == true)
			{
				CUniPlug.DebugLog("****** Request Ranking" + "====SUCCESS ");
				CUniPlug.DebugLog("OnScoresReceive success " + result.GetCode() + " : " + result.GetDetail() + " ");
                CUniPlug.DebugLog("my rnak : " + (myScore != null ? myScore.GetGrade() + " : " + myScore.GetScore() : "null"));
                
				CUniPlug.DebugLog("scores : " + (scores != null ? scores.Count : 0));
				
                _instance.ResetScrollView ();
                
                if(myScore != null)
					_instance.UpdateMyRankData(myScore);
                
                // Member numbers of the other players. Whether this list is empty decides below
                // whether a profile request is sent.
                List<long> membersNo = new List<long>();
                
				RANKER ranker = null;
                if(scores != null) {
                    if (scores.Count > 0) {
                        for(int i = 0; i < scores.Count; i++) {
                            // The player's own entry is skipped because it is shown in MyRankPanel
                            // instead.
                            if (myScore != null && scores[i].GetMemberNo() == myScore.GetMemberNo()) {
                                continue;
                            }
                            CUniPlug.DebugLog(scores[i].GetGrade() + " : " + scores[i].GetScore());
                            membersNo.Add(scores[i].GetMemberNo());
                            ranker = new RANKER();
                            ranker.currentBestScore = (uint)scores[i].GetScore();
                            ranker.rankNum = scores[i].GetGrade();
                            // The player's own country is a placeholder here: UpdateRankingList
                            // replaces it with each profile's countryCode, and
                            // UpdateLocalRankingList keeps it.
                            ranker.contryCode = BP2NetUser.Instance.Country;
                            ranker.memberNO = scores[i].GetMemberNo().ToString();
                            _instance.TotalRank.Add (ranker);
                            ranker = null;
                        }
					CUniPlug.DebugLog("added members : " + membersNo.Count);
                    }
                } else {
                    CUniPlug.DebugLog("scores is null");
                }
                
                ranker = null;
                
                // When others were found, OnReceiveProfiles hides the indicator later and builds
                // the rows. Otherwise the message depends on the own score: a score above 0 means
                // the player is ranked but alone, which gives "no ranking data"; a missing or zero
                // score gives "no record".
                if(membersNo.Count > 0) {
                    BP2Net.Instance.getOtherUserData(membersNo, _instance.OnReceiveProfiles);
                } else {
					CConnectingIndicator.Instance.Hide();
                    if(myScore != null && myScore.GetScore() > 0) {
						_instance.NoDataControl(Localization.Get("RK_LBL_NO_RANKING_DATA"), true);
                    } else {
						_instance.NoDataControl(Localization.Get("RK_LBL_NO_RECORD"), true);
                    }
                }


			} else {
				CConnectingIndicator.Instance.Hide();
				CUniPlug.DebugLog("OnScoresReceive fail : " + result.GetCode() + " : " + result.GetDetail() + " ");
                CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("RK_LBL_WAIT_AGAIN"));
            }
		}
	};
    
	/// <summary>
	/// Rows waiting for profile data. ResetScrollView clears it, and UpdateRankingList and
	/// UpdateLocalRankingList turn it into list items.
	/// </summary>
	public List<RANKER> TotalRank = new List<RANKER>();
	
	public GameObject m_tapWorldRank;
	public GameObject m_tapLocalRank;
	public GameObject m_tapMatchRank;

	public GameObject m_layoutWorldRank;
	public GameObject m_layoutLocalRank;
	public GameObject m_layoutMatchRank;

	public GameObject m_panelWindow;
	public GameObject m_panelMyRank;

	private UIScrollView m_ScrollView;
	private UIGrid       m_Grid;

	/// <summary>
	/// m_nSelectIndex is the requested tab (0 world, 1 country, 2 match) and m_nCurrentIndex is the
	/// tab shown, which ShowMainUI sets. Both are -1 when no tab has been chosen.
	/// </summary>
	private int m_nSelectIndex;
	private int m_nCurrentIndex;

	/// <summary>
	/// Start rank and entry count for the HSP score query, clamped by HSPLoadRanking(int, int).
	/// </summary>
	private int hspReqRankingStartIdx;
	private int hspReqRankingCount;

	/// <summary>
	/// Positions in specialMatchInfo["list"]: the one requested and the one currently shown. A
	/// requested value of -1 means the last entry.
	/// </summary>
	private int m_nReqMatchIndex;
	private int m_nCurMatchIndex;

	/// <summary>
	/// Set by Init and by initialize, so other code can reach the open screen.
	/// </summary>
	private static CRanking _instance;
	public CRanking() {}
	
	public static CRanking Instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	public override void Init(bool hasBackKey)
    {
		base.Init (hasBackKey);
		
		CUniPlug.DebugLog("Init(" + hasBackKey + ")");
		
		Instance = this;
		
		initialize();
		
	}

	/// <summary>
	/// With no popup open the back key closes the screen; otherwise it only hides the top popup.
	/// </summary>
	public override void OnBackKeyReleased()
	{
		if(CPopupManager.Instance.popupCount() == 0)
		{
			OnClickBtnClose();
		}
		else
		{
			if(!CPopupManager.Instance.HideTop())
			{
			}
		}
		
		base.OnBackKeyReleased();
	}

	/// <summary>
	/// Accumulates unscaled real time so the countdown label is rewritten about every half second.
	/// </summary>
	float mDelta = 0.0f;
	public override void Update()
    {
		mDelta += RealTime.deltaTime;
		// Only the world and country tabs (0 and 1) show the weekly reset countdown. When
		// m_nCurrentIndex is -1 the test still passes, but no label is found and nothing is
		// written.
		if( 0.5f < mDelta && m_nCurrentIndex < 2 )
		{
			// Subtracting 0.5 instead of resetting to zero keeps the cadence: 0.53 becomes 0.03,
			// not 0.
			mDelta = mDelta - 0.5f;
		    TimeSpan remainTime = m_restTimeUTC - DateTime.UtcNow;
			
			UILabel remainLabel = null;
			if(m_nCurrentIndex == 0) {
				remainLabel = CUniPlug.FindObject("RemainTime:Label", m_layoutWorldRank).GetComponent<UILabel>();
			} else if(m_nCurrentIndex == 1) {
				remainLabel = CUniPlug.FindObject("RemainTime:Label", m_layoutLocalRank).GetComponent<UILabel>();
			}
			if(remainLabel != null) {
				// For example, 2 days 5 hours 7 minutes left gives "02 Day 05:07".
				remainLabel.text = string.Format("{0:D2} Day {1:D2}:{2:D2}", remainTime.Days, remainTime.Hours, remainTime.Minutes);
			}
		}
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Resets both tab indices and looks up every UI object by name path. It must run before any
	/// handler that touches m_Grid, m_ScrollView or the layouts.
	/// </summary>
	private void initialize()
    {
		if(_instance == null)
        {
			Instance = this;
		}
		
		m_nSelectIndex = -1;
		m_nCurrentIndex = -1;
		
		//UI
		GameObject goMainUI = CUniPlug.FindObject("1_TopLayout", this.transform.gameObject);
		
		m_tapWorldRank = CUniPlug.FindObject("BtnWorldRank", goMainUI);
		m_tapLocalRank = CUniPlug.FindObject("BtnLocalRank", goMainUI);
		m_tapMatchRank = CUniPlug.FindObject("BtnMatchRank", goMainUI);
		
		m_layoutWorldRank = CUniPlug.FindObject("2_WorldRankTopLayout", this.transform.gameObject);
		m_layoutLocalRank = CUniPlug.FindObject("3_LocalRankTopLayout", this.transform.gameObject);
		m_layoutMatchRank = CUniPlug.FindObject("4_MatchRankTopLayout", this.transform.gameObject);
		
		m_panelWindow = CUniPlug.FindObject("Window", this.transform.gameObject);
		m_panelMyRank = CUniPlug.FindObject("MyRankPanel", m_panelWindow);
		
		m_ScrollView = CUniPlug.FindObject("Scroll View", m_panelWindow).GetComponent<UIScrollView>();
		m_Grid = CUniPlug.FindObject("Scroll View:Grid", m_panelWindow).GetComponent<UIGrid>();
	}
	
	// ========= 메인 랭킹 탭 =========
	public void OnClickTappedWorldRank() {
		CUniPlug.DebugLog("월드 랭킹 탭 시");
        
        // Clicking the tab already shown does nothing. Otherwise the selection is recorded and the
        // request coroutine is started by name.
        if(m_nCurrentIndex != 0) {
    		m_nSelectIndex = 0;
    		StartCoroutine("requestRankingList");		
        }
	}
	
	public void OnClickTappedLocalRank() {
		CUniPlug.DebugLog("국가별 랭킹 탭 시");
        
        if(m_nCurrentIndex != 1) {
    		m_nSelectIndex = 1;
    		StartCoroutine("requestRankingList");
        }
	}
	
	public void OnClickTappedMatchRank() {
		CUniPlug.DebugLog("매치 랭킹 탭 시");
        
        if(m_nCurrentIndex != 2) {
    		m_nSelectIndex = 2;
    		// Both match indices return to -1 so that requestMatchRanking opens the last match in
    		// the list.
    		m_nReqMatchIndex = -1;
    		m_nCurMatchIndex = -1;
    		StartCoroutine("requestRankingList");
        }
	}
	
	public void OnClickBtnRankingReward() {
		CUniPlug.DebugLog("랭킹 보상 버튼 클릭!");
		CPopWorldReward obj = new CPopWorldReward();
		GameObject goMyRankPanel = CUniPlug.FindObject("MyRankPanel", m_panelWindow);
		// The rank comes from MyRankPanel's RankData, which UpdateMyRankData or
		// UpdateMatchMyRankData last wrote. The weekly reset time goes along with it.
		obj.m_nRank = goMyRankPanel.GetComponent<RankData>().rankNum;
		obj.Show(m_restTimeUTC);
	}
	
	public void OnClickBtnSpecialReward() {
		if(BP2Net.Instance.specialMatchInfo["list"] != null)
		{
			CSpecial_Reward ui = new CSpecial_Reward();
			// Opens the reward for the list entry at position "latestListIdx", passing that
			// entry's "idx".
			ui.Show(BP2Net.Instance.specialMatchInfo["list"][BP2Net.Instance.specialMatchInfo["latestListIdx"].AsInt]["idx"].AsInt);
		}
		else
		{
			CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("LBL_NO_SPECIAL_MATCH"));
		}
	}
	
	public void OnClickBtnPrevMatch() {
		CUniPlug.DebugLog("== 이전 매치 랭킹");
		// Moving back only works while the shown match is not the first. Next is likewise limited
		// to below the last index: with 3 matches and index 2 shown, Next is ignored.
		if(m_nCurMatchIndex > 0) {
        	m_nReqMatchIndex = m_nCurMatchIndex - 1;
        	StartCoroutine("requestRankingList");
        }
	}
	
	public void OnClickBtnNextMatch() {
		CUniPlug.DebugLog("== 다음 매치 랭킹");
		if(BP2Net.Instance.specialMatchInfo["list"] != null && m_nCurMatchIndex < BP2Net.Instance.specialMatchInfo["list"].Count - 1 ) {
        	m_nReqMatchIndex = m_nCurMatchIndex + 1;
        	StartCoroutine("requestRankingList");
        }
	}
	
	public void OnClickBtnClose() {
		((CSceneManager)CUniPlug.Instance.sceneManager).DoPrevScreen();
	}
	
	/// <summary>
	/// Shows only the layout for the given tab and turns on its toggle when it is off, clearing the
	/// other two. Prev and next start enabled here; doneSpecialMatchRanking narrows them later. Any
	/// index outside 0–2, such as -1, matches no case but is still stored as current.
	/// </summary>
	private void ShowMainUI(int tapIndex)
    {
		//Main UI : switch
		switch (tapIndex) {
		case 0:
			m_layoutLocalRank.SetActive(false);
			m_layoutMatchRank.SetActive(false);			
			m_layoutWorldRank.SetActive(true);
			
			if(!m_tapWorldRank.GetComponent<UIToggle>().value)
            {
				m_tapWorldRank.GetComponent<UIToggle>().value = true;
				m_tapLocalRank.GetComponent<UIToggle>().value = false;
				m_tapMatchRank.GetComponent<UIToggle>().value = false;
    		}
			break;
		case 1:
			m_layoutMatchRank.SetActive(false);	
			m_layoutWorldRank.SetActive(false);
			m_layoutLocalRank.SetActive(true);
			
			if(!m_tapLocalRank.GetComponent<UIToggle>().value)
            {
				m_tapWorldRank.GetComponent<UIToggle>().value = false;
				m_tapLocalRank.GetComponent<UIToggle>().value = true;
				m_tapMatchRank.GetComponent<UIToggle>().value = false;
    		}
			break;
		case 2:
			m_layoutWorldRank.SetActive(false);
			m_layoutLocalRank.SetActive(false);
			m_layoutMatchRank.SetActive(true);
			
			if(!m_tapMatchRank.GetComponent<UIToggle>().value)
            {
				m_tapWorldRank.GetComponent<UIToggle>().value = false;
				m_tapLocalRank.GetComponent<UIToggle>().value = false;
				m_tapMatchRank.GetComponent<UIToggle>().value = true;
    		}
    		
    		UIButton btnPrev = CUniPlug.FindObject("BtnPrevMatch", m_layoutMatchRank).GetComponent<UIButton>();
    		UIButton btnNext = CUniPlug.FindObject("BtnNextMatch", m_layoutMatchRank).GetComponent<UIButton>();
    		btnPrev.enabled = true;
    		btnNext.enabled = true;
    		
			break;		
		}
		m_nCurrentIndex = tapIndex;
	}
    
	private void AddScrollItem(RANKER rank)
    {
		// Each row is a new instance of the RankListItem prefab. RankData on the row keeps the
		// ranker's identifiers so OnClickItem can read them from the clicked button.
		GameObject go = (GameObject) GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/RankListItem"));
		go.SetActive(true);

        go.GetComponent<UIButton>().AddOnClick(this.OnClickItem);
        go.GetComponent<RankData>().rankNum = rank.rankNum;
        go.GetComponent<RankData>().findType = rank.findType;
        go.GetComponent<RankData>().memberNo = rank.memberNO;
        go.GetComponent<RankData>().memberID = rank.memberID;
        
        go.transform.Find("UserNick").GetComponent<UILabel>().text = rank.nickname;
        CUniPlug.DebugLog("====국가코드 : " + rank.contryCode);
        go.transform.Find("FlagBox").Find("Flag").GetComponent<UISprite>().spriteName = rank.contryCode;
		// Ranks 1 to 3 use the sprite "rank_N" and hide the number. Higher ranks hide the sprite
		// and show the number. Zero or a negative rank also takes the sprite branch.
		if (rank.rankNum > 3) {
			go.transform.Find("Rank_Box").Find("Sprite").gameObject.SetActive(false);
			go.transform.Find("Rank_Box").Find("Rank").GetComponent<UILabel>().text = rank.rankNum.ToString();
		} else {
			go.transform.Find("Rank_Box").Find("Sprite").GetComponent<UISprite>().spriteName = "rank_" + rank.rankNum.ToString();
			go.transform.Find("Rank_Box").Find("Rank").gameObject.SetActive(false);
		}
		
		// chrIdx indexes the static_tbl_character table in baseData, and the sprite name is "S_"
		// plus that entry's nameEN.
		if(rank.chrIdx != - 1) {
			go.transform.Find("User_Frame").Find("Img_User").GetComponent<UISprite>().spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][rank.chrIdx]["nameEN"];
		}
		
		if(rank.level != -1) {
			go.transform.Find("User_Frame").Find("Level").GetComponent<UILabel>().text = rank.level.ToString();
		}
		
        // The format groups thousands: 1234567 shows as "1,234,567" and 0 as "0".
        go.transform.Find("UserExp").gameObject.GetComponent<UILabel>().text = string.Format("{0:#,###0}", rank.currentBestScore);

		m_Grid.AddChild(go.transform);
		// The scale is set back to one after parenting to the grid. Callers call Reposition once
		// after all rows are added.
		go.transform.localScale = Vector3.one;
	}
	
	private void OnClickItem()
    {
		CUniPlug.DebugLog("랭킹 아이템 선택");
		// UIButton.current is the button that fired this click, which is the row created by
		// AddScrollItem.
		GameObject go=UIButton.current.gameObject;
		
		if(go != null)
        {
			RankData rankerSNO = go.GetComponent<RankData>();
			
			CUniPlug.DebugLog("rankerSNO.memberId : " + rankerSNO.memberID);
			CUniPlug.DebugLog("rankerSNO.memberNo : " + rankerSNO.memberNo);
			
			// A memberID of 0 means no profile was matched for this row, so an alert replaces the
			// profile popup.
			if(rankerSNO.memberID != 0)
			{
				CPopProfile m_pop = new CPopProfile(rankerSNO.findType, rankerSNO.memberNo);
				m_pop.Show();
                m_pop = null;
			}
			else
			{
				CAlert m_alert = new CAlert();
				m_alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("NOT_JOINED_GAME_USER"));
                m_alert = null;
			}
		}
	}

	IEnumerator requestRankingList() {
		// The 0.1 s wait comes before the request. Tab 2 goes to the match path, and the other
		// tabs load ranks 1 to 50.
		yield return new WaitForSeconds(0.1f);
		if(m_nSelectIndex != 2) {
			CUniPlug.DebugLog("****** Request Ranking");
			HSPLoadRanking(1, 50);
				
		} else {
			requestMatchRanking();
		}
	}
	
	/// <summary>
	/// Starts a user data refresh and the match ranking request together. The flag is cleared first
	/// so doneSpecialMatchRanking waits for this refresh. With no match list, it shows an empty
	/// match view and disables both arrows.
	/// </summary>
	private void requestMatchRanking() {
	    if(BP2Net.Instance.specialMatchInfo["list"] != null) {
    		CConnectingIndicator.Instance.Show(0.5f);
    		
    		// 유저 정보를 갱신하고 매치로 넘어간다.
    		isRefreshedUserData = false;
    		BP2Net.Instance.RefreshUserData(15, this.onRefreshUserData);

    		CUniPlug.DebugLog("매치 랭킹 갯수 : " + BP2Net.Instance.specialMatchInfo["list"].Count);
    		
    		if(m_nReqMatchIndex == -1 ) {
    			// -1 selects the last entry: a list of 4 matches gives index 3.
    			m_nReqMatchIndex = BP2Net.Instance.specialMatchInfo["list"].Count -1;
    		}
    		
    		BP2Net.Instance.SpecialMatchRanking(BP2Net.Instance.specialMatchInfo["list"][m_nReqMatchIndex]["idx"].AsInt, this.onSpecialMatchRanking);

    	} else {
    		ResetScrollView();
    		
    		string strMissionName = Localization.Get("TAB_LBL_MATCHRANKING");
    		
	    	UniPlug.CUniPlug.FindObject("LblMatchName", m_layoutMatchRank).GetComponent<UILabel>().text = strMissionName;

    		UpdateMatchMyRankData(0, 0);
    		NoDataControl(Localization.Get("RK_LBL_NO_RECORD"), true);
    		
    		UIButton btnPrev = CUniPlug.FindObject("BtnPrevMatch", m_layoutMatchRank).GetComponent<UIButton>();
    		btnPrev.enabled = false; 
    		btnPrev.state = UIButtonColor.State.Disabled;
    		UIButton btnNext = CUniPlug.FindObject("BtnNextMatch", m_layoutMatchRank).GetComponent<UIButton>();
    		btnNext.enabled = false; 
    		btnNext.state = UIButtonColor.State.Disabled;
	    }
	}
	
	/// <summary>
	/// Set only by onRefreshUserData, whatever its retCode. doneSpecialMatchRanking polls it.
	/// </summary>
	bool isRefreshedUserData = false;
	void onRefreshUserData(int retCode)
	{
		isRefreshedUserData = true;
	}
	
	void onSpecialMatchRanking(int retCode,	int matchIdx,
			int group,
			JSONArray ranking,
			JSONNode myRank )
	{
		// The result is handed to a coroutine so it can wait for the user refresh before drawing.
		StartCoroutine(doneSpecialMatchRanking(retCode, matchIdx, group, ranking, myRank));
	}
	
	private IEnumerator doneSpecialMatchRanking(int retCode,
			int matchIdx,
			int group,
			JSONArray ranking,
			JSONNode myRank )
	{
		// The loop polls every 0.1 s and always waits at least once. The own-rank panel then uses
		// the refreshed BP2NetUser data.
		do {
			yield return new WaitForSeconds(0.1f);
		} while(isRefreshedUserData == false);
		
		ResetScrollView();
		
		// The title is read under the key "title" plus the user's language postfix.
		string strMissionName = BP2Net.Instance.specialMatchInfo["list"][m_nReqMatchIndex]["title"+ BP2NetUser.Instance.LanguagePostfix];
		
		// Not joined or failure shows "-" as the own rank and the no-record message. Any other
		// code besides 1 draws no rows.
		if(retCode == (int)BP2Net.ERRORCODE.SPECIAL_RANKING_NO_JOIN || retCode == (int)BP2Net.ERRORCODE.FAIL) {
			CUniPlug.DebugLog("참여하지 않은 스페셜 매치 입니다.");
			UpdateMatchMyRankData(0, 0);
			NoDataControl(Localization.Get("RK_LBL_NO_RECORD"), true);
		} else if(retCode == 1) {
			
			UniPlug.CUniPlug.FindObject("NotJoinPanel", m_panelWindow).SetActive(false);
			
			foreach (JSONNode mission in BP2Net.Instance.specialMatchInfo["list"].AsArray) {
				if(mission["idx"].AsInt == matchIdx) {
					break;
				}
			}
			
			// The own rank and score come straight from the response JSON.
			if(myRank != null) {
				UpdateMatchMyRankData(myRank["rank"].AsInt, myRank["score"].AsUInt64);
			}
			
			foreach (JSONNode user in ranking) {
				// 자기 자신이 아닌 경우만 추가
				if(user["userIdx"].AsUInt64 == BP2NetUser.Instance.userIdx) {
					
				} else {
					CUniPlug.DebugLog("타인의 랭킹 보여주기");
                    
                    RANKER ranker = new RANKER();
                    ranker.rankNum = user["rank"].AsInt;
                    ranker.currentBestScore = user["score"].AsUInt64;
                    ranker.nickname = user["nickName"];
                    ranker.contryCode = user["countryCode"];
                    
					ranker.chrIdx = user["chIdx"].AsInt;
					
					// A missing level becomes 1. findType 1 marks match rows, and both memberNO
					// and memberID come from userIdx.
					if(user["level"] != null)
						ranker.level = user["level"].AsInt;
					else
						ranker.level = 1;
					
					ranker.findType = 1;
                    ranker.memberNO = user["userIdx"];
                    ranker.memberID = user["userIdx"].AsUInt64;
					AddScrollItem(ranker);
	                ranker = null;
				}
			}
			m_Grid.Reposition();
			m_ScrollView.ResetPosition();
		}
		
		// The shown index is updated for every retCode, so prev and next always step from the
		// match whose title is displayed.
		m_nCurMatchIndex = m_nReqMatchIndex;
		UniPlug.CUniPlug.FindObject("LblMatchName", m_layoutMatchRank).GetComponent<UILabel>().text = strMissionName;

		// With several matches, the first disables prev, the last disables next and a middle one
		// enables both. For example, 3 matches at index 0 give prev off and next on. A single
		// match disables both.
		if(BP2Net.Instance.specialMatchInfo["list"].Count > 1) {
			
			if(m_nCurMatchIndex == 0) {
				UIButton btnPrev = CUniPlug.FindObject("BtnPrevMatch", m_layoutMatchRank).GetComponent<UIButton>();
				btnPrev.enabled = false; 
				btnPrev.state = UIButtonColor.State.Disabled;
				UIButton btnNext = CUniPlug.FindObject("BtnNextMatch", m_layoutMatchRank).GetComponent<UIButton>();
				btnNext.enabled = true; 
				btnNext.state = UIButtonColor.State.Normal;
			} else if(m_nCurMatchIndex == BP2Net.Instance.specialMatchInfo["list"].Count - 1) {
				UIButton btnPrev = CUniPlug.FindObject("BtnPrevMatch", m_layoutMatchRank).GetComponent<UIButton>();
				btnPrev.enabled = true; 
				btnPrev.state = UIButtonColor.State.Normal;
				UIButton btnNext = CUniPlug.FindObject("BtnNextMatch", m_layoutMatchRank).GetComponent<UIButton>();
				btnNext.enabled = false; 
				btnNext.state = UIButtonColor.State.Disabled;
			} else {
				UIButton btnPrev = CUniPlug.FindObject("BtnPrevMatch", m_layoutMatchRank).GetComponent<UIButton>();
				btnPrev.enabled = true; 
				btnPrev.state = UIButtonColor.State.Normal;
				UIButton btnNext = CUniPlug.FindObject("BtnNextMatch", m_layoutMatchRank).GetComponent<UIButton>();
				btnNext.enabled = true; 
				btnNext.state = UIButtonColor.State.Normal;
			}
			
    	} else {
    		UIButton btnPrev = CUniPlug.FindObject("BtnPrevMatch", m_layoutMatchRank).GetComponent<UIButton>();
    		btnPrev.enabled = false;
    		btnPrev.state = UIButtonColor.State.Disabled;
    		UIButton btnNext = CUniPlug.FindObject("BtnNextMatch", m_layoutMatchRank).GetComponent<UIButton>();
    		btnNext.enabled = false; 
    		btnNext.state = UIButtonColor.State.Disabled;
    	}
    	
    	CConnectingIndicator.Instance.Hide();
		
	}
	
    /// <summary>
    /// Fills the own-rank panel from the local user (nickname, country, current character, level)
    /// plus the given rank and score.
    /// </summary>
    public void UpdateMatchMyRankData(int numRank, ulong score) {
		
        GameObject goMyRankPanel = UniPlug.CUniPlug.FindObject("MyRankPanel", m_panelWindow);
		
        goMyRankPanel.GetComponent<RankData>().rankNum = numRank;
        
        UniPlug.CUniPlug.FindObject("UserNick", goMyRankPanel).GetComponent<UILabel>().text = BP2NetUser.Instance.nickName;
        UniPlug.CUniPlug.FindObject("FlagBox:Flag", goMyRankPanel).GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;
        CUniPlug.DebugLog("==rank : " + numRank);
        // Rank display follows the row rules: above 3 shows the number, 1 to 3 shows a sprite, and
        // 0 shows "-" with the sprite hidden.
        if(numRank > 3) {
            CUniPlug.DebugLog("111111rank : " + numRank);
            UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).SetActive(true);
            CUniPlug.DebugLog("22222rank : " + numRank);
            UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).SetActive(false);
            CUniPlug.DebugLog("33333rank : " + numRank + " " + numRank.ToString());
            UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).GetComponent<UILabel>().text = numRank.ToString();
        } else {
            if(numRank == 0) {
                UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).GetComponent<UILabel>().text = "-";
                UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).SetActive(true);
                UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).SetActive(false);
            } else {
                UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).SetActive(false);
                UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).GetComponent<UISprite>().spriteName = "rank_" + numRank.ToString();
                UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).SetActive(true);
            }
        }
        
		CUniPlug.DebugLog("current : S_" + BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter).ename);
		
		UniPlug.CUniPlug.FindObject("User_Frame:Img_User", goMyRankPanel).GetComponent<UISprite>().spriteName = "S_" + BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter).ename;
        UniPlug.CUniPlug.FindObject("User_Frame:Level", goMyRankPanel).GetComponent<UILabel>().text = BP2NetUser.Instance.level.ToString();
        UniPlug.CUniPlug.FindObject("UserExp", goMyRankPanel).GetComponent<UILabel>().text = string.Format("{0:#,###0}", score);
	}

	DateTime m_restTimeUTC;

	/// <summary>
	/// Clamps the start to at least 1 and the count to at most 500: (0, 800) becomes start 1 and
	/// count 500, though the log shows the raw arguments. The world tab uses country number 1;
	/// other tabs use the saved "Country_Code_Num".
	/// </summary>
	public void HSPLoadRanking(int index, int count) {
        CConnectingIndicator.Instance.Show(0.5f);
        
		hspReqRankingStartIdx = index;
		if(hspReqRankingStartIdx < 1)
			hspReqRankingStartIdx = 1;

		hspReqRankingCount = count;
		if(hspReqRankingCount > 500)
			hspReqRankingCount = 500;
		
		CUniPlug.DebugLog("HSPLoadRanking(" + index + "," + count + ") : " + HSPCore.GetInstance().GetGameNo());
		
        int countryNo = 0;
        
        if(m_nSelectIndex == 0) {
            countryNo = 1;
        } else {
            countryNo = CSaveData.data["Country_Code_Num"].AsInt;
        }
        
		HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(), countryNo, new onLoadHSPRanking(this));
	}
	
	public void HSPLoadRanking(HSPRanking ranking) {
		// The query uses the Geo scope with a weekly period and the start and count stored by the
		// first overload, so that overload must run first.
		ranking.QueryScoresByScope(HSPRanking.HSPRankingScope.Geo, HSPRanking.HSPRankingPeriod.Weekly
									, hspReqRankingStartIdx, hspReqRankingCount, new onLoadHSPRankingComplete(this));
		// The weekly reset date is shifted back nine hours and then drives the countdown in
		// Update, which compares it with DateTime.UtcNow.
		m_restTimeUTC = ranking.GetResetDate(HSPRanking.HSPRankingPeriod.Weekly);
		m_restTimeUTC = m_restTimeUTC.AddHours(-9); 
	}
	public void onHideLoadRanking(CPopupManager.CPopupBase p)
	{

	}
	
	/// <summary>
	/// Clears queued rows and list items, hides the no-data panel and shows the layout for
	/// m_nSelectIndex, which makes the requested tab current.
	/// </summary>
	public void ResetScrollView()
    {
        if(TotalRank.Count > 0) {
            TotalRank.Clear();
        }
		
		foreach (Transform t in m_Grid.transform) {
			GameObject.Destroy(t.gameObject);
		}

		// Destroy takes effect at the end of the frame, so the children are detached first.
		// Otherwise Reposition would still lay them out.
		m_Grid.transform.DetachChildren();
		m_Grid.Reposition();
		m_ScrollView.ResetPosition();

		NoDataControl(null, false);
		
		ShowMainUI(m_nSelectIndex);
	}
    
	/// <summary>
	/// Shows or hides NotJoinPanel. A null message leaves its label text unchanged.
	/// </summary>
	public void NoDataControl(string ment, bool bShow) {
        // 내 랭킹 no data 컨트롤
		GameObject goNoData = UniPlug.CUniPlug.FindObject("NotJoinPanel", m_panelWindow);
        goNoData.SetActive(bShow);
		if(ment != null)
        	UniPlug.CUniPlug.FindObject("Label", goNoData).GetComponent<UILabel>().text = ment;
	}
    
	/// <summary>
	/// Same panel filling as UpdateMatchMyRankData, but the rank and score come from the HSP score.
	/// </summary>
	public void UpdateMyRankData(HSPScore myScore)
	{
        GameObject goMyRankPanel = UniPlug.CUniPlug.FindObject("MyRankPanel", m_panelWindow);

		int numRank = myScore.GetGrade();

		goMyRankPanel.GetComponent<RankData>().rankNum = numRank;
        UniPlug.CUniPlug.FindObject("FlagBox:Flag", goMyRankPanel).GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;
        UniPlug.CUniPlug.FindObject("UserNick", goMyRankPanel).GetComponent<UILabel>().text = BP2NetUser.Instance.nickName;
        if(numRank > 3) {
            UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).GetComponent<UILabel>().text = numRank.ToString();
            UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).SetActive(true);
            UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).SetActive(false);
        } else {
            if(numRank == 0) {
                UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).GetComponent<UILabel>().text = "-";
                UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).SetActive(true);
                UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).SetActive(false);
            } else {
                UniPlug.CUniPlug.FindObject("Rank_Box:Rank", goMyRankPanel).SetActive(false);
                UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).GetComponent<UISprite>().spriteName = "rank_" + numRank.ToString();
                UniPlug.CUniPlug.FindObject("Rank_Box:Sprite", goMyRankPanel).SetActive(true);
            }
        }
        
        UniPlug.CUniPlug.FindObject("User_Frame:Img_User", goMyRankPanel).GetComponent<UISprite>().spriteName = "S_" + BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter).ename;
        UniPlug.CUniPlug.FindObject("User_Frame:Level", goMyRankPanel).GetComponent<UILabel>().text = BP2NetUser.Instance.level.ToString();
        UniPlug.CUniPlug.FindObject("UserExp", goMyRankPanel).GetComponent<UILabel>().text = string.Format("{0:#,###0}", myScore.GetScore());
	}
    
    /// <summary>
    /// For each queued row, it takes the first profile whose "hanoId" equals memberNO and copies
    /// its fields, including country. A row with no match keeps its defaults and is still added.
    /// </summary>
    public void UpdateRankingList(JSONArray profiles)
    {
        for (int i = 0; i < TotalRank.Count; i++)
        {
            RANKER item = TotalRank[i];
            
    		foreach (JSONNode user in profiles) {
    			if(item.memberNO.CompareTo((string)user["hanoId"]) == 0) {
    				item.nickname = user["nickName"];
    				// "chSlot" becomes chrIdx, which AddScrollItem uses as an index into
    				// static_tbl_character.
    				item.chrIdx = user["chSlot"].AsInt;
        			item.contryCode = user["countryCode"];
    				item.level = user["level"].AsInt;
    				item.memberID = user["userIdx"].AsUInt64;
    				break;
    			}
    		}
    		
    		AddScrollItem(item);
    		
        }
        m_Grid.Reposition();
		m_ScrollView.ResetPosition();
    }
    
    public void UpdateLocalRankingList(JSONArray profiles)
    {
        CUniPlug.DebugLog(profiles.Count + " profiles");
        for (int i = 0; i < TotalRank.Count; i++)
        {
            RANKER item = TotalRank[i];
            // Country rows all show the player's own country; the profile's countryCode is not
            // read.
            item.contryCode = BP2NetUser.Instance.Country;
    		foreach (JSONNode user in profiles) {
    			if(item.memberNO.CompareTo((string)user["hanoId"]) == 0) {
    				item.nickname = user["nickName"];
    				item.chrIdx = user["chSlot"].AsInt;
    				item.level = user["level"].AsInt;
    				item.memberID = user["userIdx"].AsUInt64;
    				break;
    			}
    		}
    		
    		AddScrollItem(item);
    		
        }
        m_Grid.Reposition();
		m_ScrollView.ResetPosition();
    }
    
	public void OnReceiveProfiles(int retCode, JSONArray profiles)
    {
		// The indicator is hidden before the result is checked. On success, m_nSelectIndex decides
		// whether profile country codes are applied.
		CConnectingIndicator.Instance.Hide();
        if (retCode == 1)
        {
            CUniPlug.DebugLog("profiles : " + profiles.Count);
            if(m_nSelectIndex == 0) {
                UpdateRankingList(profiles);
            } else {
                UpdateLocalRankingList(profiles);
            }
        }
        else
        {
            CUniPlug.DebugLog("onReceiveProfiles Error!!! - " + retCode);
            CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
        }
	}

	public override void OnShow() {
		CUniPlug.DebugLog("");
	}

	/// <summary>
	/// Both indices are reset so the next visit treats any tab click as a change. If the next
	/// screen's name starts with "Mission_Match", it opens on the tab given by "openState".
	/// </summary>
	public override void OnHide(CBaseScreen nextscreen) {
		base.OnHide(nextscreen);
		m_nSelectIndex = -1;
		m_nCurrentIndex = -1;
		
		if(nextscreen.name.StartsWith("Mission_Match")) {
			((CMission_Match)nextscreen).Show((CMission_Match.TAB)BP2Net.Instance.specialMatchInfo["openState"].AsInt);
		}
	}
}
