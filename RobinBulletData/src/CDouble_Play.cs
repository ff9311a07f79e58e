/*
 * Drives the two-player match screen, which pairs the local player with an opponent either by
 * quick matching or by a friend invite, then starts a networked battle. The screen subscribes its
 * handlers to BP2NetClient packet events and reacts to them: quick-match results, friend battle
 * answers, invite cancels, server moves, parsed packets and errors. Three countdowns share one
 * pattern: a counter of 0.1-second ticks, decremented by a coroutine that restarts itself by name
 * so StopCoroutine can cancel it. The counters double as "in progress" flags. Each exit path stops
 * those coroutines and calls Init2P, removes its subscriptions, and sends the matching server
 * cancel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 2P play.
/// </summary>
public class CDouble_Play : UniPlug.CBaseScreen
{
    /// <summary>
    /// Callback for the invite push notification sent in OnShow_Friend; it only logs whether
    /// sending succeeded and does not change the screen's state.
    /// </summary>
    public class onSendPush : HSPMessage.HSPSendPushNotificationCB
    {
        public onSendPush(){}
        public void OnPushNotificationSend(HSPResult result)
        {
            if (result.IsSuccess())
            {
                UniPlug.CUniPlug.DebugLog("send push success");
            }
            else
            {
                UniPlug.CUniPlug.DebugLog("send push fail");
            }
        }
    }

	public UIButton Btn_ChoiceFriend;
	public GameObject Message;

	// 검색 취소
	public GameObject Cancel;

	//  대전시작
	public UIButton Btn_GameStart;

	// 로딩 표시 (matching 상태 표시)
	public GameObject Matching;
	/// <summary>
	/// Spinner rotated by LoadingAni while a match is being looked for; Init2P deactivates it.
	/// </summary>
	public GameObject Loading;

	//[Player 사용자 UI]
	public UISprite			_1P_CharImg;
	public GameObject	_1P_UserImg;
	public GameObject	_1P_UserNick;
	public GameObject	_1P_UserProgress;
	public GameObject	_1P_UserLevel;
	public GameObject	_1P_WinningRate;
	public UISprite		_1P_BG;

	//  타 user가 매칭 되엇을 경우 보여지는 UI
	public GameObject _2Player;
	public GameObject _2Player_BG;
	public UISprite		_2P_CharImg;
	public GameObject	_2P_UserImg;
	public UILabel			_2P_UserNick;
	public GameObject	_2P_UserProgress;
	public GameObject	_2P_UserLevel;
	public GameObject	_2P_WinningRate;
	public UISprite		_2P_BG;

	/// <summary>
	/// Countdown shown while the opponent panel is up, filled by StartTimeout in whole seconds.
	/// </summary>
	public UILabel	Btn_Count;
	/// <summary>
	/// Countdown shown while waiting for a friend's answer, filled by RequestChallengeTimeout; it
	/// takes the place of Btn_ChoiceFriend while visible.
	/// </summary>
	public UILabel Box_Count;
	// 2P GameStart Common
	public UILabel Title_GameStart;

	/// <summary>
	/// Running spinner angle in degrees; it grows by 30 per LoadingAni step and is never wrapped,
	/// since Quaternion.Euler accepts any angle.
	/// </summary>
	private float m_fLoadingAngle = 0.0f;
    /// <summary>
    /// Ticks left before the quick-match timer acts; OnClick_Matching treats any value above zero
    /// as "matching running" and cancels instead of starting.
    /// </summary>
    private int quickMatchingTimeout;
    /// <summary>
    /// Ticks left while a friend challenge waits for an answer; above zero also makes
    /// RequestChallenge and PauseByInvite treat a challenge as pending.
    /// </summary>
    private int requestChallengeTimeout;
    /// <summary>
    /// Ticks left for both players to press start after a match; OnParsed shows its cancel alert
    /// only while this is above zero.
    /// </summary>
    private int startTimeout;

	/// <summary>
	/// 시작하기를 이미 진행했는지 확인한다. 최초 1번만 실행!
	/// </summary>
	private bool bIamReady = false;

    /// <summary>
    /// Bonus popup shown while the battle loads; HideBonusPresent clears it after hiding it, and
    /// OnLoadingData creates a new one if it is null.
    /// </summary>
    private CBonusPresent bp;
    /// <summary>
    /// Friend currently being challenged or invited; null when no friend request is outstanding,
    /// which OnClickBackToMain and CancelPrevMatching use to choose which cancel to send.
    /// </summary>
    private BP2NetFriends.Friend m_requestToFriend;

	/// <summary>
	/// Last instance that ran Init, so code holding no reference can reach the live screen.
	/// </summary>
	public static CDouble_Play current = null;

	/// <summary>
	/// Records this screen in current and keeps the start button disabled until onQuickMatched
	/// enables it.
	/// </summary>
	public override void Init(bool hasBackKey)
	{
		base.Init (hasBackKey);

		UniPlug.CUniPlug.DebugLog("Init("+hasBackKey+")");

		current = this;

		Btn_GameStart.isEnabled = false;
	}

	/// <summary>
	/// Message keys for SetMessage; HIDE has the value -1 and hides the label instead of setting
	/// text.
	/// </summary>
	private enum MESSAGE
	{
		HIDE = -1,
		WAITING_MATCHING = 0,
		WAITING_MATCHING_FRIEND,
		WAITING_RESPONSE_FOR_INVITE,
		WAITING_RESPONSE_FOR_INVITE_WITH_PUSH,
		WAITING_RESPONSE_TIMEOUT_FOR_INVITE,
		GOT_INVITE_DENY,
        NO_MATCHED_USER,
        WAITING_FRIEND_PREPARE,
        GOT_INVITE_CANCEL,
	}

    /// <summary>
    /// QUICK_MATCHING pairs with a random player, FRIEND_HOST invites a friend, FRIEND_GUEST
    /// answers a friend's invite; OnShow, OnParsed, OnError, StartTimeout and onRefreshUserData
    /// branch on it.
    /// </summary>
    public enum MODE
    {
        QUICK_MATCHING = 0,
        FRIEND_HOST,
        FRIEND_GUEST
    }

    private MODE m_Mode = MODE.QUICK_MATCHING;

    public void SetMode(MODE mode)
    {
        m_Mode = mode;
    }

	/// <summary>
	/// [로컬라이징에 맞춰서 메시지를 보여준다.]
	/// </summary>
	/// <param name="msg">Message.</param>
	private void SetMessage(MESSAGE msg)
	{
		// The label is turned on first so every case but HIDE shows its text; HIDE then turns it
		// back off.
		Message.SetActive (true);
		switch (msg) {
		case MESSAGE.HIDE:
			Message.SetActive (false);
			break;
		case MESSAGE.WAITING_MATCHING:
			Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_2P");
			break;
		case MESSAGE.WAITING_MATCHING_FRIEND:
			Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_SENT_PUSH_INVITE");
			break;
		case MESSAGE.WAITING_RESPONSE_FOR_INVITE:
			Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_FRIEND");
			break;
		case MESSAGE.WAITING_RESPONSE_FOR_INVITE_WITH_PUSH:
			Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_SENT_PUSH_INVITE");
			break;
		case MESSAGE.WAITING_RESPONSE_TIMEOUT_FOR_INVITE:
			Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_FRIEND_NO_ANSWER");
			break;
		case MESSAGE.GOT_INVITE_DENY:
			Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_FRIEND_DENY");
			break;
        case MESSAGE.NO_MATCHED_USER:
            Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_ANYONE");
            break;
        case MESSAGE.WAITING_FRIEND_PREPARE:
            Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_FRIEND_ACCEPT");
            break;
        case MESSAGE.GOT_INVITE_CANCEL:
            Message.GetComponent<UILabel>().text = Localization.Get("DP_LBL_VS_FRIEND_CANCEL");
            break;
		}
	}

	public override void OnBackKeyReleased ()
	{
		// With no popup open the back key leaves the match screen; otherwise it only closes the
		// topmost popup and the match state is left alone.
		if ( CPopupManager.Instance.popupCount() == 0 ){
			OnClickBackToMain();
		}else{
			if ( !CPopupManager.Instance.HideTop())
			{
			}

		}
		// The base handler runs in both branches.
		base.OnBackKeyReleased ();
	}


	//Loadingem 애니 
	IEnumerator LoadingAni(){
		// About one thirtieth of a second, so the spinner takes roughly 30 steps per second, and
		// the actual rate can drop with the frame rate.
		float frameDelay = 0.033333333333333f;


		while(true){
			// A 30 degree step applied clockwise through the negated angle; twelve steps make a
			// full turn.
			m_fLoadingAngle += 30; 
			Loading.transform.rotation = Quaternion.Euler(0, 0, -m_fLoadingAngle);
			yield return new WaitForSeconds(frameDelay);
		}
	}

	/// <summary>
	/// Toggles quick matching: a second press while the timer runs cancels it. Otherwise it starts
	/// the spinner, subscribes to the match and server-move events, asks the server to match, and
	/// arms the timeout.
	/// </summary>
	public void OnClick_Matching()
	{
        UniPlug.CUniPlug.DebugLog("호출 합니다");

		if (quickMatchingTimeout > 0)
		{
			onClickBtnMatchingCancel();
			return;
		}

		// The coroutines below need an active GameObject, so the screen is activated first when it
		// is hidden.
		if ((gameObject.activeSelf == false))
		{
			gameObject.SetActive(true);
		}

		StartCoroutine("LoadingAni");

        if (BP2NetClient.Instance.pktManager != null)
        {
            BP2NetClient.Instance.pktManager.onQuickMatched += onQuickMatched;
            // Removing before adding keeps exactly one server-move subscription even when matching
            // is restarted many times.
            BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching -= onMoveServerQuickMatching;
            BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching += onMoveServerQuickMatching;
            //	서버에게 QP_MATCHING_TREG를 보냄
            BP2NetClient.Instance.QuickMatching(0);
        }

		// The wait time from the static table is in seconds and the counter counts 0.1-second
		// ticks; for example a waitTime of 30 gives 300 ticks, or 30 seconds.
		quickMatchingTimeout = BP2Net.Instance.baseData["static_InGame"][0]["waitTime"].AsInt*10;
        StartCoroutine("QuickMatchingTimeout");
	}

    /// <summary>
    /// Sends a battle request to m_requestToFriend, which must already be set, and waits for the
    /// answer through onResponseChallenge. A second call while the wait is running cancels the
    /// request instead.
    /// </summary>
    public void RequestChallenge()
    {
        UniPlug.CUniPlug.DebugLog("");

        if (requestChallengeTimeout > 0)
        {
            CancelRequestChallenge();
            return;
        }
        
        // The answer handler is attached before the request is sent so a fast reply is not missed.
        BP2NetClient.Instance.pktManager.onNTBattleOK += onResponseChallenge;
        BP2NetClient.Instance.ReqBattle(m_requestToFriend.userIdx);

		// Same tick scale as the quick-match timer: waitTime seconds times 10.
		requestChallengeTimeout = BP2Net.Instance.baseData["static_InGame"][0]["waitTime"].AsInt*10;
		Btn_GameStart.isEnabled = false;
		SetMessage (MESSAGE.WAITING_RESPONSE_FOR_INVITE);

		StartCoroutine ("RequestChallengeTimeout");
    }

	/// <summary>
	/// One 0.1-second tick of the quick-match timer. With a counter of 300, the 298th tick leaves 2
	/// and cancels the pending quick match while ticking on. The 300th tick leaves 0, sends
	/// QuickMatching with argument 1, and stops rescheduling.
	/// </summary>
	public IEnumerator QuickMatchingTimeout()
	{
		UniPlug.CUniPlug.DebugLog("QuickMatchingTimeout!!!"+quickMatchingTimeout);
		yield return new WaitForSeconds(0.1f);
		quickMatchingTimeout--;
		// Checked before the zero case so the server-side cancel goes out two ticks before the
		// final request.
		if (quickMatchingTimeout == 2)
		{
            BP2NetClient.Instance.CancelQuickMatching();
			StartCoroutine("QuickMatchingTimeout");
		}
		else if (quickMatchingTimeout == 0)
		{
			// 2P 등장 
            BP2NetClient.Instance.QuickMatching(1);
		}
		else
		{
			// Each tick starts the next by name, which lets StopCoroutine("QuickMatchingTimeout")
			// end the chain.
			StartCoroutine("QuickMatchingTimeout");
		}
		
		UniPlug.CUniPlug.DebugLog("========= QuickMatchingTimeout!!!"+quickMatchingTimeout);
	}

	/// <summary>
	/// One 0.1-second tick of the friend-answer wait: it shows the remaining seconds in Box_Count
	/// and, at zero, shows the no-answer message and cancels the challenge.
	/// </summary>
	public IEnumerator RequestChallengeTimeout()
	{
		yield return new WaitForSeconds(0.1f);
		requestChallengeTimeout--;

		// On the first tick the countdown box replaces the friend-choice button.
		if (Box_Count.gameObject.activeSelf == false)
		{
			Box_Count.gameObject.SetActive(true);
			Btn_ChoiceFriend.gameObject.SetActive(false);	
		}

		if (Box_Count.gameObject.activeSelf == true)
		{
			// Integer division shows whole seconds; for example 299 ticks displays 29.
			Box_Count.text = (requestChallengeTimeout/10+"");
		}
        
		if (requestChallengeTimeout == 0)
		{
			UniPlug.CUniPlug.DebugLog("CDouble_Play::RequestChallengeTimeout!!!");

			Btn_GameStart.isEnabled = false;
			Box_Count.gameObject.SetActive(false);
			Btn_ChoiceFriend.gameObject.SetActive(true);	

			SetMessage (MESSAGE.WAITING_RESPONSE_TIMEOUT_FOR_INVITE);
			// CancelRequestChallenge runs after the message is set; it resets the opponent UI,
			// drops the answer subscription and tells the server to cancel.
			CancelRequestChallenge();
		}
		else
		{
			StartCoroutine ("RequestChallengeTimeout");
		}
	}

	public void onClick_ChoiceFriend()
	{
		// 친구 선택 창을 Popup!!! 

		CWith_Friends wf = new CWith_Friends ();
		// Opens the friend list popup; a chosen friend comes back through OnShow_Friend.
		wf.Show ();
	}

	// 실제 등록 취소 서버 호출은 따로!!~~ 여기는 UI초기화
	public void Init2P()
	{
		// Only resets the opponent panel and timers; callers send any server cancel themselves.
		_2Player.SetActive(false);
		_2Player_BG.SetActive(false);
        // Zeroing the counters clears the "in progress" state that OnClick_Matching,
        // RequestChallenge, OnParsed and PauseByInvite read.
        startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
        StopAllCoroutines();
        StopCoroutine("LoadingAni");
        StopCoroutine("QuickMatchingTimeout");
        StopCoroutine("RequestChallengeTimeout");
        StopCoroutine("StartTimeout");
		// The matching panel comes back in place of the opponent panel.
		Matching.SetActive(true);
        if (Loading.activeSelf == true)
        {
            Loading.SetActive(false);
        }
	}

	/// <summary>
	/// Stops local matching UI first, then unsubscribes from match results and tells the server to
	/// drop the quick-match registration.
	/// </summary>
	public void onClickBtnMatchingCancel()
	{
		StopCoroutine("LoadingAni");
		Init2P();

        if (BP2NetClient.Instance.pktManager != null)
        {
		    BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
            BP2NetClient.Instance.CancelQuickMatching();
        }
	}

    /// <summary>
    /// Stops the friend-answer wait, drops the answer subscription and sends the battle cancel to
    /// the server.
    /// </summary>
    public void CancelRequestChallenge()
    {
		StopCoroutine("LoadingAni");
		Init2P();

        if (BP2NetClient.Instance.pktManager != null)
        {
            BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
            BP2NetClient.Instance.ReqBattleCancel();
        }
	}

	/// <summary>
	/// 퀵매칭 완료시 npc의 ui 내용을 업데이트 한다.
	/// </summary>
	public void onQuickMatched()
	{
		// Called when the server reports an opponent: it stops matching, fills the opponent panel
		// from BP2NetUser.Instance.other, enables the start button and starts the countdown for
		// both players to press start.
		Btn_Count.gameObject.SetActive(false);
		Btn_GameStart.isEnabled = true;
        // Only the start and quick-match counters are zeroed; requestChallengeTimeout is left as
        // it is.
        startTimeout = quickMatchingTimeout = 0;
        StopAllCoroutines();
        StopCoroutine("LoadingAni");
        StopCoroutine("QuickMatchingTimeout");
        StopCoroutine("StartTimeout");
        Matching.SetActive(false);
        
        _2Player.SetActive(true);
        _2Player_BG.SetActive(true);

        // Unsubscribed here so a repeated match event cannot rebuild the panel or restart the
        // countdown.
        BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
		// The opponent's character slot indexes the character table, and its English name with an
		// "L_" prefix names the large portrait sprite.
		_2P_CharImg.spriteName = "L_"+(string)BP2Net.Instance.baseData["static_tbl_character"][(int)BP2NetUser.Instance.other.chslot]["nameEN"];

		// Per-portrait right border; any sprite name not listed below keeps 0.
		int wide = 0;
		_2P_CharImg.width = 632;

		// This portrait gets its own border and position, and the check below skips it so they are
		// not overwritten.
		if (_2P_CharImg.spriteName == "L_RECO")
		{
			_2P_CharImg.border = new Vector4(0, 120, 240, 0);
			_2P_CharImg.transform.localPosition = new Vector3(495, -180, 0);
		}
		else if  (_2P_CharImg.spriteName == "L_RECO BLACK"){ wide = 160; }
		else if  (_2P_CharImg.spriteName == "L_RECO GOLD"){ wide = 140; }
		else if  (_2P_CharImg.spriteName == "L_PALM"){ wide = 135; }
		else if  (_2P_CharImg.spriteName == "L_PALM BLACK"){ wide = 160; }
		else if  (_2P_CharImg.spriteName == "L_PALM GOLD"){ wide = 70; }
		else if  (_2P_CharImg.spriteName == "L_YURI"){ wide = 90; }
		else if  (_2P_CharImg.spriteName == "L_YURI BLACK"){ wide = 0; }
		else if  (_2P_CharImg.spriteName == "L_YURI GOLD"){ wide = 160; }
		else if  (_2P_CharImg.spriteName == "L_MIKI"){ wide = 80; }

		// Every other portrait shares this layout and differs only in the right border chosen
		// above.
		if ( _2P_CharImg.spriteName != "L_RECO" )	{
			_2P_CharImg.border = new Vector4(0, 80, wide, 35);
			_2P_CharImg.transform.localPosition = new Vector3(400, -135, 0);
		}

		// The country code doubles as the flag sprite name.
		_2P_UserImg.GetComponent<UISprite>().spriteName = 		BP2NetUser.Instance.other.countryCode;
        UniPlug.CUniPlug.DebugLog("BP2NetUser.Instance.other.nickname = " + BP2NetUser.Instance.other.nickname);
		_2P_UserNick.text = BP2NetUser.Instance.other.nickname;

		
		//------경험치
		if (BP2NetUser.Instance.other.userexp > 0)
		{
			float curexp = BP2NetUser.Instance.other.userexp;
			// The level table is indexed by level minus one, so level 1 reads row 0.
			float nextexp     = (float)BP2Net.Instance.baseData["static_tbl_level"][BP2NetUser.Instance.other.userlv-1]["nextScore"].AsUInt32;

			// A zero threshold would divide by zero, so the bar is shown empty instead.
			if (nextexp == 0)
			{
				_2P_UserProgress.GetComponent<UISlider>().value = 0;
			}
			else
			{
				_2P_UserProgress.GetComponent<UISlider>().value = (curexp/nextexp);
			}
		}
		else
		{
			_2P_UserProgress.GetComponent<UIProgressBar>().value = 0;
		}

		//------레밸
		_2P_UserLevel.GetComponent<UILabel>().text = (BP2NetUser.Instance.other.userlv.ToString() );

		//------승률
		string winRateStr = "0.00%";
		if (BP2NetUser.Instance.other.win > 0)
		{
			// The rate is truncated to two decimals: 2 wins and 1 loss give 0.6666667, times 10000
			// is 6666.667, cut to 6666, divided by 100 gives "66.66%". With no wins the preset
			// "0.00%" text is kept.
			winRateStr  = "" + (int)(((float)BP2NetUser.Instance.other.win / (float)(BP2NetUser.Instance.other.win + BP2NetUser.Instance.other.lose) * 10000.0f))/100.0f+"%";
		}
		_2P_WinningRate.GetComponent<UILabel>().text = ( Localization.Get("LBL_WINNINGRATE")+" "+winRateStr+"\n\n"+Localization.Get("LBL_WIN")+" "+BP2NetUser.Instance.other.win+"\n"+Localization.Get("LBL_LOSE")+" "+BP2NetUser.Instance.other.lose);
		
		// 타이머 측정 시작 ~ 

		startTimeout = BP2Net.Instance.baseData["static_InGame"][0]["waitTime"].AsInt*10;
        
		// Both players now have waitTime seconds, counted in ticks, to press start.
		StartCoroutine ("StartTimeout");
	}	

	/// <summary>
	/// Friend's answer to a battle request. Answer 1 means accepted: the screen waits for the match
	/// event to build the opponent panel. Any other value is handled as a refusal: the challenge is
	/// reset and the friend-choice button comes back.
	/// </summary>
	public void onResponseChallenge(ulong friendIdx, string sno, byte answer)
	{
        // Ends the answer countdown however the friend replied.
        StopAllCoroutines();
        StopCoroutine("RequestChallengeTimeout");

        if (answer == 1)
        {
            BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
            BP2NetClient.Instance.pktManager.onQuickMatched += onQuickMatched;
            // The invite-cancel handler is added only when that event already has some handler.
            if (BP2NetClient.Instance.pktManager.onNTFriendInviteCancel != null)
            {
                BP2NetClient.Instance.pktManager.onNTFriendInviteCancel += onNTFriendInviteCancel;
            }
            UniPlug.CUniPlug.DebugLog("allowed "+friendIdx+" "+sno+" "+answer);

			Box_Count.gameObject.SetActive(false);
			SetMessage (MESSAGE.WAITING_FRIEND_PREPARE);
        }
        else
        {
            UniPlug.CUniPlug.DebugLog("deynied "+friendIdx+" "+sno+" "+answer);
            StopCoroutine("LoadingAni");
	        Init2P();
            // Clearing the ready flag and the target friend lets a new friend be challenged from
            // scratch.
            bIamReady = false;
            m_requestToFriend = null;
            BP2NetClient.Instance.m_autoDeny = false;
            if (BP2NetClient.Instance.pktManager != null)
            {
                BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
            }
            Btn_GameStart.isEnabled = false;
			Box_Count.gameObject.SetActive(false);
			Btn_ChoiceFriend.gameObject.SetActive(true);	
            SetMessage(MESSAGE.GOT_INVITE_DENY);
        }
    }

	
	/// <summary>
	/// [게임시작 눌렀을 때  데이타 구성 함수]
	/// </summary>
	public void OnLoadingData (byte bombCnt, ushort hpgauge, ushort mapIdx, byte playerPos, byte mapDifficulty, byte mapFlip, uint mbossHP, byte [] itemInfo)
	{
		// Called back by PlayStart once the server sends the battle setup. It stops every timer
		// and removes every handler, hands the setup to CCarrier, and shows the winner bonus
		// before the scene change.
		startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
        // All coroutines are stopped before HideBonusPresent is started below, so that coroutine
        // is not stopped with them.
        StopAllCoroutines();
        StopCoroutine("LoadingAni");
        StopCoroutine("QuickMatchingTimeout");
        StopCoroutine("RequestChallengeTimeout");
        StopCoroutine("StartTimeout");
        if (BP2NetClient.Instance.pktManager.onNTFriendInviteCancel != null)
        {
            BP2NetClient.Instance.pktManager.onNTFriendInviteCancel -= onNTFriendInviteCancel;
        }
        if (BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching != null)
        {
            BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching -= onMoveServerQuickMatching;
        }
        if (BP2NetClient.Instance.pktManager.onNTBattleOK != null)
        {
            BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
        }
        if (BP2NetClient.Instance.pktManager.onLoadingData != null)
        {
            BP2NetClient.Instance.pktManager.onLoadingData -= OnLoadingData;
        }
        if (BP2NetClient.Instance.pktManager.onQuickMatched != null)
        {
            BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
        }
        if (BP2NetClient.Instance.pktManager.onError != null)
        {
            BP2NetClient.Instance.pktManager.onError -= OnError;
        }
        if (BP2NetClient.Instance.pktManager.onParsed != null)
        {
            BP2NetClient.Instance.pktManager.onParsed -= OnParsed;
        }
		// The carrier is put into the multiplayer in-game state before the load data is stored in
		// it.
		CCarrier.Instance.SetState(CCarrier.STATE.INGAME_MULTI_PLAY);

        // Open popups are removed so only the bonus popup is on screen before the level loads.
        CPopupManager.Instance.RemoveAll();
        CCarrier.Instance.setLoadInfo(bombCnt, hpgauge, mapIdx, playerPos, mapDifficulty, mapFlip, mbossHP, itemInfo);

        UniPlug.CUniPlug.DebugLog("winner bonus : " + CCarrier.Instance.rewardItem);
        if (bp == null)
        {
            bp = new CBonusPresent();
        }

        // Hiding the popup, whether through HideBonusPresent or otherwise, leads to
        // OnHideBonusPresent and the scene load.
        bp.OnHide += OnHideBonusPresent;
        bp.Show(CCarrier.Instance.rewardItem);
        StartCoroutine("HideBonusPresent");
	}

    /// <summary>
    /// Leaves the bonus popup up for two seconds, then hides it, which triggers OnHideBonusPresent.
    /// </summary>
    public IEnumerator HideBonusPresent()
    {
        yield return new WaitForSeconds(2);
        bp.Hide();
        bp = null;
    }

    /// <summary>
    /// Final step before the battle: it detaches itself from the popup, frees unused assets and
    /// memory, makes sure no packet handler of this screen stays attached, then loads the "loading"
    /// scene.
    /// </summary>
    public void OnHideBonusPresent(CPopupManager.CPopupBase p)
    {
        p.OnHide -= OnHideBonusPresent;

        UnityEngine.Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (BP2NetClient.Instance.pktManager.onLoadingData != null)
        {
            BP2NetClient.Instance.pktManager.onLoadingData -= OnLoadingData;
        }
        if (BP2NetClient.Instance.pktManager.onQuickMatched != null)
        {
            BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
        }
        if (BP2NetClient.Instance.pktManager.onError != null)
        {
            BP2NetClient.Instance.pktManager.onError -= OnError;
        }
        if (BP2NetClient.Instance.pktManager.onParsed != null)
        {
            BP2NetClient.Instance.pktManager.onParsed -= OnParsed;
        }
        Application.LoadLevel("loading");
    }

    /// <summary>
    /// Reacts to specific parsed packet IDs. Four IDs end the current pairing; with a start
    /// countdown running, an alert offers a rematch or a new friend choice. ID 1286 sends the
    /// pending invite when a friend is set.
    /// </summary>
    public void OnParsed(uint MPID)
    {
        if (MPID == 1562u || MPID == 1571u || MPID == 1616u || MPID == 2058u)
        {
            UniPlug.CUniPlug.DebugLog("OnParsed()");
            m_requestToFriend = null;
            // For every ID of the group except 1616, the stored friend battle info is also
            // cleared.
            if (MPID != 1616u && BP2NetClient.Instance.m_allowdFriendBattleInfo != null)
            {
                BP2NetClient.Instance.m_allowdFriendBattleInfo = null;
            }
            Btn_GameStart.isEnabled = false;
            bIamReady = false;
            CAlert alert = null;
            if (m_Mode == MODE.QUICK_MATCHING)
            {
                // The alert appears only when an opponent had been shown and the start countdown
                // was still running.
                if (startTimeout > 0)
                {
                    alert = CPopupManager.Instance.CreateAlert();
                    alert.OnHide += go_ReMatching;
                    alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_CANCEL_REMATCH"));
                }
            }
            else
            {
                // Friend modes also clear the auto-deny flag on the client.
                BP2NetClient.Instance.m_autoDeny = false;
                if (startTimeout > 0)
                {
                    alert = CPopupManager.Instance.CreateAlert();
                    alert.OnHide += go_InviteFriend;
                    alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_CANCEL_REMATCH"));
                }
            }
            // The reset comes after the alert is created, and the alert acts only when it is
            // closed.
            startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
            StopAllCoroutines();
            StopCoroutine("LoadingAni");
            StopCoroutine("QuickMatchingTimeout");
            StopCoroutine("RequestChallengeTimeout");
            StopCoroutine("StartTimeout");
            Init2P();
        }
        else if (MPID == 1286u && m_requestToFriend != null)
        {
            // The log labels this packet NT_FRIEND_BATTLE_READY; the invite goes to the friend
            // stored in m_requestToFriend and the screen starts listening for that invite being
            // cancelled.
            UniPlug.CUniPlug.DebugLog("OnParsed(NT_FRIEND_BATTLE_READY) -> send invite");
            BP2NetClient.Instance.Invited(m_requestToFriend.userIdx);
            BP2NetClient.Instance.pktManager.onNTFriendInviteCancel += onNTFriendInviteCancel;
        }
    }

    /// <summary>
    /// The other side cancelled the friend invite: every timer stops, the ready state and auto-deny
    /// flag are cleared, and the screen returns to choosing a friend with a cancel message.
    /// </summary>
    private void onNTFriendInviteCancel()
    {
        startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
        StopAllCoroutines();
        StopCoroutine("LoadingAni");
        StopCoroutine("QuickMatchingTimeout");
        StopCoroutine("RequestChallengeTimeout");
        StopCoroutine("StartTimeout");
        Init2P();
        BP2NetClient.Instance.m_autoDeny = false;
        bIamReady = false;
        Btn_GameStart.isEnabled = false;
        if (Btn_Count.gameObject.activeSelf == true)
        {
            Btn_Count.gameObject.SetActive(false);
        }
		Box_Count.gameObject.SetActive(false);
		Btn_ChoiceFriend.gameObject.SetActive(true);	
        SetMessage(MESSAGE.GOT_INVITE_CANCEL);
    }

	/// <summary>
	/// One 0.1-second tick of the start countdown. At zero, bIamReady decides the result. If this
	/// player never pressed start, auto-deny is set, all handlers are removed, and the alert's
	/// close leads back out through go_BoostItem. If this player pressed start, the alert offers a
	/// rematch or a new friend choice.
	/// </summary>
	private IEnumerator StartTimeout()
	{
		yield return new WaitForSeconds(0.1f);
		startTimeout--;

		if (Btn_Count.gameObject.activeSelf == false)
		{
			Btn_Count.gameObject.SetActive(true);
		}

		if (Btn_Count.gameObject.activeSelf == true)
		{
			// Shown in whole seconds, so 25 ticks display 2.
			Btn_Count.text = ((int)(startTimeout * 0.1f))+"";
		}

		if (startTimeout == 0)
		{
            if (Btn_Count.gameObject.activeSelf == true)
            {
                Btn_Count.gameObject.SetActive(false);
            }
			UniPlug.CUniPlug.DebugLog("StartTimeout!!!");

            StopAllCoroutines();
            StopCoroutine("LoadingAni");
            StopCoroutine("QuickMatchingTimeout");
            StopCoroutine("RequestChallengeTimeout");
            StopCoroutine("StartTimeout");

            Init2P();

            if (bIamReady == false)
            {
                // Set before leaving so the client refuses incoming battle requests while this
                // player is away.
                BP2NetClient.Instance.m_autoDeny = true;

                if (BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching != null)
                {
                    BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching -= onMoveServerQuickMatching;
                }
                if (BP2NetClient.Instance.pktManager.onNTBattleOK != null)
                {
                    BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
                }
                if (BP2NetClient.Instance.pktManager.onLoadingData != null)
                {
                    BP2NetClient.Instance.pktManager.onLoadingData -= OnLoadingData;
                }
                if (BP2NetClient.Instance.pktManager.onQuickMatched != null)
                {
                    BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
                }
                if (BP2NetClient.Instance.pktManager.onError != null)
                {
                    BP2NetClient.Instance.pktManager.onError -= OnError;
                }
                if (BP2NetClient.Instance.pktManager.onParsed != null)
                {
                    BP2NetClient.Instance.pktManager.onParsed -= OnParsed;
                }
                // Closing this alert runs go_BoostItem, which leaves through OnClickBackToMain.
                CAlert alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_BoostItem;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_CANCEL_MY_TIMEOUT"));
                UniPlug.CUniPlug.DebugLog("StartTimeout() - 대기시간을 초과하여\n대전이 취소되었습니다.== 1");
            }
            else
			{
                // This player was ready but the battle did not start, so the alert's close
                // restarts matching or goes back to choosing a friend, by mode.
                CAlert alert = CPopupManager.Instance.CreateAlert();
                if (m_Mode == MODE.QUICK_MATCHING)
                {
                    alert.OnHide += go_ReMatching;
                    alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_CANCEL_REMATCH"));
                }
                else
                {
                    alert.OnHide += go_InviteFriend;
                    alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_CANCEL_REMATCH"));
                }
			}

		}
		else
		{
			StartCoroutine ("StartTimeout");
		}
	}

    /// <summary>
    /// Alert close handler for this player's own timeout: it unsubscribes itself, hides the
    /// countdown and leaves through OnClickBackToMain.
    /// </summary>
    private void go_BoostItem(CPopupManager.CPopupBase p)
    {
        p.OnHide -= go_BoostItem;
        Btn_Count.gameObject.SetActive(false);
        Btn_GameStart.isEnabled = false;
        OnClickBackToMain();
    }

    /// <summary>
    /// Alert close handler that unsubscribes itself and starts quick matching again.
    /// </summary>
    private void go_ReMatching(CPopupManager.CPopupBase p)
    {
        p.OnHide -= go_ReMatching;
        Btn_Count.gameObject.SetActive(false);
        Btn_GameStart.isEnabled = false;
        OnClick_Matching();
    }

    /// <summary>
    /// Alert close handler for friend modes: it forgets both the challenged friend and the accepted
    /// battle info, then shows the friend-choice button with the no-match message.
    /// </summary>
    private void go_InviteFriend(CPopupManager.CPopupBase p)
    {
        p.OnHide -= go_InviteFriend;
        BP2NetClient.Instance.m_allowdFriendBattleInfo = null;
        m_requestToFriend = null;
		Box_Count.gameObject.SetActive(false);
		Btn_ChoiceFriend.gameObject.SetActive(true);	
        SetMessage(MESSAGE.NO_MATCHED_USER);
    }

	/// <summary>
	/// Sends this player's start to the server once per match; the server's reply arrives in
	/// OnLoadingData.
	/// </summary>
	public void OnClick_GameStart()
	{
        // Disabled at once so repeated taps cannot send a second start; onQuickMatched is what
        // enables it again.
        Btn_GameStart.isEnabled = false;
        
        if (_2Player.activeSelf == true)
        {
            // The ready flag also tells StartTimeout whether this player or the opponent failed to
            // start.
            if (bIamReady == false)
            {
                bIamReady = true;
                UniPlug.CUniPlug.DebugLog("in~~~~~~~~~~~~~~~");
                BP2NetClient.Instance.PlayStart(OnLoadingData);
            }
        }
        else
        {
            // Without an opponent on screen the press only shows a notice.
            CPopupManager.Instance.ShowAlert(
                Localization.Get("TITLE_NOTIFICATION"), 
                Localization.Get("DP_LBL_ANYBODY_HERE"));
        }
	}

	/// <summary>
	/// 뒤로가기 눌렀을 때 대전을 취소하고 메인화면 나가기
	/// </summary>
	public void OnClickBackToMain()
	{
		// 내 등록 해지 하기
		Btn_GameStart.isEnabled = false;

        // Leaving sends one cancel that fits the state. Quick mode drops matching. A known
        // challenged friend, or else an accepted battle, gets an invite cancel for that friend. A
        // pending invite-cancel subscription sends an invite cancel. In any other case a battle
        // cancel is sent.
        if (BP2NetClient.Instance.pktManager != null)
        {
            // 방에서 나가기를 서버에 요청한다!
            if (m_Mode == MODE.QUICK_MATCHING)
            {
                BP2NetClient.Instance.CancelQuickMatching();
            }
            else if ( m_requestToFriend != null || BP2NetClient.Instance.m_allowdFriendBattleInfo != null)
            {
                // The challenged friend takes precedence over stored battle info when both are
                // set.
                if (m_requestToFriend != null)
                {
                    BP2NetClient.Instance.ReqInviteCancel(m_requestToFriend.userIdx);
                }
                else if (BP2NetClient.Instance.m_allowdFriendBattleInfo != null)
                {
                    BP2NetClient.Instance.ReqInviteCancel(BP2NetClient.Instance.m_allowdFriendBattleInfo.friendIdx);
                }
            }
            else if (BP2NetClient.Instance.pktManager.onNTFriendInviteCancel != null)
            {
                // In this branch m_requestToFriend is null, since the earlier branch handles a
                // non-null value.
                BP2NetClient.Instance.pktManager.onNTFriendInviteCancel -= onNTFriendInviteCancel;
                if (m_requestToFriend != null)
                {
                    BP2NetClient.Instance.ReqInviteCancel(m_requestToFriend.userIdx);
                }
                else
                {
                    BP2NetClient.Instance.ReqInviteCancel();
                }

            }
            else
            {
                BP2NetClient.Instance.ReqBattleCancel();
            }

            // Every packet handler this screen may hold is removed before leaving, each only when
            // its event has subscribers.
            if (BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching != null)
            {
                BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching -= onMoveServerQuickMatching;
            }
            if (BP2NetClient.Instance.pktManager.onNTBattleOK != null)
            {
                BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
            }
            if (BP2NetClient.Instance.pktManager.onLoadingData != null)
            {
                BP2NetClient.Instance.pktManager.onLoadingData -= OnLoadingData;
            }
            if (BP2NetClient.Instance.pktManager.onQuickMatched != null)
            {
                BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
            }
            if (BP2NetClient.Instance.pktManager.onError != null)
            {
                BP2NetClient.Instance.pktManager.onError -= OnError;
            }
            if (BP2NetClient.Instance.pktManager.onParsed != null)
            {
                BP2NetClient.Instance.pktManager.onParsed -= OnParsed;
            }
        }
        // The local reset runs even when there is no packet manager.
        Init2P();
		bIamReady = false;
            
        // Screen navigation waits for the user data refresh and runs in onRefreshUserData.
        BP2Net.Instance.RefreshUserData(-1, onRefreshUserData);

        CConnectingIndicator.Instance.HideAll();
	}

    /// <summary>
    /// Chooses the next screen after the refresh: host and quick modes go to item mounting in duel
    /// mode, guest mode goes to game mode selection.
    /// </summary>
    private void onRefreshUserData(int retCode)
    {
        BP2NetClient.Instance.m_autoDeny = false;
        if (m_Mode == MODE.FRIEND_HOST || m_Mode == MODE.QUICK_MATCHING)
        {
            CMount_Item ci = (CMount_Item)((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).GetScreen("Mount_Item");
            ci.SetMode((CMount_Item.MODE.DUEL_QUCIK_FRIEND));
			((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("Mount_Item");
        }
        else
        {
            ((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("GameMode");
        }
    }

	/// <summary>
	/// Clears auto-deny and hides the status label whenever another screen replaces this one.
	/// </summary>
	public override void OnHide (UniPlug.CBaseScreen nextscreen)
	{
        BP2NetClient.Instance.m_autoDeny = false;
        SetMessage(MESSAGE.HIDE);
		base.OnHide (nextscreen);
	}

	/// <summary>
	/// Starts a challenge with a chosen friend. State 0 sends an invite push and waits for the
	/// answer. State 1 challenges the friend directly through RequestChallenge. Any other state
	/// does nothing.
	/// </summary>
	public void OnShow_Friend(BP2NetFriends.Friend friend)
	{
		if (friend.connectingState == 0)
		{
			m_requestToFriend = friend;
			Dictionary<string,string> data = new Dictionary<string, string>();
			data.Add("invite", BP2NetUser.Instance.userIdxString);
            // The push text uses the friend's own language when language_postfix is set, otherwise
            // the current language, with this player's nickname filled into the format.
            if (string.IsNullOrEmpty(friend.language_postfix))
            {
                HSPMessage.SendPushNotification(System.Convert.ToInt64(friend.userid), string.Format(Localization.Get("STR_PUSH_MESSAGE_INVITE"), BP2NetUser.Instance.nickName), data, new onSendPush());
            }
            else
            {
                HSPMessage.SendPushNotification(System.Convert.ToInt64(friend.userid), string.Format(Localization.Get(friend.language_postfix, "STR_PUSH_MESSAGE_INVITE"), BP2NetUser.Instance.nickName), data, new onSendPush());
            }
            // Unlike RequestChallenge, no battle request is sent here; the handler waits for the
            // friend's answer, and OnParsed sends the invite when packet 1286 arrives.
            SetMessage(MESSAGE.WAITING_RESPONSE_FOR_INVITE_WITH_PUSH);
            BP2NetClient.Instance.pktManager.onNTBattleOK += onResponseChallenge;
			// Same waitTime-seconds-times-10 tick scale as the other timers.
			requestChallengeTimeout = BP2Net.Instance.baseData["static_InGame"][0]["waitTime"].AsInt*10;
            Btn_GameStart.isEnabled = false;
            StartCoroutine("RequestChallengeTimeout");
		}
		else if (friend.connectingState == 1) // 게임중인 친구는 바로 시작한다. 
		{
			m_requestToFriend = friend;
            RequestChallenge();
		}
	}

	/// <summary>
	/// Sets up the screen each time it is shown. It subscribes to errors and parsed packets, fills
	/// the local player's panel, resets the opponent panel, then starts the flow for the current
	/// mode.
	/// </summary>
	public override void OnShow ()
	{
        Btn_Count.gameObject.SetActive(false);
        // Added on every show without a guard, while OnParsed is added only when that event has no
        // handler yet.
        BP2NetClient.Instance.pktManager.onError += OnError;
        if (BP2NetClient.Instance.pktManager.onParsed == null)
        {
            BP2NetClient.Instance.pktManager.onParsed += OnParsed;
            UniPlug.CUniPlug.DebugLog("add onParsed ...");
        }

		UniPlug.CUniPlug.DebugLog ("BP2NetUser.Instance.exp = "+BP2NetUser.Instance.exp);
		// The local portrait sprite is "L_" plus the English name of the character currently in
		// use.
		_1P_CharImg.spriteName = "L_"+BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter).ename;
		float sx = 30.0f;
		int wide = 0;

		_1P_CharImg.width = 632;
		// Wide portraits set the left border from the atlas sprite width.
		wide = _1P_CharImg.GetAtlasSprite().width;
		_1P_CharImg.transform.localPosition = new Vector3(202, -140, 0);

		// For example a width of 800 gives 400, over 300, so sx is 170. Narrower sprites use the
		// per-character values below, and any other sprite keeps 30.
		if (((wide/2)) > 300)
		{
			sx = (wide/2)-230;
		}		
		else if ( _1P_CharImg.spriteName.IndexOf("L_MIKI") >= 0 )
		{
			_1P_CharImg.transform.localPosition = new Vector3(100, -140, 0);
		}		
		else if ( _1P_CharImg.spriteName.IndexOf("L_RECO") >= 0 )
		{
			if ( _1P_CharImg.spriteName == "L_RECO" )
				sx = 20.0f;
			else
				sx = 80.0f;
		}		
		else if ( _1P_CharImg.spriteName.IndexOf("L_PALM") >= 0 )
		{
			sx = 80.0f;
		}		
		else if ( _1P_CharImg.spriteName.IndexOf("L_YURI") >= 0 )
		{
			sx = 0.0f;
			_1P_CharImg.transform.localPosition = new Vector3(140, -140, 0);
		}	

		_1P_CharImg.border = new Vector4(sx, 80, 0, 30);

		_1P_UserImg.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;
		_1P_UserNick.GetComponent<UILabel>().text = BP2NetUser.Instance.nickName;

		// 1P의 경험치 획득
		if (BP2NetUser.Instance.exp > 0)
		{
			float curexp = BP2NetUser.Instance.exp;
			// Level minus one indexes the level table, as for the opponent.
			float nextexp = (float)BP2Net.Instance.baseData["static_tbl_level"][BP2NetUser.Instance.level-1]["nextScore"].AsUInt32;
			if (nextexp == 0)
			{
				_1P_UserProgress.GetComponent<UISlider>().value = 0;
			}
			else
			{
				_1P_UserProgress.GetComponent<UISlider>().value = (curexp/nextexp);	
			}
		}
		else
		{
			_1P_UserProgress.GetComponent<UIProgressBar>().value = 0;
		}

		//레밸
		_1P_UserLevel.GetComponent<UILabel>().text = (BP2NetUser.Instance.level.ToString());

		//승률
		string winRateStr = "0.00%";
		if (BP2NetUser.Instance.win > 0)
		{
			winRateStr  = "" + (int)(((float)BP2NetUser.Instance.win / (float)(BP2NetUser.Instance.win + BP2NetUser.Instance.lose) * 10000.0f))/100.0f+"%";
		}
		
		_1P_WinningRate.GetComponent<UILabel>().text = ( Localization.Get("LBL_WINNINGRATE")+" "+winRateStr+"\n\n"+Localization.Get("LBL_WIN")+" "+BP2NetUser.Instance.win+"\n"+Localization.Get("LBL_LOSE")+" "+BP2NetUser.Instance.lose);

		_1P_BG.border = new Vector4(0, 105, 0, 0);

		// The opponent panel and all timers are reset before the mode flow starts, and no friend
		// is targeted yet.
		Init2P ();
		m_requestToFriend = null;
		Btn_GameStart.isEnabled = false;
        switch (m_Mode)
        {
        case MODE.QUICK_MATCHING:
            SetMessage(MESSAGE.WAITING_MATCHING);
            Box_Count.gameObject.SetActive(false);
            Btn_ChoiceFriend.gameObject.SetActive(false);
            SetMode(m_Mode);
            OnClick_Matching();
            break;
        case MODE.FRIEND_HOST:
            SetMessage(MESSAGE.WAITING_MATCHING_FRIEND);
            Box_Count.gameObject.SetActive(false);
            Btn_ChoiceFriend.gameObject.SetActive(true);
            // Overrides the message set two lines above, so the host sees the no-match text while
            // the friend list opens.
            SetMessage(MESSAGE.NO_MATCHED_USER);
            CWith_Friends wf = new CWith_Friends();
            wf.Show();
            break;
        case MODE.FRIEND_GUEST:
            // The guest answers the invite without a friend index and waits for the match event,
            // which builds the opponent panel through onQuickMatched.
            BP2NetClient.Instance.Invited();
            BP2NetClient.Instance.pktManager.onNTFriendInviteCancel += onNTFriendInviteCancel;
            if (BP2NetClient.Instance.pktManager.onQuickMatched == null)
            {
                BP2NetClient.Instance.pktManager.onQuickMatched += onQuickMatched;
            }
            break;
        }
	}
	/// <summary>
	/// Any server error ends the current pairing: timers stop, auto-deny is cleared and the
	/// opponent panel is reset. An alert then explains it, and its close restarts quick matching or
	/// returns to choosing a friend, by mode.
	/// </summary>
	public void OnError(uint errorno)
	{
        // The two battle end and cancel errors both report that the opponent's connection failed.
        if (errorno == (uint)CPacketIDs.ERROR.ERR_BATTLE_END || errorno == (uint)CPacketIDs.ERROR.ERR_BATTLE_CANCEL)//262149-대전이 종료되었습니다. / 262152-대전을 취소했습니다.
        {
			startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
            StopAllCoroutines();
            StopCoroutine("LoadingAni");
            StopCoroutine("QuickMatchingTimeout");
            StopCoroutine("RequestChallengeTimeout");
            StopCoroutine("StartTimeout");
            BP2NetClient.Instance.m_autoDeny = false;

            Init2P();
            CAlert alert = null;
            if (m_Mode == MODE.QUICK_MATCHING)
            {
                alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_ReMatching;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_OTHER_CONNECT_FAIL"));
            }
            else
            {
                BP2NetClient.Instance.m_autoDeny = false;
                alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_InviteFriend;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_OTHER_CONNECT_FAIL"));
            }
            UniPlug.CUniPlug.DebugLog("상대방이 연결을 종료하여 게임을 시작할 수 없습니다.==1");
        }
        else if (errorno == (uint)CPacketIDs.ERROR.ERR_NOT_ENOUGH_ITEM) //boost item이 모자라는 경우
        {
			// Not enough boost items gets its own message but the same reset and follow-up.
			startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
            StopAllCoroutines();
            StopCoroutine("LoadingAni");
            StopCoroutine("QuickMatchingTimeout");
            StopCoroutine("RequestChallengeTimeout");
            StopCoroutine("StartTimeout");
            BP2NetClient.Instance.m_autoDeny = false;

            Init2P();
            CAlert alert = null;
            if (m_Mode == MODE.QUICK_MATCHING)
            {
                alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_ReMatching;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_NOTENOUGH_LARVA"));
            }
            else
            {
                BP2NetClient.Instance.m_autoDeny = false;
                alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_InviteFriend;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_NOTENOUGH_LARVA"));
            }
        }
		else
		{
			// Any other code shows a general notice in quick mode, while friend modes show the
			// server's error text for that code.
			startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
            StopAllCoroutines();
            StopCoroutine("LoadingAni");
            StopCoroutine("QuickMatchingTimeout");
            StopCoroutine("RequestChallengeTimeout");
            StopCoroutine("StartTimeout");
            BP2NetClient.Instance.m_autoDeny = false;

            Init2P();
            CAlert alert = null;
            if (m_Mode == MODE.QUICK_MATCHING)
            {
                alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_ReMatching;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("DP_LBL_ANYBODY_HERE"));
            }
            else
            {
                BP2NetClient.Instance.m_autoDeny = false;
			    alert = CPopupManager.Instance.CreateAlert();
                alert.OnHide += go_InviteFriend;
                alert.Show(Localization.Get("TITLE_NOTIFICATION"), BP2NetPacket.getErrorString(errorno));
            }
		}
	}

    /// <summary>
    /// The server moves quick matching to another server. Every packet handler of this screen is
    /// removed, the target key, address and port are stored on the client, and the reconnect flag
    /// is raised. The client then calls onMovedServerQuickMatching.
    /// </summary>
    public void onMoveServerQuickMatching(ulong otherkey, string serverIp, ushort port)
    {
        UniPlug.CUniPlug.DebugLog(otherkey + " " + serverIp + " " + port);
        // Removed first so a repeated move notice cannot run this handler twice.
        BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching -= onMoveServerQuickMatching;
        StopAllCoroutines();
        StopCoroutine("QuickMatchingTimeout");
        if (BP2NetClient.Instance.pktManager.onQuickMatched != null)
        {
            BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
        }
        if (BP2NetClient.Instance.pktManager.onNTBattleOK != null)
        {
            BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
        }
        if (BP2NetClient.Instance.pktManager.onError != null)
        {
            BP2NetClient.Instance.pktManager.onError -= OnError;
        }
        if (BP2NetClient.Instance.pktManager.onParsed != null)
        {
            BP2NetClient.Instance.pktManager.onParsed -= OnParsed;
        }
        BP2NetClient.Instance.onMovedServerQuickMatching += onMovedServerQuickMatching;
        BP2NetClient.Instance.m_quickMatchedOtherKey = otherkey;
        BP2NetClient.Instance.m_quickMatchedServerIp = serverIp;
        BP2NetClient.Instance.m_quickMatchedServerPort = port;
        // The flag is set last, after the target address and port are stored on the client.
        BP2NetClient.Instance.m_ReconnectToOtherUserServer = true;
    }

    /// <summary>
    /// Runs once after the reconnect: it detaches itself, puts back each packet handler whose event
    /// has no subscriber, then logs in to the new server.
    /// </summary>
    public void onMovedServerQuickMatching()
    {
        BP2NetClient.Instance.onMovedServerQuickMatching -= onMovedServerQuickMatching;

        // Each handler is added only when its event is empty, so none ends up attached twice.
        if (BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching == null)
        {
            BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching += onMoveServerQuickMatching;
        }
        UniPlug.CUniPlug.DebugLog("..... ");
        if (BP2NetClient.Instance.pktManager.onQuickMatched == null)
        {
            BP2NetClient.Instance.pktManager.onQuickMatched += onQuickMatched;
        }
        if (BP2NetClient.Instance.pktManager.onNTBattleOK == null)
        {
            BP2NetClient.Instance.pktManager.onNTBattleOK += onResponseChallenge;
        }
        if (BP2NetClient.Instance.pktManager.onError == null)
        {
            BP2NetClient.Instance.pktManager.onError += OnError;
        }
        if (BP2NetClient.Instance.pktManager.onParsed == null)
        {
            BP2NetClient.Instance.pktManager.onParsed += OnParsed;
        }

        BP2NetClient.Instance.SendLoginForMovedServerQuickMatching();
    }

    /// <summary>
    /// Asked before an incoming invite is handled. It returns false, and changes nothing, when an
    /// opponent is shown or a friend challenge is pending. Otherwise it stops all timers and
    /// returns true.
    /// </summary>
    public bool PauseByInvite()
    {
        if (_2Player.activeSelf == true || requestChallengeTimeout > 0)
        {
            return false;
        }
        startTimeout = quickMatchingTimeout = requestChallengeTimeout = 0;
        StopAllCoroutines();
        StopCoroutine("LoadingAni");
        StopCoroutine("QuickMatchingTimeout");
        StopCoroutine("RequestChallengeTimeout");
        StopCoroutine("StartTimeout");
        return true;
    }

    /// <summary>
    /// Undoes PauseByInvite; only quick matching is restarted, and friend modes stay as they are.
    /// </summary>
    public void ResumeByInvite()
    {
        if (m_Mode == MODE.QUICK_MATCHING)
        {
            OnClick_Matching();
        }
    }

    /// <summary>
    /// Clears this screen when an invite is taken: it removes every packet handler, resets the
    /// opponent panel and clears the ready flag.
    /// </summary>
    public void ClearByInvited()
    {
        Btn_GameStart.isEnabled = false;
        if (BP2NetClient.Instance.pktManager != null)
        {
            if (BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching != null)
            {
                BP2NetClient.Instance.pktManager.onNTMoveServerQuickMatching -= onMoveServerQuickMatching;
            }
            if (BP2NetClient.Instance.pktManager.onNTBattleOK != null)
            {
                BP2NetClient.Instance.pktManager.onNTBattleOK -= onResponseChallenge;
            }
            if (BP2NetClient.Instance.pktManager.onLoadingData != null)
            {
                BP2NetClient.Instance.pktManager.onLoadingData -= OnLoadingData;
            }
            if (BP2NetClient.Instance.pktManager.onQuickMatched != null)
            {
                BP2NetClient.Instance.pktManager.onQuickMatched -= onQuickMatched;
            }
            if (BP2NetClient.Instance.pktManager.onError != null)
            {
                BP2NetClient.Instance.pktManager.onError -= OnError;
            }
            if (BP2NetClient.Instance.pktManager.onParsed != null)
            {
                BP2NetClient.Instance.pktManager.onParsed -= OnParsed;
            }
        }
        Init2P();
        bIamReady = false;
    }

    /// <summary>
    /// Before a new battle request is accepted, the screen's own pending request is cancelled,
    /// unless that request is with the same friend. Quick mode always cancels matching.
    /// </summary>
    public void CancelPrevMatching(BP2NetClient.RequestBattle battle)
    {
        if (m_Mode == MODE.QUICK_MATCHING)
        {
            BP2NetClient.Instance.CancelQuickMatching();
        }
        else if (m_requestToFriend != null && m_requestToFriend.userIdx != battle.friendIdx)
        {
            // A challenge sent to another friend is cancelled.
            BP2NetClient.Instance.ReqInviteCancel(m_requestToFriend.userIdx);
        }
        else if (BP2NetClient.Instance.m_allowdFriendBattleInfo != null && BP2NetClient.Instance.m_allowdFriendBattleInfo.friendIdx != battle.friendIdx)
        {
            // Otherwise an accepted battle with another friend is cancelled.
            BP2NetClient.Instance.ReqInviteCancel(BP2NetClient.Instance.m_allowdFriendBattleInfo.friendIdx);
        }
    }

    /// <summary>
    /// Boost item entry as bought or equipped: product code, purchase type, cost, amount and item
    /// type.
    /// </summary>
    public class BoostItemEquip
    {
        public int productCode;
        public int buyType;
        public int cost;
        public int amount;
        public int type;
        /// <summary>
        /// The itemIdx argument is stored as type and buyCost as cost.
        /// </summary>
        public BoostItemEquip(int productCode, int itemIdx, int buyType, int buyCost, int amount)
        {
            this.productCode = productCode;
            this.cost = buyCost;
            this.amount = amount;
            this.buyType = buyType;
            this.type = itemIdx;
        }
    }

    public List<BoostItemEquip> itemEquipList;
}
