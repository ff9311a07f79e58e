/*
 * Lists the player's mutual friends in a scroll grid, sorted for inviting to a two-player match,
 * and passes the chosen friend to the open CDouble_Play screen. onInit subscribes OnParsed to
 * parsed packets and starts the friend load. Its callback sorts a copy of the friend list, builds
 * one row per friend, and asks the server for friend states. Each AN_FRIEND_STATE packet re-sorts
 * the list, rewrites the existing rows in the new order, and schedules another state request five
 * seconds later. Btn_Challenge finds the pressed row's friend through goWithFreind, and onHide
 * removes the packet handler.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UniPlug;

public class CWith_Friends : CPopupManager.CPopupBase {
    private UIScrollView Scroll;
    private UIGrid Grid;
    private GameObject m_lblNoData;

    /// <summary>
    /// Sorted copy of mutualFriends. Index i matches grid child i, and each entry's goWithFreind
    /// points back to its row so a button press can be mapped to its friend.
    /// </summary>
    private List<BP2NetFriends.Friend> sorted;
    // Initializing the class
    public CWith_Friends() {
        Init("BP2UI/Prefabs/With_Friends");
    }

    protected override void onInit() {
        m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);
        Transform t = m_goWindow.transform.Find("ScrollBox");
        Scroll = t.Find("Scroll").gameObject.GetComponent<UIScrollView>();
        Grid = Scroll.transform.Find("Grid").GetComponent<UIGrid>();

        m_lblNoData = m_goWindow.transform.Find("LblNoData").gameObject;
        m_lblNoData.SetActive(false);

        // The handler is added only when pktManager exists, and onHide removes it under the same check.
        if(BP2NetClient.Instance.pktManager != null)
            BP2NetClient.Instance.pktManager.onParsed += OnParsed;
        
        // onLoadFriends runs when the load finishes and receives a success flag.
        BP2Net.Instance.LoadFriends(onLoadFriends);

        base.onInit();
    }

    public void Btn_Challenge() {
        BP2NetFriends.Friend friendData = null;
        // The pressed button's parent is the row root that onLoadFriends and OnParsed store in
        // goWithFreind.
        GameObject frObject = UIButton.current.transform.parent.gameObject;

        foreach(var data in sorted) {
            if(data.goWithFreind == frObject) {
                friendData = data;
                break;
            }
        }

        CUniPlug.DebugLog("CWith_Friends::Btn_Challenge()");
        
		// Nothing happens unless a CDouble_Play screen is open and the row matched a friend. The
		// checks run in order, and the first one that fails shows its alert. A friend who passes
		// all four is handed to CDouble_Play.
		if (CDouble_Play.current != null && friendData != null) {
			// 상대가 멀티플레이 초대 차단했는지
			if (friendData.denyMultiPlayInvite) {
				CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"),
				                                 Localization.Get("STR_DENY_MULTI_PLAY"));
			}
			// 상대가 정상적으로 게임 중인지 체크
			else if (friendData.connectingState == (ushort)BP2NetFriends.Friend.eConnectState.PLAYING) {
				CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"),
				                                 Localization.Get("STR_CANNOT_INVITE_PLAYING_FRIEND"));
			}
			// 상대가 유입로 레벨보다 낮은지 체크
			else if (friendData.level < BP2Net.Instance.baseData["static_play_level"] [0] ["vs"].AsInt) {
				CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"),
				                                 Localization.Get("STR_CANNOT_INVITE_LOW_LEVEL_FRIEND"));
			}
			// 일일 대전가능한 회수가 초과되었는지 체크
			else if (friendData.playCountWithMe >= BP2Net.Instance.baseData["static_InGame"] [0] ["dayBattleFriend"].AsInt) {
				CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"),
				                                 String.Format(Localization.Get("STR_CANNOT_INVITE_OVER_DAY_LIMIT"), BP2Net.Instance.baseData["static_InGame"] [0] ["dayBattleFriend"].AsInt));
			}
			else {
                CDouble_Play.current.OnShow_Friend (friendData);
                // Stops the popup manager's coroutines, which include the pending
                // RefreshFriendState started by OnParsed, before closing.
                CPopupManager.Instance.StopAllCoroutines();
				Hide ();
			}
		}
    }

    protected override void onHide() {
        if(BP2NetClient.Instance.pktManager != null)
            BP2NetClient.Instance.pktManager.onParsed -= OnParsed;

        base.onHide();
    }

    /// <summary>
    /// Runs on CPopupManager, not on this popup. It waits five seconds and then sends another
    /// friend state request.
    /// </summary>
    public IEnumerator RefreshFriendState() {
        yield return new WaitForSeconds(5);

        CUniPlug.DebugLog("CWith_Friends::RefreshFriendState");
        BP2NetClient.Instance.FriendState();
    }

    public void onLoadFriends(bool success) {
        if(success) {
            Scroll.gameObject.SetActive(true);

            // If there are no friends, the no-data label is shown and no rows are built or state
            // request sent, so OnParsed is not set up by this load.
            int count = BP2NetFriends.Instance.mutualFriends.Count;
            if(count == 0) {
                m_lblNoData.SetActive(true);
                m_lblNoData.GetComponent<UILabel>().text = Localization.Get("FR_LBL_NO_FRIEND");
                return;
            }

            m_lblNoData.SetActive(false);

            GameObject obj = null;
            UISprite img = null;

            sorted = new List<BP2NetFriends.Friend>(BP2NetFriends.Instance.mutualFriends);
            // Friends who deny invites go after those who do not. Between two who allow invites
            // with different states, x goes first when x is 1 or y is 2, and after when x is 2 or
            // y is 1. All other cases, including equal states, fall through to higher
            // currentBestScore first. Example: x in state 1 scoring 100 and y in state 0 scoring
            // 500 returns -1, so x comes first despite its lower score.
            sorted.Sort((x, y) =>
            {
                if(!x.denyMultiPlayInvite && !y.denyMultiPlayInvite)
                {
                    if(x.connectingState == y.connectingState)
                    {}
                    else if(x.connectingState == 1 || y.connectingState == 2)
                        return -1;
                    else if(x.connectingState == 2 || y.connectingState == 1)
                        return 1;
                }
                else
                {
                    if(x.denyMultiPlayInvite && !y.denyMultiPlayInvite)
                        return 1;

                    if(!x.denyMultiPlayInvite && y.denyMultiPlayInvite)
                        return -1;
                }
                if(x.currentBestScore > y.currentBestScore)
                    return -1;

                if(x.currentBestScore < y.currentBestScore)
                    return 1;

                return 0;
            });
            // Builds one row per friend in sorted order, so grid child i matches sorted[i].
            // OnParsed relies on this when it reuses children by index.
            for(int i = 0; i < count; i++) {
                obj = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/VS_Friends_Prefab"));
                obj.transform.Find("Btn_Challenge").GetComponent<UIButton>().onClick.Add(new EventDelegate(Btn_Challenge));
                // The default button sprite. Only a friend whose state equals eConnectState.ON,
                // and who allows invites, gets the on sprite below.
                obj.transform.Find("Btn_Challenge").GetComponent<UIButton>().normalSprite = "btn_challenge_a";
                img = obj.transform.Find("1_StateBox").Find("State_IMG").GetComponent<UISprite>();

                var data = sorted[i];
                sorted[i].goWithFreind = obj;

                int connectingState;
                if(data.denyMultiPlayInvite) {
                    img.spriteName = "icon_fr_no";
                    // -1 is used only in the log line below, to mark a friend who denies invites.
                    connectingState = -1;
                }
                else {
                    connectingState = data.connectingState;
                    if(connectingState == (ushort)BP2NetFriends.Friend.eConnectState.OFF)
                        img.spriteName = "icon_fr_off";
                    else if(connectingState == (ushort)BP2NetFriends.Friend.eConnectState.ON) {
                        img.spriteName = "icon_fr_on";
                        obj.transform.Find("Btn_Challenge").GetComponent<UIButton>().normalSprite = "btn_challenge_on";
                    }
                    else if(connectingState == (ushort)BP2NetFriends.Friend.eConnectState.PLAYING)
                        img.spriteName = "icon_fr_play";
                }

                obj.transform.Find("2_FlagBox").Find("Flag").GetComponent<UISprite>().spriteName = data.country_code;
                obj.transform.Find("Nickname").GetComponent<UILabel>().text = data.nickname;
                // Groups thousands with commas, for example 1234567 becomes 1,234,567. The
                // trailing 0 makes a zero score show as 0, not empty.
                obj.transform.Find("Ranking").GetComponent<UILabel>().text = String.Format("{0:#,###0}", data.currentBestScore);
                // The portrait sprite is S_ followed by the nameEN column of the character table
                // row picked by data.character.
                obj.transform.Find("User_Frame").Find("Img_User").GetComponent<UISprite>().spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][data.character]["nameEN"];
                obj.transform.Find("User_Frame").Find("Level").GetComponent<UILabel>().text = data.level.ToString();

                Grid.AddChild(obj.transform);
                obj.transform.localScale = Vector3.one;
                CUniPlug.DebugLog("CWith_Friends::OnLoadFriends" + data.nickname + " " + connectingState);
            }
            // Lays out the new rows and scrolls back to the top before asking for friend states.
            // The answer to that request is handled in OnParsed.
            Grid.Reposition();
            Scroll.ResetPosition();
            BP2NetClient.Instance.FriendState();
        } else {
            CUniPlug.DebugLog("CWith_Friends::onLoadFriends() ====Fail to Load List");
            Scroll.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reacts only to AN_FRIEND_STATE. It re-sorts with the same rules as onLoadFriends and
    /// rewrites rows in place without creating any. It then starts RefreshFriendState, which
    /// repeats the state request.
    /// </summary>
    public void OnParsed(uint MPID) {
        if(MPID == CPacketIDs.AN_FRIEND_STATE) {
            sorted.Sort((x, y) =>
            {
                if(!x.denyMultiPlayInvite && !y.denyMultiPlayInvite) {
                    if(x.connectingState == y.connectingState) { }
                    else if(x.connectingState == 1 || y.connectingState == 2)
                        return -1;
                    else if(x.connectingState == 2 || y.connectingState == 1)
                        return 1;
                }
                else {
                    if(x.denyMultiPlayInvite && !y.denyMultiPlayInvite)
                        return 1;

                    if(!x.denyMultiPlayInvite && y.denyMultiPlayInvite)
                        return -1;
                }
                if(x.currentBestScore > y.currentBestScore)
                    return -1;

                if(x.currentBestScore < y.currentBestScore)
                    return 1;

                return 0;
            });

            int count = BP2NetFriends.Instance.mutualFriends.Count;
            GameObject obj = null;
            UISprite img = null;

            // Reuses grid children by index and assumes the grid still holds one row per mutual
            // friend. Each row is fully rewritten, including its button sprite and goWithFreind
            // link, because a friend can move to a different row after the re-sort.
            for(int i = 0; i < count; i++) {
                obj = Grid.GetChild(i).gameObject;
                img = obj.transform.Find("1_StateBox").Find("State_IMG").GetComponent<UISprite>();
                obj.transform.Find("Btn_Challenge").GetComponent<UIButton>().normalSprite = "btn_challenge_a";

                var data = sorted[i];
                sorted[i].goWithFreind = obj;

                int connectingState;
                if(data.denyMultiPlayInvite) {
                    img.spriteName = "icon_fr_no";
                    connectingState = -1;
                }
                else {
                    connectingState = data.connectingState;
                    if(connectingState == (ushort)BP2NetFriends.Friend.eConnectState.OFF)
                        img.spriteName = "icon_fr_off";
                    else if(connectingState == (ushort)BP2NetFriends.Friend.eConnectState.ON) {
                        img.spriteName = "icon_fr_on";
                        obj.transform.Find("Btn_Challenge").GetComponent<UIButton>().normalSprite = "btn_challenge_on";
                    }
                    else if(connectingState == (ushort)BP2NetFriends.Friend.eConnectState.PLAYING)
                        img.spriteName = "icon_fr_play";
                }

                obj.transform.Find("2_FlagBox").Find("Flag").GetComponent<UISprite>().spriteName = data.country_code;
                obj.transform.Find("Nickname").GetComponent<UILabel>().text = data.nickname;
                obj.transform.Find("Ranking").GetComponent<UILabel>().text = String.Format("{0:#,###0}", data.currentBestScore);
                obj.transform.Find("User_Frame").Find("Img_User").GetComponent<UISprite>().spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][data.character]["nameEN"];
                obj.transform.Find("User_Frame").Find("Level").GetComponent<UILabel>().text = data.level.ToString();
                CUniPlug.DebugLog("CWith_Friends::OnParsed" + data.nickname + " " + connectingState);
            }

            CPopupManager.Instance.StartCoroutine(RefreshFriendState());
        }
    }
}
