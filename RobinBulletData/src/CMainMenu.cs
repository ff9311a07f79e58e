/*
 * Drives the main menu screen. It fills the player, character, pet and four mini-pet slot views
 * from BP2NetUser and the static tables in BP2Net.baseData, and routes button presses to other
 * screens and popups. On the first show after launch, OnShow starts a chain of callbacks in which
 * each step runs when the previous popup hides: notices one at a time, then daily attendance, the
 * last weekly rank reward, the guest social intro and finally the overlay help. Click handlers do
 * nothing until OnShow sets m_bInitializeUI. The gift badge count is refreshed through PresentList
 * callbacks, and Start fetches product info and the player's rank when they are not yet cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniPlug;
using SimpleJSON;
using DayCheckID;

public class CMainMenu : CBaseScreen
{
	/// <summary>
	/// Binds one mini-pet slot button's child widgets by fixed child names and redraws them from
	/// the user's unlock and equip arrays, indexed by slotno.
	/// </summary>
	public class MiniPetSlot
	{
		GameObject goMiniPet;
		UISprite spriteMiniPet;
		GameObject goLvBG;
		UILabel lblLevel;
		UILabel lblName;
		GameObject goLock;
		int slotno;
		ulong dbidx;
		
		/// <summary>
		/// root must contain children Img_mPet, Lv_BG (holding MiniPet_level), Name and Lock; if
		/// one is missing, Find returns null and reading its gameObject throws.
		/// </summary>
		public MiniPetSlot(int slotno, Transform root)
		{
			this.slotno = slotno;
			goMiniPet = root.Find("Img_mPet").gameObject;
			spriteMiniPet = goMiniPet.GetComponent<UISprite>();
			goLvBG = root.Find("Lv_BG").gameObject;
			lblLevel = goLvBG.transform.Find("MiniPet_level").gameObject.GetComponent<UILabel>();
			lblName = root.Find("Name").gameObject.GetComponent<UILabel>();
			goLock = root.Find("Lock").gameObject;
		}
		
		public void Update()
		{
			// A locked slot shows only the lock icon and returns before the equip state is looked
			// at.
			if (BP2NetUser.Instance.minipetslotunlock[slotno] == false)
			{
				goLock.SetActive(true);
				goMiniPet.SetActive(false);
				lblName.gameObject.SetActive(false);
				goLvBG.SetActive(false);
				return;
			}
			goLock.SetActive(false);
			// ulong.MaxValue marks an empty slot; any other value is looked up as an entry in the
			// mini-pet inventory.
			if (BP2NetUser.Instance.currentMiniPet[slotno] != ulong.MaxValue)
			{
				goMiniPet.SetActive(true);
				lblName.gameObject.SetActive(true);
				goLvBG.SetActive(true);
				BP2NetUser.MiniPet minipet = BP2NetUser.Instance.FindMiniPetInInventory(BP2NetUser.Instance.currentMiniPet[slotno]);
				if (minipet != null)
				{
					// The sprite name comes from the table's English name column, while the label
					// reads the column whose name ends in the user's language postfix, so the art
					// is the same in every language.
					spriteMiniPet.spriteName = (string)BP2Net.Instance.baseData["static_tbl_minipet"][minipet.type]["nameEN"];
					lblName.text = (string)BP2Net.Instance.baseData["static_tbl_minipet"][minipet.type]["name" + BP2NetUser.Instance.LanguagePostfix];
					spriteMiniPet.MakePixelPerfect();
					lblLevel.text = minipet.level.ToString();
				}
				else
				{
					// An equipped id that is no longer in the inventory is reset locally to the
					// empty marker, and ChangeMiniPetSlot is called after that local change.
					BP2NetUser.Instance.currentMiniPet[slotno] = ulong.MaxValue;
					BP2Net.Instance.ChangeMiniPetSlot(null);
				}
			}
			else
			{
				goMiniPet.SetActive(false);
				lblName.gameObject.SetActive(false);
				goLvBG.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Selects which tab of the Management screen to open. The Handle click handlers set it, and
	/// OnHide reads it when the next screen arrives.
	/// </summary>
	private enum SCREEN {
		MAINMENU,
		MANAGEMENT_CHARACTER,
		MANAGEMENT_PET,
		MANAGEMENT_MPET,
		TUTORIAL,
	};
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so the static field refers to the live menu only
	/// while it exists.
	/// </summary>
	public static CMainMenu instance;

	/// <summary>
	/// False until OnShow has finished building the UI; every guarded click handler returns early
	/// while it is false.
	/// </summary>
	bool m_bInitializeUI = false;
	AudioSource BGM;
	List<MiniPetSlot> minipetSlots = new List<MiniPetSlot>();

	public UISprite CharImage; 
	public UILabel CharName;
	public GameObject CharLevel; 
	public GameObject PetImage;
	public UILabel PetName;
	public GameObject PetLevel;
	public GameObject User_name;
	public GameObject User_Lv;
	public GameObject User_Lv_Bar;
	public GameObject Slide;
	public PingPongUISpriteAnimationWithCallback StartBtn;
	public UITweener Box;
	GameObject m_OverlayHelp;
	public GameObject m_goGiftCountBG;
	UILabel m_lblGiftCount;
	public GameObject m_btnChallengeBackgroundBlink;
	public CAlert LoadingAlert;
	bool m_First;
	/// <summary>
	/// Starts at 0. CheckLastRank sets it to -1 after showing the weekly reward once, so later
	/// passes through the chain skip that popup for this menu instance.
	/// </summary>
	int ChangeWeekCount;
	SCREEN nextScreen;
	/// <summary>
	/// Pet sprite border values are kept as fields. A pet name that matches none of the cases in
	/// UpdateMainImage reuses the values from the previous call, or 0 on the first call.
	/// </summary>
	int borderbottom;
	int bordertop;
	
	WebViewObject webViewObject;
	GameObject m_goNoticeFull;
	UIToggle m_DoNotShowToday;
	/// <summary>
	/// Holds the notice list from the server and the index of the notice being shown. OnHideNotice
	/// advances currentNotice and resets both once the list is used up.
	/// </summary>
	JSONArray noticeArray;
	int currentNotice;
	JSONArray presentList;

	public override void Init(bool hasBackKey)
	{
		base.Init(hasBackKey);
		CUniPlug.DebugLog("Init(" + hasBackKey + ")");
		
		if (BGM == null)
		{
			BGM = GameObject.Find("BGM").gameObject.GetComponent<AudioSource>();
		}
		// An effect volume of 0 mutes this BGM source entirely; any other value sets a fixed 0.3,
		// whatever the level.
		BGM.volume = ((BP2NetUser.Instance.volumeEffect == 0) ? 0f : 0.3f);
		
		GooglePlayGames.PlayGamesPlatform.Activate();
		CUniPlug.DebugLog("PlayGamePlatform.Activate() ... " + Social.Active);
		// Silent Google Play sign-in runs only if an earlier manual sign-in in OnClickGooglePlay
		// saved the auto-login flag.
		if (CSaveData.data["Auto Login for Google Play"] != null
			&& CSaveData.data["Auto Login for Google Play"].AsBool == true)
		{
			Social.localUser.Authenticate((bool success) => {
				CUniPlug.DebugLog("Social.localUser.Authenticate result is " + success);
			});
		}
	}
	
	void Awake()
	{
		instance = this;
		m_bInitializeUI = false;
		
		//공용 스프라이트(아이콘, 미니펫, 생성 버튼)
		CUniPlug.Instance.assetBundleManager.Reload("SpriteCollectionCommon");
		CUniPlug.Instance.assetBundleManager.Reload("Sound");
		//in game 
		CUniPlug.Instance.assetBundleManager.Reload("GameSystem");
		
		// The camera named Camera carries the music AudioSource. Its volume is the BGM setting
		// scaled by 0.3, so volumeBgm 1 gives 0.3.
		Camera[] cam = Camera.allCameras;
		foreach (Camera c in cam)
		{
			if (String.Compare (c.name, "Camera") == 0)
			{
				c.GetComponent<AudioSource>().volume = BP2NetUser.Instance.volumeBgm * 0.3f;
				c.GetComponent<AudioSource>().Play();
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		CUniPlug.DebugLog ("request product info ...");
		// Product info is requested only when nothing is cached yet; BP2Net.onProductInfo handles
		// the reply.
		if (BP2NetUser.Instance.productDictionary == null || BP2NetUser.Instance.productDictionary.Count == 0)
			HSPPayment.requestProductInfos (new BP2Net.onProductInfo ());
		
		// A lastRank of -1 means no rank is loaded yet. The load goes through onLoadHSPRanking,
		// then HSPLoadRanking, then onLoadHSPRankingComplete, which writes the player's grade into
		// lastRank.
		if (BP2NetUser.Instance.lastRank == -1)
		{
			HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(), 1, new onLoadHSPRanking(this));
		}
	}

	/// <summary>
	/// Endless loop. Every two seconds the Box tween is rewound and replayed, and the start button
	/// animation is reset, so both pulse together.
	/// </summary>
	IEnumerator ShopAni ()
	{
		while (true) {
			Box.ResetToBeginning();
			yield return new WaitForSeconds(2f);
			StartBtn.Reset();
			Box.PlayForward();
		}
	}
	
	/// <summary>
	/// Forwards a successful ranking load to HSPLoadRanking on the menu captured at construction;
	/// failures and a null ranking are only logged.
	/// </summary>
	private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
	{
		private CMainMenu _instance;
		
		public onLoadHSPRanking(CMainMenu instance)
		{
			_instance = instance;
		}
		
		public void OnRankingLoad(HSPRanking ranking, HSPResult result)
		{
			if(result.IsSuccess())
			{
				CUniPlug.DebugLog ("success " + result.GetCode () + " : " + result.GetDetail () + " ");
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
				CUniPlug.DebugLog ("fail " + result.GetCode () + " : " + result.GetDetail () + " ");
			}
		}
	}
	
	/// <summary>
	/// Stores the player's own grade from the friend-scope query as BP2NetUser.lastRank; the
	/// returned score list is only counted in the log.
	/// </summary>
	public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB
	{
		public void OnScoresReceive(HSPScore myScore
		                            , List<HSPScore> scores
		                            , HSPResult result)
		{
			if (result.IsSuccess())
			{
				CUniPlug.DebugLog ("****** Request Ranking ====SUCCESS ");
				CUniPlug.DebugLog ("OnScoresReceive success " + result.GetCode () + " : " + result.GetDetail () + " ");
				CUniPlug.DebugLog ("aaaaa Before my rnak : " + myScore.GetGrade () + " : " + myScore.GetScore ());
				CUniPlug.DebugLog ("scores : " + scores.Count);
				int minerank = myScore.GetGrade ();
				BP2NetUser.Instance.lastRank = minerank;
			}
			else
			{
				CUniPlug.DebugLog ("OnScoresReceive fail : " + result.GetCode () + " : " + result.GetDetail () + " ");
			}
		}
	}
	
	public override void Update ()
	{
		base.Update();
	}
	
	public override void OnShow()
	{
		StartCoroutine(ShopAni());
		
		base.OnShow ();
		Slide.SetActive (false);
		
		BP2Net.Instance.AddLarvaCountImmediate();
		
		// Keeps the device screen awake while the menu is shown.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		User_name.GetComponent<UILabel>().text = BP2NetUser.Instance.nickName;
		// The gift count label is looked up here, and SetPresentCount writes to it, so the badge
		// cannot be updated before the first OnShow.
		m_lblGiftCount = m_goGiftCountBG.transform.Find("Label").gameObject.GetComponent<UILabel>();

		BP2NetUser.Instance.loadLanguage();
		BP2NetUser.Instance.loadCountry();
		
		// 버튼에 aniTouchScaling 태워두면서 버튼의 boxcollider 2개가 공존하므로 게임오브젝트의 collider는 꺼짐

		gameObject.GetComponent<BoxCollider>().enabled = false;

		
		// Slot buttons are named Btn_MiniPet_Slot1 to Btn_MiniPet_Slot4 while slot indexes run 0
		// to 3, hence i-1.
		for (int i = 1; i <= 4; ++i)
		{
			var slot = new MiniPetSlot(i-1, transform.Find("MiniPetBG").Find("Btn_MiniPet_Slot" + i));
			slot.Update();
			minipetSlots.Add(slot);
		}
		
		// 메인화면 reset
		UpdateMainImage();
		
		// Notices load only on the first show after the app starts, while the carrier is still in
		// START. Returning to the menu does not replay the chain.
		if (CCarrier.Instance.State() == CCarrier.STATE.START)
		{
			CCarrier.Instance.SetState(CCarrier.STATE.DEFAULT);
			LoadNotice();
		}
		
		Camera[] cam = Camera.allCameras;
		
		foreach (Camera c in cam)
		{
			if (string.Compare (c.name, "Camera") == 0)
			{
				CUniPlug.DebugLog("camera : " + BP2NetUser.Instance.volumeBgm + ", " + c.name);
				// The menu music is the game scene's; from the start, or once a play's scene is gone, the camera keeps its own.
				if (CGameSystem.Instance != null)
					c.GetComponent<AudioSource>().clip = CGameSystem.Instance.UI_BGM[0];
				c.GetComponent<AudioSource>().volume = BP2NetUser.Instance.volumeBgm * 0.3f;
				c.GetComponent<AudioSource>().Play();
			}
		}
		
		// Set last, so buttons pressed while OnShow is still running are ignored.
		m_bInitializeUI = true;
	}
	
	/// <summary>
	/// 메인 화면의 이미지 갱신
	/// </summary>
	public void UpdateMainImage()
	{
		// Refreshes the name, level and EXP bar, then the character, pet, mini-pet slots and gift
		// count. A missing character or pet shows an alert that restarts the app and stops the
		// refresh at that point.
		User_name.GetComponent<UILabel>().text = BP2NetUser.Instance.nickName;
		User_Lv.GetComponent<UILabel>().text = BP2NetUser.Instance.level.ToString();
		// The level table row is level-1, so level 3 reads row 2. With exp 150 and nextScore 600
		// the bar is 150/600 = 0.25. A nextScore of 0, or an exp of 0, leaves the bar at 0.
		if (BP2NetUser.Instance.exp > 0)
		{
			float exp = (float)BP2NetUser.Instance.exp;
			float nexsScore = (float)BP2Net.Instance.baseData["static_tbl_level"][BP2NetUser.Instance.level-1]["nextScore"].AsUInt32;
			if (nexsScore == 0)
				User_Lv_Bar.GetComponent<UISlider>().value = 0;
			else
				User_Lv_Bar.GetComponent<UISlider>().value = exp / nexsScore;
		}
		else
		{
			User_Lv_Bar.GetComponent<UISlider>().value = 0;
		}
		User_Lv_Bar.GetComponent<UISlider>().ForceUpdate();
		
		BP2NetUser.Character character = BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter);
		if (character == null)
		{
			CPopupManager.Instance.ShowAlertAndRestartApp(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("MM_LBL_DONT_HAVE_CHAR"));
			return;
		}
		else
		{
			CharName.text = character.name;
			CharLevel.GetComponent<UILabel>().text = character.level.ToString();

			// Character art is the sprite named L_ plus the English name, so ename RECO gives
			// L_RECO. That sprite is also moved 50 units right; all others sit at x 0 with their y
			// and z kept.
			CharImage.width = 632;
			CharImage.spriteName = string.Format("L_{0}", character.ename);
			CharImage.border = new Vector4 (0, 160, 0, 55);
			Vector3 temp = CharImage.transform.localPosition;
			if (character.ename == "RECO")
			{
				temp = new Vector3 (50, temp.y, temp.z);
			}
			else
			{
				temp = new Vector3 (0, temp.y, temp.z);
			}
			CharImage.transform.localPosition = temp;
			
			CharImage.Update();
		}
		
		BP2NetUser.Pet pet = BP2NetUser.Instance.currentPetInfo();
		if (pet == null)
		{
			CPopupManager.Instance.ShowAlertAndRestartApp(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("MM_LBL_DONT_HAVE_PET"));
			return;
		}
		else
		{
			PetName.text = pet.name;
			PetLevel.GetComponent<UILabel>().text = pet.level.ToString();
			UISprite PetImageSprite = PetImage.GetComponent<UISprite>();
			PetImageSprite.spriteName = string.Format("L_{0}", pet.ename);
			PetImageSprite.width = 500;
			PetImageSprite.height = 400;
			PetImageSprite.MakePixelPerfect();
			// KINIRO and HIROW match anywhere in the sprite name, while the other pets need an
			// exact name. Each case sets its own offset and top and bottom borders, and three of
			// them also change the 500 by 400 size set above.
			if (PetImageSprite.spriteName.IndexOf("KINIRO") >= 0)
			{
				PetImageSprite.transform.localPosition = new Vector3 (0,40,0);
				borderbottom = 25;
				bordertop = 115;
			}
			else if (PetImageSprite.spriteName.IndexOf("HIROW") >= 0)
			{
				PetImageSprite.transform.localPosition = new Vector3 (0,-40,0);
				borderbottom = 140;
				bordertop = 60;
			}
			else if (PetImageSprite.spriteName == "L_ROKI")
			{
				PetImageSprite.transform.localPosition = new Vector3 (0,20,0);
				borderbottom = 90;
				bordertop = 125;
			}
			else if (PetImageSprite.spriteName == "L_PION")
			{
				PetImageSprite.width = 680;
				PetImageSprite.height = 420;
				PetImageSprite.transform.localPosition = new Vector3 (0,75,0);
				borderbottom = 45;
				bordertop = 190;
			}
			else if (PetImageSprite.spriteName == "L_BURUSI")
			{
				PetImageSprite.transform.localPosition = new Vector3 (0,45,0);
				borderbottom = 65;
				bordertop = 150;
			}
			else if (PetImageSprite.spriteName == "L_MARKI")
			{
				PetImageSprite.width = 430;
				PetImageSprite.height = 350;
				PetImageSprite.transform.localPosition = new Vector3 (0,30,0);
				borderbottom = 40;
				bordertop = 110;
			}
			else if (PetImageSprite.spriteName == "L_ARI")
			{
				PetImageSprite.transform.localPosition = new Vector3 (0,65,0);
				borderbottom = 10;
				bordertop = 130;
				
			}
			else if (PetImageSprite.spriteName == "L_CHICA")
			{
				PetImageSprite.width = 450;
				PetImageSprite.height = 365;
				PetImageSprite.transform.localPosition = new Vector3 (0,25,0);
				borderbottom = 10;
				bordertop = 55;
			}			
			
			// NGUI borders are ordered left, bottom, right, top, so only the bottom and top are
			// inset.
			PetImageSprite.border = new Vector4 (0, borderbottom, 0, bordertop);
			PetImageSprite.Update();
		}
		
		
		// The slots are redrawn here as well, so mini-pet changes show whenever the main view is
		// refreshed, for example after the shop closes.
		foreach (var miniPet in minipetSlots)
		{
			miniPet.Update();
		}
		// The present list is fetched asynchronously, and the badge updates in OnPresentList.
		BP2Net.Instance.PresentList(OnPresentList);
		
		CUniPlug.DebugLog("update main image .. ");
	}

	private void ReposX()
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		float pixelSizeAdjustment = (float)root.activeHeight / Screen.height;
		float width = Mathf.Ceil(Screen.width * pixelSizeAdjustment);
		
		
		this.gameObject.transform.localPosition = new Vector3 ((int)(width * 1.05f), this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
	}
	
	private void go_MissionMatch(CPopupManager.CPopupBase a)
	{
		a.OnHide -= go_MissionMatch;
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("Mission_Match");
		
	}
	
	private void LoadNotice()
	{
		// The busy indicator is shown for the notice request and hidden again in
		// onBP2NetLoadNoticeComplete.
		CConnectingIndicator.Instance.Show();
		BP2Net.Instance.NoticeList(onBP2NetLoadNoticeComplete);
	}
	
	void onBP2NetLoadNoticeComplete(JSONArray arr)
	{
		CConnectingIndicator.Instance.Hide();
		// A null or empty reply ends the chain here, so attendance and the later popups do not
		// run.
		if (arr != null && arr.Count > 0)
		{
			// A first entry with retCode -1 skips all notices and goes straight to the attendance
			// check.
			if (arr[0]["retCode"] != null && arr[0]["retCode"].AsInt == -1)
			{
				CConnectingIndicator.Instance.Show();
				BP2Net.Instance.isAttendancePopup(CheckDailyAttendance);
			}
			else
			{
				noticeArray = arr;
				// Starting at -1 lets the increment in OnHideNotice land on the first notice.
				currentNotice = -1;
				OnHideNotice(null);
			}
		}
	}
	
	public void OnHideNotice(CPopupManager.CPopupBase p)
	{
		// Shows the next notice the user has not hidden. Type 0 opens the full-screen view; other
		// types open a CNotice popup whose hide calls back here. When no notice is left, it clears
		// the list, destroys the full-screen view and moves on to attendance.
		if (p != null)
			p.OnHide -= OnHideNotice;
		// A new web view is created for each notice, so the previous one is destroyed first.
		if (webViewObject != null)
		{
			GameObject.Destroy(webViewObject.gameObject);
			webViewObject = null;
		}
		currentNotice++;
		while (currentNotice < noticeArray.Count)
		{
			// Notices for which showNotice returns false are skipped by advancing the index.
			if (BP2NetUser.Instance.showNotice(noticeArray[currentNotice]["idx"].AsInt))
			{
				webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
				webViewObject.Init((msg) => {
					CUniPlug.DebugLog (string.Format("WebViewObject - CallFromJS[{0}]", msg));
				});

				if (noticeArray[currentNotice]["type"].AsInt == 0)
				{
					// The full-screen notice prefab is loaded once and reused while the list
					// lasts; its toggle and close button are wired only when it is loaded.
					if (m_goNoticeFull == null)
					{
						m_goNoticeFull = CUniPlug.Instance.assetBundleManager.Load(((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).screenPackageName + "NoticeFull");
						m_goNoticeFull.transform.parent = transform.parent;
						m_goNoticeFull.transform.localScale = Vector3.one;
						m_goNoticeFull.transform.localPosition = Vector3.zero;
						m_DoNotShowToday = m_goNoticeFull.transform.Find("AnchorBottomLeft/Toggle").GetComponent<UIToggle>();
						EventDelegate.Add(m_DoNotShowToday.onChange, OnChangeDoNotShowToday);
						m_goNoticeFull.transform.Find("AnchorBottomRight/BtnClose").GetComponent<UIButton>().AddOnClick(OnCloseNoticeFull);
					}
					m_goNoticeFull.SetActive(true);
					// The do-not-show toggle starts off for each notice. Setting it to false
					// cannot trigger a close, because OnChangeDoNotShowToday acts only on true.
					m_DoNotShowToday.value = false;
					// A null popup tells OnShowNotice that this is the full-screen path.
					OnShowNotice(null);
				}
				else
				{
					CNotice popup = new CNotice();
					popup.OnHide += OnHideNotice;
					popup.OnShow += OnShowNotice;
					popup.Show(noticeArray[currentNotice]["idx"].AsInt, webViewObject);
				}
				return;
			}
			else
			{
				currentNotice++;
			}
		}
		noticeArray = null;
		currentNotice = 0;
		if (m_goNoticeFull != null)
		{
			m_DoNotShowToday = null;
			GameObject.Destroy(m_goNoticeFull);
			m_goNoticeFull = null;
		}
		// removeOldNotice runs once the list is done, then the attendance check continues the
		// chain.
		BP2NetUser.Instance.removeOldNotice();
		BP2Net.Instance.isAttendancePopup(CheckDailyAttendance);
	}
	
	public void CheckDailyAttendance(bool showAttendance)
	{
		// Shows the attendance popup if the server reply asks for it; either way the chain
		// continues with CheckLastRank.
		CConnectingIndicator.Instance.Hide();
		if (showAttendance == true)
		{
			CDayCheck attendance = new CDayCheck();
			attendance.OnHide += CheckLastRank;
			attendance.Show();
		}
		else
			CheckLastRank(null);
	}

	private void CheckLastRank(CPopupManager.CPopupBase p)
	{
		if (p != null)
			p.OnHide -= CheckLastRank;
		
		// 지난 주간 랭킹 보상팝업 
		if (BP2NetUser.Instance.changedWeek == true && ChangeWeekCount == 0)
		{
			// Setting -1 keeps the weekly reward from showing again, even if changedWeek stays
			// true.
			ChangeWeekCount = -1;
			CLast_ResultRank lastResult = new CLast_ResultRank();
			lastResult.OnHide += SocialIntro;
			lastResult.Show(CLast_ResultRank.TAB.LASTRANK);
		}
		else
			SocialIntro(null);
	}
	
	private void SocialIntro(CPopupManager.CPopupBase p)
	{
		if (p != null)
			p.OnHide -= SocialIntro;
			
		// Only guests get the social intro. It shows on a new date, or when the saved hour is at
		// least 12 behind the current one: a saved 09:xx with now 21:xx shows it, while now 20:59
		// does not.
		if (HSPCore.GetInstance().GetLoginType() == HSPCore.HSPLoginType.GUEST)
		{
			bool showPopup = false;
			DateTime temptime = DateTime.Now;
			if (CSaveData.data["last main social view"] != null)
			{
				// The saved time is the DateTime.ToString text written below, parsed back by
				// Convert.ToDateTime; both use the current culture.
				DateTime t = Convert.ToDateTime((string)CSaveData.data["last main social view"]);
				if (temptime.Year != t.Year || temptime.Month != t.Month || temptime.Day != t.Day)
					showPopup = true;
				else if (temptime.Hour - t.Hour >= 12)
					showPopup = true;
			}
			else
				showPopup = true;
			
			if (showPopup)
			{
				// The timestamp is saved before the popup shows, so closing the popup early still
				// counts as a view.
				CSaveData.data["last main social view"] = temptime.ToString();
				CSaveData.save();
				
				CSocial social = new CSocial(CSocial.TYPE.INTRO_MAIN);
				social.OnHide += OnHideSocialPopup;
				social.Show();
				return;
			}
		}
		// Non-guests, and guests still inside the window, go straight to the overlay help.
		ShowOverlayHelp();
	}
	private void OnHideSocialPopup(CPopupManager.CPopupBase p)
	{
		// Main에서 SocialIntro에서 메인화면에 변경된 내용 업데이트 필요 => 로그인 유져는 BP2Net.Instance.FriendList()를 한번 해줘서 이미 가지고 있고, 게스트는 Presentlist()하지 않고 있어서 추가해줌.
		if (p != null)
		{
			p.OnHide -= OnHideSocialPopup;
			// 없는 경우만 정보가 있으므로 게스트인 경우만 갱신해줌.
			if (HSPCore.GetInstance().GetLoginType() != HSPCore.HSPLoginType.GUEST)
			{
				BP2Net.Instance.PresentList (OnPresentList);
				UpdateMainMenuUI();
			}
		}
		ShowOverlayHelp();
	}
	private void ShowOverlayHelp()
	{
		// The overlay help shows until the user dismisses it once. After that, this step ends the
		// chain directly with UpdateAchievement and clears m_autoDeny, the same ending
		// OnClick_OverlayHelp performs.
		if (CSaveData.data["MainMenuOverlayHelp"] == null || CSaveData.data["MainMenuOverlayHelp"].AsBool == false)
		{
			m_OverlayHelp = CUniPlug.Instance.assetBundleManager.Load(CUniPlug.Instance.sceneManager.screenPackageName + "MainMenuOverlayHelp");
			m_OverlayHelp.transform.parent = transform;
			m_OverlayHelp.transform.localScale = Vector3.one;
			m_OverlayHelp.transform.localPosition = Vector3.zero;
			m_OverlayHelp.GetComponent<UIButton>().AddOnClickOneshot(OnClick_OverlayHelp);
			m_OverlayHelp.SetActive(true);
		}
		else
		{
			BP2Net.Instance.UpdateAchievement();
			BP2NetClient.Instance.m_autoDeny = false;
		}
	}
	
	public void OnCloseNoticeFull()
	{
		// Restores the menu that OnShowNotice hid and blanks and hides the web view. If the toggle
		// is on, it records the do-not-show choice for this notice's idx, then moves to the next
		// notice.
		gameObject.SetActive(true);
		webViewObject.SetVisibility(false);
		webViewObject.LoadURL("about:blank");
		if (m_DoNotShowToday.value == true)
			BP2NetUser.Instance.hideNotice(noticeArray[currentNotice]["idx"].AsInt);
		m_goNoticeFull.SetActive(false);
		OnHideNotice(null);
	}
	
	public void OnChangeDoNotShowToday()
	{
		// Ticking do-not-show closes the notice at once, without waiting for the close button.
		if (UIToggle.current.value == true)
			OnCloseNoticeFull();
	}
	
	public void OnShowNotice(CPopupManager.CPopupBase p)
	{
		if (p != null)
			p.OnShow -= OnShowNotice;
		// Only the full-screen path hides the menu; on the popup path the menu stays visible
		// behind the popup.
		if (p == null)
			gameObject.SetActive(false);
		CUniPlug.DebugLog (BP2Net.Instance.getNoticeUrl (noticeArray[currentNotice]["content_url"]));
		webViewObject.LoadURL(BP2Net.Instance.getNoticeUrl (noticeArray[currentNotice]["content_url"]));
		webViewObject.SetVisibility(true);
		// The popup uses a fixed web view rectangle. The full-screen view uses margins scaled from
		// a 1280-pixel-high layout, so on a 1920-high screen the top margin is 150 and the bottom
		// 180.
		if (p != null)
			webViewObject.SetSize(570, 380, 360, 630);
		else
			webViewObject.SetMargins(0, (int)(100 * ((float)Screen.height / 1280f)), 0, (int)(120 * ((float)Screen.height / 1280f)));
			
		// Injected on page load. window.Unity.call passes a message out by briefly adding an
		// iframe whose src starts with unity:, and the second script sends 'clicked' on any click.
		// The Init callback only logs such messages.
		webViewObject.EvaluateJS(
		"window.addEventListener('load', function() {" +
		"	window.Unity = {" +
		"		call:function(msg) {" +
		"			var iframe = document.createElement('IFRAME');" +
		"			iframe.setAttribute('src', 'unity:' + msg);" +
		"			document.documentElement.appendChild(iframe);" +
		"			iframe.parentNode.removeChild(iframe);" +
		"			iframe = null;" +
		"		}" +
		"	}}, false);");
		webViewObject.EvaluateJS(
		"window.addEventListener('load', function() {" +
		"	window.addEventListener('click', function() {" +
		"		Unity.call('clicked');" +
		"	}, false);" +
		"}, false);");
	}

	public void OnPresentList(JSONArray list)
	{
		// Stores the reply as presentList and passes the remaining entry count to SetPresentCount;
		// a null or empty list counts as 0.
		if (presentList != null)
			presentList = null;
		
		presentList = list;
		
		int count = 0;
		
		if (list != null && list.Count > 0)
		{
			for (int i = list.Count; i >= 0; --i)
			{
				if (list[i]["retCode"].AsInt != 1)
					list.Remove(list[i]);
			}
			count = list.Count;
		}
		else
		{
			
		}
		
		SetPresentCount(count);
	}

	public void OpenGiftBoxAfterOnPresentList(JSONArray list)
	{
		// This is the reply to OnClick_Gift, so it hides the indicator shown there. It counts
		// entries the same way as OnPresentList, then opens the gift box with the list.
		CConnectingIndicator.Instance.Hide();
		
		if (presentList != null)
			presentList = null;
		
		presentList = list;
		
		int count = 0;
		
		if (list != null && list.Count > 0)
		{
			for (int i = list.Count; i >= 0; --i)
			{
				if (list[i]["retCode"].AsInt != 1)
					list.Remove(list[i]);
			}		
			count = list.Count;
		}
		
		SetPresentCount(count);
		
		CGiftCase popup = new CGiftCase(presentList);
		popup.OnHide += OnHideGiftCase;
		popup.Show();
	}
	
	public void SetPresentCount(int count)
	{
		// Any count above 0 shows the badge with that number; 0 or less hides it and resets the
		// label to 0.
		if (count > 0)
		{
			m_goGiftCountBG.SetActive(true);
			m_lblGiftCount.text = count.ToString();
		}
		else
		{
			m_goGiftCountBG.SetActive(false);
			m_lblGiftCount.text = "0";
		}
	}
	
	public override void OnHide(CBaseScreen nextscreen)
	{
		base.OnHide(nextscreen);
		CUniPlug.DebugLog(nextscreen.name);
		
		// The next screen is chosen by its name prefix. For Management the tab comes from
		// nextScreen; MAINMENU and TUTORIAL open no tab.
		if (nextscreen.name.StartsWith ("Friend"))
		{
			((CFriend)nextscreen).Show ();
		}
		else if (nextscreen.name.StartsWith ("Management"))
		{
			switch (nextScreen)
			{
			case SCREEN.MANAGEMENT_CHARACTER:
				((CManagement)nextscreen).Show (CManagement.TAB.CHARACTER);
				break;
			case SCREEN.MANAGEMENT_PET:
				((CManagement)nextscreen).Show (CManagement.TAB.PET);
				break;
			case SCREEN.MANAGEMENT_MPET:
				((CManagement)nextscreen).Show (CManagement.TAB.MPET);
				break;
			}
		}
		// The challenge button's blink, turned on in OnClickBtnChallengeMode, is switched off and
		// rewound whatever screen comes next.
		m_btnChallengeBackgroundBlink.SetActive(false);
		m_btnChallengeBackgroundBlink.GetComponent<UITweener>().ResetToBeginning();
	}

	public void OnClick_GameSetting()
	{
		if (m_bInitializeUI == false)
			return;
		
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("GameSetting");
	}

	public void OnClick_MyInfo()
	{
		if (m_bInitializeUI == false)
			return;
		
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("MyInfo");
	}
	
	public void OnClickFriend()
	{
		if (m_bInitializeUI == false)
			return;
		
		HSPCore.HSPLoginType type = HSPCore.GetInstance().GetLoginType();
		// Guests get the friend social intro popup instead of the Friend screen.
		if (type == HSPCore.HSPLoginType.GUEST)
		{
			CSocial social = new CSocial(CSocial.TYPE.INTRO_FRIEND);
			social.Show();
		}
		else
		{
			((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("Friend");
		}
	}
	
	public void OnClickBtnChallengeMode()
	{
		if (m_bInitializeUI == false)
			return;
		
		m_btnChallengeBackgroundBlink.SetActive(true);
		
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("GameMode");
	}
	
	public void OnClick_OverlayHelp()
	{
		if (m_bInitializeUI == false)
			return;

		Destroy(m_OverlayHelp);
		m_OverlayHelp = null;
		// The saved flag makes ShowOverlayHelp skip the overlay on later shows; the next two calls
		// are the same chain ending used there.
		CSaveData.data["MainMenuOverlayHelp"].AsBool = true;
		CSaveData.save();
		BP2Net.Instance.UpdateAchievement();
		BP2NetClient.Instance.m_autoDeny = false;
	}

	public void OnClick_Handle_Char()
	{
		if (m_bInitializeUI == false)
			return;
		
		// OnHide reads nextScreen to pick the Management tab, so it must be set before
		// DoNextScreen.
		nextScreen = SCREEN.MANAGEMENT_CHARACTER;
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("Management");
	}
	
	public void OnClick_Handle_Pet()
	{
		if (m_bInitializeUI == false)
			return;
		
		nextScreen = SCREEN.MANAGEMENT_PET;
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("Management");
	}
	
	public void OnClick_Handle_mPet()
	{
		if (m_bInitializeUI == false)
			return;
		
		nextScreen = SCREEN.MANAGEMENT_MPET;
		((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen("Management");
	}
	
	public void OnClick_Event()
	{
		if (m_bInitializeUI == false)
			return;

		BP2Net.Instance.ShowEvent();
	}

	public void OnClick_Gift()
	{
		if (m_bInitializeUI == false)
			return;
		
		// The indicator shown here is hidden in OpenGiftBoxAfterOnPresentList when the present
		// list arrives.
		CConnectingIndicator.Instance.Show(0.5f);
		BP2Net.Instance.PresentList(OpenGiftBoxAfterOnPresentList);
	} 
	
	private IEnumerator stopIndicator ()
	{
		yield return new WaitForSeconds(5f);
		CConnectingIndicator.Instance.Hide();
	}

	public void OnClick_Shop()
	{
		CShop popup = new CShop(null);
		popup.OnHide += onHideShop;
		popup.Show();
	}
	
	private void onHideShop(CPopupManager.CPopupBase a)
	{
		a.OnHide -= onHideShop;
		// After the shop closes, the whole main view is redrawn and the present list is fetched
		// again.
		UpdateMainImage();
	}
	
	public void OnHideGiftCase(CPopupManager.CPopupBase p)
	{
		BP2Net.Instance.PresentList(OnPresentList);
		UpdateMainMenuUI(); //캐릭터/펫 레벨 업데이트 해주기
	}
	public override void OnBackKeyReleased()
	{
		//이벤트 팝업일경우 최우선 로테이션
		if (m_goNoticeFull != null && m_goNoticeFull.activeSelf == true)
		{
			OnCloseNoticeFull();
		}
		else if (CPopupManager.Instance.popupCount() == 0)
		{
			if (m_OverlayHelp != null && m_OverlayHelp.activeSelf == true)
			{
				OnClick_OverlayHelp();
			}
			else
			{
				CAlert popup = new CAlert();
				popup.OnHide += GameOut;
				popup.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_CANCEL_CLOSE);
				popup.Show(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("CM_STR_QUIT_CONFIRM"));
			}
		}
		else if (CPopupManager.Instance.HideTop() == false)
		{
		}
	}
	
	private void GameOut(CPopupManager.CPopupBase a) 
	{	//종료
		// Quits only when the alert closed with OK; on cancel the handler stays attached to that
		// popup.
		if (CAlert.current != null && CAlert.current.closeReason == CAlert.CLOSE_REASON.CLOSE_REASON_OK)
		{
			a.OnHide -= GameOut;
			BP2Net.Instance.ApplicationQuit();
		}
	}

	public void OnClickGooglePlay()
	{
		if (m_bInitializeUI == false)
			return;
		
		// A successful manual sign-in saves the auto-login flag that Init reads, then toggles the
		// Google Play slide. When already signed in, the slide just toggles.
		if (Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate((bool success) => {
				CUniPlug.DebugLog ("Social.localUser.Authenticate result is " + success);
				if (success == true)
				{
					CSaveData.data["Auto Login for Google Play"].AsBool = true;
					CSaveData.save();
					BP2Net.Instance.UpdateAchievement();
					Slide.SetActive(!Slide.activeSelf);
				}
			});
		}
		else
			Slide.SetActive (!Slide.activeSelf);
	}
	
	public void OnClickGoogleLeaderBoard()
	{
		CUniPlug.DebugLog ("--------- OnClickGoogleLeaderBoard -------");
		// Does nothing unless the user is signed in; the slide closes after the Google leaderboard
		// UI opens.
		if (Social.localUser.authenticated == true)
		{
			Social.ShowLeaderboardUI ();
			Slide.SetActive (false);
		}
	}
	
	public void OnClickGoogleAchievements()
	{
		CUniPlug.DebugLog ("!!!!!! OnClickGoogleAchievements !!!!!!!");
		// Same guard as the leaderboard button; the slide closes after the achievements UI opens.
		if (Social.localUser.authenticated == true)
		{
			Social.ShowAchievementsUI();
			Slide.SetActive (false);
		}
	}

	private void OnDestroy ()
	{
		// Clears the static reference so it does not point at a destroyed menu.
		instance = null;
		minipetSlots.Clear();
		minipetSlots = null;
	}
	
	public void UpdateMainMenuUI()
	{
		CUniPlug.DebugLog ("==== 선물 받았을때 캐릭터/펫 레벨 업데이트 해주기");
		// A lighter refresh than UpdateMainImage: only the character and pet level labels change,
		// and a missing character or pet is skipped silently instead of restarting the app.
		BP2NetUser.Character character = BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter);
		if (character != null)
		{
			CUniPlug.DebugLog ("char level : " + character.level);
			CharLevel.GetComponent<UILabel>().text = character.level.ToString();
		}
		
		BP2NetUser.Pet pet = BP2NetUser.Instance.currentPetInfo();
		if (pet != null)
		{
			CUniPlug.DebugLog ("pet level : " + pet.level);
			PetLevel.GetComponent<UILabel>().text = pet.level.ToString();
		}


	}

	public void HSPLoadRanking(HSPRanking ranking){
		// Asks for the player's all-time score in friend scope; the result arrives in
		// onLoadHSPRankingComplete.
		ranking.QueryScoresByScope(
			HSPRanking.HSPRankingScope.FRIEND,
			HSPRanking.HSPRankingPeriod.ALLTIME,
			1,
			1,
			new onLoadHSPRankingComplete()
			);
	}
}
