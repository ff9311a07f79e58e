/*
 * Shows the results of a two-player match that the local player (1P) lost, and routes the player
 * on to the next screen. Show reads the match results and player profiles, fills the labels, and
 * updates the local user's exp, gold, jewel and larva. Init loads a ranking and, when that
 * succeeds, runs a friend-scope score query whose callback stores the player's grade in lastRank.
 * Effect_Lose counts 1P's score and gold down to zero, then starts Effect_Win, which counts 2P's
 * values up to the combined totals. The confirm, again and back actions go through
 * OnClickBackToMain, and OnHide then sets up the next screen from backToMountItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniPlug;

public class C2P_ResultLose : CBaseScreen
{
    private AudioSource BGM;
    public UISprite Char_Img_1P;
    public UISprite Char_Img_2P;

    public UILabel Level_1p;
    public UILabel Level_2p;
    public UILabel Nick_1p;
    public UILabel Nick_2p;
    public UILabel Win_Count;
    public UILabel Lose_Count;
    public UILabel Score_Main_1P;
    public UILabel Score_Main_2P;
    public UILabel BonusGold_1P;
    public UILabel BonusGold_2P;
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
    public GameObject isPlaying;
    public GameObject Title;
    public GameObject Btn_AddFriend;

    /// <summary>
    /// Working counters for the score and gold animations; Show sets them and the coroutines change
    /// them in place. TotalNum and Gold_Total hold the combined 1P and 2P values.
    /// </summary>
    int WinNum = 0;
    int LoseNum = 0;
    int TotalNum = 0;
    int Gold_1P = 0;
    int Gold_2P = 0;
    int Gold_Total = 0;

    /// <summary>
    /// Set by the again and confirm buttons, then read by OnClickBackToMain and OnHide to choose
    /// the next screen's mode.
    /// </summary>
    bool backToMountItem = false;

    public void HSPLoadRanking(HSPRanking ranking)
    {
        // Asks for the friend-scope, all-time scores; onLoadHSPRankingComplete receives the
        // result.
        ranking.QueryScoresByScope(HSPRanking.HSPRankingScope.SCOPE_FRIEND,
                                    HSPRanking.HSPRankingPeriod.PERIOD_TOTAL,
                                    1, 1, new onLoadHSPRankingComplete(this));
    }

    /// <summary>
    /// Callback for the ranking load started in Init; only a success with a non-null ranking goes
    /// on to the score query.
    /// </summary>
    class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
    {
        private C2P_ResultLose _instance;

        public onLoadHSPRanking(C2P_ResultLose instance)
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
        private C2P_ResultLose _instance;

        public onLoadHSPRankingComplete(C2P_ResultLose instance)
        {
            _instance = instance;
        }

        /// <summary>
        /// On success, only myScore's grade is kept, as BP2NetUser.lastRank; on failure only a log
        /// line is written.
        /// </summary>
        public void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result)
        {
            if (result.IsSuccess())
            {
                CUniPlug.DebugLog("****** Request Ranking ====SUCCESS ");
                CUniPlug.DebugLog("success " + result.GetCode() + " : " + result.GetDetail() + " ");
                CUniPlug.DebugLog("aaaaa After my rnak : " + myScore.GetGrade() + " : " + myScore.GetScore());
                CUniPlug.DebugLog("scores : " + scores.Count);
                BP2NetUser.Instance.lastRank = myScore.GetGrade();
            }
            else
            {
                CUniPlug.DebugLog("fail : " + result.GetCode() + " : " + result.GetDetail() + " ");
            }
        }
    }

    /// <summary>
    /// Lowers the 1P score by 31 and the gold by 1 on each step until the score goes below zero.
    /// Example: 100 goes 69, 38, 7, then -24, which is shown as "0". It then starts Effect_Win.
    /// </summary>
    IEnumerator Effect_Lose()
    {
        yield return new WaitForSeconds(2.5f);

        for ( ; ; )
        {
            // "{0:#,###0}" groups digits and always keeps one digit: 12345 gives "12,345" and 0
            // gives "0".
            Score_Main_1P.text = string.Format("{0:#,###0}", LoseNum = LoseNum - 31);
            BonusGold_1P.text = string.Format("{0:#,###0}", Gold_1P = Gold_1P - 1);

            // The gold can go below zero before the score does, so the label is held at "0".
            if (Gold_1P < 0)
            {
                BonusGold_1P.text = "0";
            }

            if (LoseNum < 0)
            {
                Score_Main_1P.text = "0";
                StartCoroutine(Effect_Win());
                break;
            }
            // A wait shorter than a frame resumes on the next frame, so each step lasts about one
            // frame.
            yield return new WaitForSeconds(0.001f);
        }
    }

    IEnumerator Effect_Win()
    {
        for ( ; ; )
        {
            // Gold_2P rises by 1 per step until it reaches Gold_Total, the sum of both players'
            // gold.
            if (Gold_Total > Gold_2P)
            {
                BonusGold_2P.text = string.Format("{0:#,###0}", Gold_2P = Gold_2P + 1);
            }
            else
            {
                BonusGold_2P.text = string.Format("{0:#,###0}", Gold_Total);
            }
            
            // The score rises by 31 per step until it reaches TotalNum, and the last value shown
            // is exactly TotalNum. Example: WinNum 200 and TotalNum 300 give 231, 262, 293, then
            // "300". The loop ends on the score alone, so the 2P gold label keeps whatever value
            // Gold_2P had reached by then.
            if (TotalNum > WinNum)
            {
                Score_Main_2P.text = string.Format("{0:#,###0}", WinNum = WinNum + 31);
            }
            else
            {
                Score_Main_2P.text = string.Format("{0:#,###0}", TotalNum);
                break;
            }
            yield return new WaitForSeconds(0.001f);
        }
    }

    public override void Init(bool hasBackKey)
    {
        base.Init(hasBackKey);

        CUniPlug.DebugLog("Init(" + hasBackKey + ")");

        // Starts the ranking load for leaderboard 1; onLoadHSPRanking continues the chain.
        HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(),//HSP_GAME_NO,
            1,//mDefaultLeaderboardId,
            new onLoadHSPRanking(this));
    }

    public override void Show()
    {
        // The BGM AudioSource is looked up by name only on the first Show and then reused.
        if (BGM == null)
        {
            BGM = GameObject.Find("BGM").gameObject.GetComponent<AudioSource>();
        }

        // The music volume follows the effect volume setting: 0.3 when effects are on, otherwise
        // muted.
        BGM.volume = BP2NetUser.Instance.volumeEffect > 0f ? 0.3f : 0f;

        LoseNum = (int)CCarrier.Instance.playResult.score;
        WinNum = Singleton<CGameData>.Instance.m_2P.m_nScore;
        // 2P's animated score ends at the sum of both scores, not at 2P's own score.
        TotalNum = WinNum + LoseNum;

        CUniPlug.DebugLog("======== Num total = " + TotalNum + ", LoseNum = " + LoseNum + ", WinNum = " + WinNum);

        Gold_1P = (int)CCarrier.Instance.playResult.obtainGold;
        Gold_2P = (int)CCarrier.Instance.playResult.otherGold;
        Gold_Total = Gold_1P + Gold_2P;

        CUniPlug.DebugLog("======== Gold total = " + Gold_Total + ", Gold_1P = " + Gold_1P + ", Gold_2P = " + Gold_2P);

        // 1P's sprite name gets a "_WB" suffix and 2P's does not; both come from the character
        // table's "ename" column.
        Char_Img_1P.spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][BP2NetUser.Instance.currentCharacter]["ename"] + "_WB";
        Char_Img_2P.spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][(int)BP2NetUser.Instance.other.chslot]["ename"];

        Level_1p.text = BP2NetUser.Instance.level.ToString();
        Level_2p.text = BP2NetUser.Instance.other.userlv.ToString();
        Nick_1p.text = BP2NetUser.Instance.nickName;
        Nick_2p.text = BP2NetUser.Instance.other.nickname;
        Win_Count.text = string.Format(Localization.Get("LBL_WIN_PAIR"), BP2NetUser.Instance.win);
        Lose_Count.text = string.Format(Localization.Get("LBL_LOSE_PAIR"), BP2NetUser.Instance.lose);
        Score_Main_1P.text = string.Format("{0:#,###0}", LoseNum);
        BonusGold_1P.text = string.Format("{0:#,###0}", Gold_1P);
        Score_Main_2P.text = string.Format("{0:#,###0}", WinNum);
        BonusGold_2P.text = string.Format("{0:#,###0}", Gold_2P);

        BP2NetUser.Instance.exp += CCarrier.Instance.playResult.score;

        BP2NetUser.Instance.gold = CCarrier.Instance.retGold;
        BP2NetUser.Instance.jewel = CCarrier.Instance.retJewel;

        Nick_1p.text = BP2NetUser.Instance.nickName;
        Nick_2p.text = BP2NetUser.Instance.other.nickname;

        // The flag is cleared so the best-score popup appears only once per result. Larva is also
        // raised to at least 5.
        if (CCarrier.Instance.isBestScore)
        {
            CCarrier.Instance.isBestScore = false;
            if (BP2NetUser.Instance.larva < 5)
                BP2NetUser.Instance.larva = 5;

            CBestScore popup = new CBestScore();
            popup.Show(CCarrier.Instance.playResult.score);
        }

        //친구추가
        FriendData.FriendState state = BP2NetFriends.Instance.getFriendState(BP2NetUser.Instance.other.useridx);
        // The add-friend button is hidden only for non-guest logins that already follow 2P or are
        // mutual friends. Guests keep the button, and pressing it sends them to account linking.
        if (HSPCore.GetInstance().GetLoginType() != HSPCore.HSPLoginType.HSP_LOGIN_GUEST)
        {
            if (state == FriendData.FriendState.STATE_MUTUALFRIEND || state == FriendData.FriendState.STATE_FOLLOWING)
            {
                Btn_AddFriend.SetActive(false);
            }
        }

        base.transform.Find("02_1P/Box1/FlagBox/Flag").gameObject.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;
        base.transform.Find("03_2P/Box1/FlagBox/Flag").gameObject.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.other.countryCode;
        StartCoroutine(TitleEffect());
    }

    IEnumerator TitleEffect()
    {
        yield return new WaitForSeconds(1.0f);
        Title.SetActive(true);
    }

    public override void OnShow()
    {
        base.OnShow();

        // Offers the special purchase to paying users after every third loss, for example when
        // lose is 3, 6 or 9, but not when it is 0.
        if (BP2NetUser.Instance.getTotalBillingCount() > 0 && BP2NetUser.Instance.lose > 0 && BP2NetUser.Instance.lose % 3 == 0)
        {
            CPopBuySpecial itemPurchasePopup = new CPopBuySpecial();
            itemPurchasePopup.Show();
        }
    }

    public override void OnBackKeyReleased()
    {
        // With no popups open, the back key leaves the screen; otherwise only the top popup is
        // hidden. base.OnBackKeyReleased runs in both cases.
        if (CPopupManager.Instance.popupCount() == 0)
        {
            OnClickBackToMain();
        }
        else if (CPopupManager.Instance.HideTop())
        {
            // pop된 상태이면 top만 hide
        }

        base.OnBackKeyReleased();
    }

    public void onClickBtnAgain()
    {
        backToMountItem = true;
        OnClickBackToMain();
    }

    public void onClick_AddFriend()
    {
        if (HSPCore.GetInstance().GetLoginType() == HSPCore.HSPLoginType.HSP_LOGIN_GUEST)
        {
            CUniPlug.DebugLog("=== 계정 연동");
            CSocial popup = new CSocial(2);
            popup.Show();
            //게스트 체크, 계정 연동으로 이동
        }
        else
        {
            //친구 check, 등록 실행
            if (BP2NetFriends.Instance.findInMutual(BP2NetUser.Instance.other.useridx) || BP2NetFriends.Instance.findInFollowing(BP2NetUser.Instance.other.useridx))
            {
                CAlert popup = new CAlert();
                popup.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("AF_LBL_ALREADY_FRIEND"));
            }
            else
            {
                CAlert popup = new CAlert();
                popup.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_REGISTER);
                popup.OnSuccess += OnSuccessCallBack;
                popup.Show(Localization.Get("TITLE_NOTIFICATION"), string.Format(Localization.Get("AF_LBL_REGISER_FRIEND"), Nick_2p.text));
            }
        }
    }

    public void OnSuccessCallBack(CAlert popup)
    {
        // Unsubscribes first so that a reused popup cannot fire this handler again.
        popup.OnSuccess -= OnSuccessCallBack;
        CUniPlug.DebugLog("성공 콜백");
        // The connecting indicator is hidden again in both request callbacks.
        CConnectingIndicator.Instance.Show();
        FriendData.FriendState state = BP2NetFriends.Instance.getFriendState(BP2NetUser.Instance.other.useridx);
        // A stranger gets a new friend request; any other state, such as a pending request from
        // 2P, is accepted instead.
        if (state == FriendData.FriendState.STATE_STRANGER)
        {
            BP2Net.Instance.requestRegisterFriend(BP2NetUser.Instance.other.useridx.ToString(), onRequestRegisterFriend);
        }
        else
        {
            BP2Net.Instance.requestAcceptRegisterFriend(BP2NetUser.Instance.other.useridx.ToString(), onRequestAcceptRegisterFriend);
        }
    }

    void onRequestRegisterFriend(int retCode)
    {
        // A retCode of 1 means success: the button is hidden and the friend list is reloaded. If
        // 2P has already sent a request, that request is accepted instead.
        if (retCode == 1)
        {
            Btn_AddFriend.SetActive(false);
            BP2Net.Instance.LoadFriends();

            CAlert popup = new CAlert()
            {
                autoclose = true,
                delayTime = 0.5f
            };
            popup.Show(Localization.Get("TITLE_NOTIFICATION"), string.Format(Localization.Get("LBL_REQUEST_FRIEND"), Nick_2p.text), true);
        }
        else if (retCode == (int)BP2Net.ERRORCODE.FRIEND_REQUEST_RECEIVED)
        {
            BP2Net.Instance.requestAcceptRegisterFriend(BP2NetUser.Instance.other.useridx.ToString(), onRequestAcceptRegisterFriend);
        }
        // Runs for every return code, including right after the accept request is sent;
        // onRequestAcceptRegisterFriend hides the indicator again when it returns.
        CConnectingIndicator.Instance.Hide();
    }

    void onRequestAcceptRegisterFriend(int retCode)
    {
        // Only retCode 1 changes the UI; any other code just hides the indicator.
        if (retCode == 1)
        {
            Btn_AddFriend.SetActive(false);
            BP2Net.Instance.LoadFriends();
            CAlert popup = new CAlert()
            {
                autoclose = true,
                delayTime = 0.5f
            };
            popup.Show(Localization.Get("TITLE_NOTIFICATION"), string.Format(Localization.Get("LBL_ACCEPT_FRIEND"), Nick_2p.text), true);
        }
        CConnectingIndicator.Instance.Hide();
    }

    public void onClick_Confirm()
    {
        backToMountItem = false;
        OnClickBackToMain();
    }

    public void OnClickBackToMain()
    {
        // A level-up takes precedence over both destinations; OnHide then passes backToMountItem
        // on to the level-up screen.
        BP2Net.Instance.RefreshUserData();

        if (CCarrier.Instance.isLevelUp)
        {
            UniPlug.CUniPlug.Instance.sceneManager.DoNextScreen("Level_Up");
        }
        else
        {
            if (backToMountItem)
                UniPlug.CUniPlug.Instance.sceneManager.DoNextScreen("Mount_Item");
            else
                UniPlug.CUniPlug.Instance.sceneManager.DoNextScreen("GameMode");


            // The single-play state and auto-deny flag are reset only when there is no level-up.
            BP2NetClient.Instance.SetSinglePlayState(false);
            BP2NetClient.Instance.m_autoDeny = false;
        }
    }

    public override void OnHide(CBaseScreen nextscreen)
    {
        // The next screen is matched by its name prefix and cast to its concrete type. The
        // Mount_Item screen is opened in the duel quick-friend mode.
        if (nextscreen.name.StartsWith("Level_Up"))
        {
            ((CLevelUp)nextscreen).SetBackToMountItem(backToMountItem, false);
        }
        else if (nextscreen.name.StartsWith("Mount_Item"))
        {
            CUniPlug.DebugLog("onHideEvent ==== 222");
            ((CMount_Item)nextscreen).SetMode(CMount_Item.MODE.DUEL_QUCIK_FRIEND);
        }

        base.OnHide(nextscreen);
    }
}
