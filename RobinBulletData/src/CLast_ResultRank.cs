/*
 * Shows a world-ranking popup for either last week's or the current week's standings. It fills a
 * scroll grid with other players and a separate panel with the local user's own entry. Show(TAB)
 * sets the texts and the user's icon, level, flag and nickname. onShow then turns on the loading
 * marker and asks HSPRanking for a ranking object, whose callback calls HSPLoadRanking to query
 * the previous or current weekly scores. OnScoresReceive updates the user's own panel, collects
 * the other players into Ranker and requests their profiles. OnReceiveProfiles merges those
 * profiles in UpdateRankingList, which creates one grid row per ranker. On the last-week tab, the
 * user's grade also triggers a prize request.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class CLast_ResultRank : CPopupManager.CPopupBase
{
    public UIScrollView Scroll;
    public UIGrid Grid;
    public GameObject m_panelWindow;

    private UILabel Title;
    private UILabel Desc;
    private HSPScore MySore;
    public GameObject m_Loading;
    private Vector3 currentMyPos;
    private Vector3 TargetRankPos;
    private int MyRank;
    private Vector3 Target_dragLocalPos;
    private Vector3 Current_dragLocalPos;
    private TAB Tab;
    private int hspReqRankingStartIdx;
    private int hspReqRankingCount;
    private int m_nReqMatchIndex;
    private int m_nCurMatchIndex;

    /// <summary>
    /// Static handle to the most recently constructed popup.
    /// </summary>
    public static CLast_ResultRank current = null;
    /// <summary>
    /// OnScoresReceive fills this with every returned score except the user's own.
    /// UpdateRankingList then uses it, clears it and sets it to null.
    /// </summary>
    public List<RANKER> Ranker = new List<RANKER>();


    public enum TAB
    {
        LASTRANK,
        CURRENTRANK
    }

    /// <summary>
    /// Ranker data is gathered in two steps. Score, grade and member number come from the score
    /// query; UpdateRankingList fills the profile fields later. A chrIdx or level of -1 means no
    /// profile value arrived, and AddScrollItem then leaves that widget as the prefab has it.
    /// </summary>
    public class RANKER
    {
        public int rankNum;     // HSPScore.GetGrade()
        public string nickname;     // profile nickName
        public UInt64 currentBestScore;     // HSPScore.GetScore()
        public string contryCode = "KR";    // profile countryCode
        public int chrIdx = -1; // profile chSlot index
        public int level = -1;  // profile level
        public int findType = 2;
        public string memberNO;
        public UInt64 memberID = 0;     // profile userIdx
    }

    public CLast_ResultRank()
    {
        current = this;
        Init("BP2UI/Prefabs/Last_ResultRank");
    }

    protected override void onInit()
    {
        Transform goWin01 = m_goWindow.transform.Find("01");
        Scroll = goWin01.Find("Scroll").gameObject.GetComponent<UIScrollView>();
        Grid = Scroll.transform.Find("Grid").gameObject.GetComponent<UIGrid>();

        Transform goBGPanel = m_goWindow.transform.Find("BGPanel").Find("Title");
        goBGPanel.Find("BtnClose").gameObject.GetComponent<UIButton>().AddOnClickOneshot(new EventDelegate.Callback(onClickBtnClose));
        Title = goBGPanel.Find("Label").gameObject.GetComponent<UILabel>();
        Desc = m_goWindow.transform.Find("02_Desc").gameObject.GetComponent<UILabel>();
        m_Loading = m_goWindow.transform.Find("01/Loading").gameObject;

        backToClose = true;
        base.onInit();
    }

    public void Show(TAB t)
    {
        // Tab must be set before Show() runs, because the request chain started in onShow reads it
        // in HSPLoadRanking and in UpdateMyRankData.
        Tab = t;
        if (t == TAB.LASTRANK)
        {
            Title.text = Localization.Get("TITLE_RANK_LASTWEEK");
            Desc.text = Localization.Get("LR_LBL_GOOD_LUCK");

            // Only the last-week tab turns the title box on; the current-week branch leaves it as
            // it is.
            m_goWindow.transform.Find("01/TitleBox").gameObject.SetActive(true);
        }
        else
        {
            Title.text = Localization.Get("TITLE_WORLDRNK_INIT");
            Desc.text = Localization.Get("LBL_NEW_WEEK");
        }

        Transform goMyPart = m_goWindow.transform.Find("MyRankPanel");

        // These own-panel fields come from the local user data, not from the score query;
        // UpdateMyRankData fills in only the rank and the score later.
        goMyPart.Find("User_Frame/Img_User").GetComponent<UISprite>().spriteName = "S_" + BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter).ename;     // char icon
        goMyPart.Find("User_Frame/Level").GetComponent<UILabel>().text = BP2NetUser.Instance.level.ToString(); // level
        goMyPart.Find("FlagBox/Flag").GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country; // flag
        goMyPart.Find("UserNick").GetComponent<UILabel>().text = BP2NetUser.Instance.nickName;  // nickname

        Show();
    }

    protected override void onShow()
    {
        // The loading marker stays on until the profile reply arrives, or until OnScoresReceive
        // finds no other players to fetch.
        m_Loading.SetActive(true);

        // Starts the asynchronous chain; the result arrives in onLoadHSPRanking.OnRankingLoad.
        HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(), 1, new onLoadHSPRanking(this));

        base.onShow();
    }

    /// <summary>
    /// Callback for LoadRanking. It passes a non-null ranking on to HSPLoadRanking; on failure or a
    /// null ranking it only logs, so no scores are queried.
    /// </summary>
    private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
    {
        private CLast_ResultRank _instance;

        public onLoadHSPRanking(CLast_ResultRank instance)
        {
            this._instance = instance;
        }

        public void OnRankingLoad(HSPRanking ranking, HSPResult result)
        {
            if (result.IsSuccess())
            {
                UniPlug.CUniPlug.DebugLog("success " + result.GetCode() + " : " + result.GetDetail() + " ");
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
                UniPlug.CUniPlug.DebugLog("fail " + result.GetCode() + " : " + result.GetDetail() + " ");
            }

        }
    }

    /**
     * HSPRanking.QueryScoresByScope Callbak.
     */
    public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB
    {
        private CLast_ResultRank _instance;

        public onLoadHSPRankingComplete(CLast_ResultRank instance)
        {
            this._instance = instance;
        }

        /// <summary>
        /// Handles the weekly score list. If the user's own score is present, it updates the own
        /// panel. Every other score becomes a RANKER, and its member number goes into membersEx for
        /// a single profile request. For example, with scores for members 5, 8 and 9 and the user
        /// as member 8, Ranker gets 5 and 9 and membersEx holds [5, 9].
        /// </summary>
        public void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result)
        {
            /// 조회에 성공한 경우
            if (result.IsSuccess())
            {
                UniPlug.CUniPlug.DebugLog("****** Request Ranking ====SUCCESS ");
                UniPlug.CUniPlug.DebugLog("success " + result.GetCode() + " : " + result.GetDetail() + " ");
                // This log also handles a null myScore; the check below guards the update.
                UniPlug.CUniPlug.DebugLog("my rnak : " + (myScore != null ? myScore.GetGrade() + " : " + myScore.GetScore() : "null"));
                UniPlug.CUniPlug.DebugLog("scores : " + (scores != null ? scores.Count.ToString() : "null"));

                if (myScore != null)
                {
                    _instance.UpdateMyRankData(myScore);
                }

                List<long> membersEx = new List<long>();

                RANKER scorePlayer = null;
                if (scores != null)
                {
                    if (scores.Count > 0)
                    {
                        for (int index = 0; index < scores.Count; ++index)
                        {
                            // Skips the user's own entry so it appears only in the own panel, not
                            // as a grid row.
                            if (myScore != null && scores[index].GetMemberNo() == myScore.GetMemberNo())
                            {
                                continue;
                            }

                            UniPlug.CUniPlug.DebugLog(scores[index].GetGrade() + " : " + scores[index].GetScore());
                            membersEx.Add(scores[index].GetMemberNo());

                            scorePlayer = new RANKER();
                            scorePlayer.currentBestScore = (uint)scores[index].GetScore();
                            scorePlayer.rankNum = scores[index].GetGrade();
                            // Starts with the local user's country; UpdateRankingList replaces it
                            // when a matching profile supplies countryCode.
                            scorePlayer.contryCode = BP2NetUser.Instance.Country;
                            scorePlayer.memberNO = scores[index].GetMemberNo().ToString();

                            _instance.Ranker.Add(scorePlayer);
                            scorePlayer = null;
                        }

                        UniPlug.CUniPlug.DebugLog("added members : " + membersEx.Count);
                    }
                }
                else
                {
                    UniPlug.CUniPlug.DebugLog("scores is null");
                }

                scorePlayer = null;

                // With no other players, loading ends here, no profile request is made and the
                // grid stays empty.
                if (membersEx.Count > 0)
                {
                    BP2Net.Instance.getOtherUserData(membersEx, _instance.OnReceiveProfiles);
                }
                else
                {
                    _instance.m_Loading.SetActive(false);
                    CConnectingIndicator.Instance.Hide();
                }

            }
            /// 조회에 실패한 경우
            else
            {
                UniPlug.CUniPlug.DebugLog("fail : " + result.GetCode() + " : " + result.GetDetail() + " ");
            }
        }
    }

    /// <summary>
    /// Both branches ask for weekly scores over all players with the same range arguments; Tab only
    /// chooses between the previous and the current period.
    /// </summary>
    public void HSPLoadRanking(HSPRanking ranking)
    {
        if (Tab == TAB.LASTRANK)
        {
            ranking.QueryPreviousScoresByScope(HSPRanking.HSPRankingScope.ALL, HSPRanking.HSPRankingPeriod.WEEKLY, 1, 100, new onLoadHSPRankingComplete(this));
        }
        else
        {
            ranking.QueryScoresByScope(HSPRanking.HSPRankingScope.ALL, HSPRanking.HSPRankingPeriod.WEEKLY, 1, 100, new onLoadHSPRankingComplete(this));
        }
    }

    /// <summary>
    /// Matches each ranker to a profile by comparing its memberNO string with the profile's hanoId.
    /// On the first match it copies the nickname, character slot, country, level and user index. It
    /// adds a row for every ranker, matched or not, in Ranker order, which is the order the score
    /// query returned.
    /// </summary>
    public void UpdateRankingList(JSONArray profiles)
    {
        RANKER peer;

        for (int index = 0; index < Ranker.Count; ++index)
        {
            peer = Ranker[index];

            // Scans the profiles one by one for each ranker, so the work grows as rankers times
            // profiles; break stops at the first match.
            foreach (JSONNode profile in profiles)
            {
                if (peer.memberNO.CompareTo(profile["hanoId"]) == 0)
                {
                    peer.nickname = profile["nickName"];
                    peer.chrIdx = profile["chSlot"].AsInt;
                    peer.contryCode = profile["countryCode"];
                    peer.level = profile["level"].AsInt;
                    peer.memberID = profile["userIdx"].AsUInt64;
                    break;
                }
            }

            AddScrollItem(peer);
        }

        // The rows now hold all the data, so the list is emptied and released.
        Ranker.Clear();
        Ranker = null;
        // Reposition lays out the added rows, and ResetPosition moves the scroll view back to its
        // start.
        Grid.Reposition();
        Scroll.ResetPosition();
    }

    public void OnReceiveProfiles(int retCode, JSONArray profiles)
    {
        // Hides both indicators before checking retCode, so a failed profile request also ends the
        // loading display, with no rows added.
        CConnectingIndicator.Instance.Hide();
        m_Loading.SetActive(false);

        // A retCode of 1 marks success, as in MyRankCallBack.
        if (retCode == 1)
        {
            UniPlug.CUniPlug.DebugLog("profiles : " + profiles.Count);
            UpdateRankingList(profiles);
        }
        else
        {
            UniPlug.CUniPlug.DebugLog("Error!!! - " + retCode);
        }
    }

    public void UpdateMyRankData(HSPScore myScore)
    {
        Transform goMyPart = m_goWindow.transform.Find("MyRankPanel");
        // Keeps the grade in MyRank for MyRankCallBack, which passes it to the congratulation
        // popup.
        int iCurrentGrade = myScore.GetGrade();
        MyRank = iCurrentGrade;
        goMyPart.GetComponent<RankData>().rankNum = iCurrentGrade;

        // Grades above 3 show as a number, 0 shows "-", and 1 to 3 use the sprites rank_1 to
        // rank_3. For example, grade 2 hides the label and shows rank_2.
        if (iCurrentGrade > 3)
        {
            goMyPart.Find("Rank_Box/Rank").GetComponent<UILabel>().text = iCurrentGrade.ToString();
            goMyPart.Find("Rank_Box/Rank").gameObject.SetActive(true);
            goMyPart.Find("Rank_Box/Sprite").gameObject.SetActive(false);
        }
        else if (iCurrentGrade == 0)
        {
            goMyPart.Find("Rank_Box/Rank").GetComponent<UILabel>().text = "-";
            goMyPart.Find("Rank_Box/Rank").gameObject.SetActive(true);
            goMyPart.Find("Rank_Box/Sprite").gameObject.SetActive(false);
        }
        else
        {
            goMyPart.Find("Rank_Box/Rank").gameObject.SetActive(false);
            goMyPart.Find("Rank_Box/Sprite").GetComponent<UISprite>().spriteName = "rank_" + iCurrentGrade;
            goMyPart.Find("Rank_Box/Sprite").gameObject.SetActive(true);
        }

        // The format groups thousands and keeps one digit for zero: 1234567 shows "1,234,567" and
        // 0 shows "0".
        goMyPart.Find("UserExp").GetComponent<UILabel>().text = string.Format("{0:#,###0}", myScore.GetScore());

        if (Tab == TAB.LASTRANK)
        {
            // Only last week's standing claims a prize. On success, the callback opens the
            // congratulation popup with the grade and the server's reply.
            BP2Net.Instance.rewardPrizeWorldRanking(iCurrentGrade, MyRankCallBack);
        }

    }

    void MyRankCallBack(int retCode, JSONNode node)
    {
        if (retCode == 1)
        {
            UniPlug.CUniPlug.DebugLog("=== success!!!");
            CCongratulation popCongratulation = new CCongratulation();
            popCongratulation.Show(MyRank, node);
        }
    }

    protected override void onHide()
    {
        base.onHide();
    }

    /// <summary>
    /// Builds one grid row from a prefab. Grades above 3 show as a number and the rest use a rank
    /// sprite. The character icon and level are set only when the profile supplied them, and the
    /// score uses the same thousands format as the own panel.
    /// </summary>
    private void AddScrollItem(RANKER rank)
    {
        GameObject goRankItem = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/RankListItem"));
        goRankItem.SetActive(true);
        goRankItem.GetComponent<RankData>().rankNum = rank.rankNum;
        goRankItem.GetComponent<RankData>().findType = rank.findType;
        goRankItem.GetComponent<RankData>().memberNo = rank.memberNO;
        goRankItem.GetComponent<RankData>().memberID = rank.memberID;

        goRankItem.transform.Find("UserNick").GetComponent<UILabel>().text = rank.nickname;
        goRankItem.transform.Find("FlagBox").Find("Flag").GetComponent<UISprite>().spriteName = rank.contryCode;

        if (rank.rankNum > 3)
        {
            goRankItem.transform.Find("Rank_Box").Find("Sprite").gameObject.SetActive(false);
            goRankItem.transform.Find("Rank_Box").Find("Rank").GetComponent<UILabel>().text = rank.rankNum.ToString();
        }
        else
        {
            goRankItem.transform.Find("Rank_Box").Find("Sprite").GetComponent<UISprite>().spriteName = "rank_" + rank.rankNum.ToString();
            goRankItem.transform.Find("Rank_Box").Find("Rank").gameObject.SetActive(false);
        }

        if (rank.chrIdx != -1)
        {
            // Builds the icon name from "S_" plus the nameEN field of the character table row at
            // chrIdx.
            goRankItem.transform.Find("User_Frame").Find("Img_User").GetComponent<UISprite>().spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][rank.chrIdx]["nameEN"];
        }

        if (rank.level != -1)
        {
            goRankItem.transform.Find("User_Frame").Find("Level").GetComponent<UILabel>().text = rank.level.ToString();
        }

        goRankItem.transform.Find("UserExp").gameObject.GetComponent<UILabel>().text = String.Format("{0:#,###0}", rank.currentBestScore);

        // AddChild puts the row under the grid; the scale is then reset to one so the row keeps
        // its prefab size.
        Grid.AddChild(goRankItem.transform);
        goRankItem.transform.localScale = Vector3.one;
    }
}
