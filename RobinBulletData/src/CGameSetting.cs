/*
 * Runs a settings screen. Each time it is shown, it finds its UI children under the center anchor
 * and fills the toggles, flag, account label and social buttons from the user singleton. Toggle
 * and popup handlers write changes back to that singleton, then save them locally or send
 * notification options to the server. Account linking starts in requestMappingSNS and passes the
 * HSPCore result through the nested onRemappingAndMemberNo callback and the SNSMappingResult
 * coroutine. That leads to a success alert, a failure alert, or an account-choice popup that
 * either logs out and restarts or remaps with overwrite. Init must set the static Instance before
 * any callback fires.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using UniPlug;

/// <summary>
/// Init runs once to set Instance and cache the BGM source; OnShow rebuilds every UI field
/// reference through initialize each time the screen appears.
/// </summary>
public class CGameSetting : CBaseScreen {
	
    public GameObject	memberNum;								// 회원 번호
	
    private GameObject 	m_chkBoxBGM;							// BGM 체크 박스
    private GameObject 	m_chkBoxEGM;							// EGM 체크 박스
    private GameObject 	m_chkBoxVib;							// Vib 체크 박스
	
    private GameObject	m_chkBoxInviteNoti;						// 초대 요청 알림
    private GameObject	m_chkBoxLarvaNoti;						// 유충 전달 알림
    private GameObject	m_chkBoxEtcNoti;						// 기타 알림

    private GameObject	m_btnLayout;							// 버튼 레이아웃 설정

	
    private GameObject	m_listLanguage;							// 언어 설정 리스트
    private GameObject	m_spriteFlag;							// 국기
	
    private GameObject	m_lblAccount;							// 계정

    private GameObject	m_btnGoogle;							// 구글 연동 버튼
    private GameObject	m_btnGameCenter;						// 게임센터 연동 버튼
    private GameObject	m_btnFacebook;							// 페이스북 연동 버튼
    private GameObject	m_tweenLayer;							// 연동 보상 툴팁
	
    public	bool		m_bOverWrite;							// Overwrite 변수
    /// <summary>
    /// Set by requestMappingSNS: false when a guest starts a plain mapping, true when the user is
    /// already logged in through an SNS or an overwrite is requested.
    /// </summary>
    public	bool		m_bAccountState;						// Account Setting Popup state 변수.
	
    /// <summary>
    /// Cached by setSocialButtonState on show, on language change and on mapping success;
    /// requestMappingSNS reads it to choose the guest or SNS path, and ShowAlert reads it to name
    /// the current provider.
    /// </summary>
    private HSPCore.HSPLoginType m_hspLoginType;
    /// <summary>
    /// Set by the Google or Facebook click before requestMappingSNS, then reused by
    /// OnSuccessOtherSNS, the overwrite remaps, the account popup and the logout callback, so it
    /// must stay unchanged through one linking flow.
    /// </summary>
    public	HSPCore.HSPMappingType m_requestMapType;
    /// <summary>
    /// -1 means no pending login type; the logout callback fills it from m_requestMapType, saves
    /// it, and resets it to -1.
    /// </summary>
    public	int			   m_requestLoginType;                  // 요청 로그인 타입
	
    /// <summary>
    /// Set in OnGetOtherUserData when auto login has not finished, so that OnHSPLoginComplete later
    /// runs the overwrite remap; requestMappingSNS clears it at its start.
    /// </summary>
    public bool		isReMapRequest;
	
    public void		onClickMessageBlockState() { }
	
	/// <summary>
	/// The HSPCore callback classes below are separate objects, so they reach this screen and start
	/// its coroutines through this field.
	/// </summary>
	public	static	CGameSetting Instance;							// Instance object
	
	/// <summary>
	/// Holds the account index chosen for removal; SNSMappingResult drops that user only after a
	/// successful remap, and clears the field at its end for every result code.
	/// </summary>
	private	string			m_strDropUserIndex;						// dropUserIndex를 담을 저장소

	#region Override functions
    public override void Init(bool hasBackKey) {
        base.Init(hasBackKey);
        CUniPlug.DebugLog(string.Format("CIntroScreen:Init({0})", hasBackKey));

        // Must be set before any HSPCore mapping or logout callback runs, since those callbacks
        // dereference Instance.
        Instance = this;

        // Looked up only once and kept across shows; OnChangeChkBoxEGM writes to this source.
        if (BGM == null)
        {
            BGM = GameObject.Find("BGM").gameObject.GetComponent<AudioSource>();
        }
    }
	private AudioSource	BGM;
    public override void OnBackKeyReleased() {
        // With no popup open, back returns to the previous screen (saving BGM first); otherwise it
        // closes only the top popup and logs when HideTop reports failure. The base handler runs
        // in both cases.
        if (CPopupManager.Instance.popupCount() == 0) {
            OnClickBackToMain();
        }
        else if (!CPopupManager.Instance.HideTop()) {
            CUniPlug.DebugLog("====팝업창 지우기 실패");
        }
        base.OnBackKeyReleased();
    }
	#endregion
	
	/// <summary>
	/// Called from OnShow on every show. The FindObject paths must match the screen's hierarchy,
	/// and each later handler uses the fields assigned here.
	/// </summary>
	private	void	initialize() {
		m_bAccountState = false;
		m_requestLoginType = -1;

		GameObject anchorCenter = CUniPlug.FindObject("Anchor_Center", this.gameObject);

		//체크 박스 초기화
		//설정박스 Find
		GameObject BoxSetting			= CUniPlug.FindObject("01_Box_Setting", anchorCenter);							// 기본 설정
		m_chkBoxBGM						= CUniPlug.FindObject("01_ChkBGM", BoxSetting);									// BGM
		m_chkBoxEGM						= CUniPlug.FindObject("02_ChkEGM", BoxSetting);									// EGM
		m_chkBoxVib						= CUniPlug.FindObject("03_ChkVib", BoxSetting);									// Vib

		m_chkBoxInviteNoti				= CUniPlug.FindObject("04_ChkInvite", BoxSetting);								// 초대 요청 알림 받기
		m_chkBoxLarvaNoti				= CUniPlug.FindObject("05_ChkLarva", BoxSetting);								// 유충 전달 알림 받기
		m_chkBoxEtcNoti					= CUniPlug.FindObject("06_ChkEtc", BoxSetting);									// 기타 알림 받기
		
		//버튼 레이아웃
		GameObject BoxLayoutTypes		= CUniPlug.FindObject("02_Box_Layout", anchorCenter);							// 버튼 레이아웃 설정
		m_btnLayout						= CUniPlug.FindObject("BtnLayout", BoxLayoutTypes);								// Button Layout Setting
		
		//언어 설정 리스트
		GameObject BoxLanguage			= CUniPlug.FindObject("03_Box_Language", anchorCenter);							// 언어 설정
		m_listLanguage					= CUniPlug.FindObject("LanguageBox:Language", BoxLanguage);						// 언어 설정 리스트
		m_spriteFlag					= CUniPlug.FindObject("BtnFlagBox:Flag", BoxLanguage);							// 국기
		// OnChangeLanguage runs whenever the language popup list changes its selection.
		EventDelegate.Add(m_listLanguage.GetComponent<UIPopupList>().onChange, OnChangeLanguage);
		
		//계정
		GameObject BoxAccount			= CUniPlug.FindObject("05_Box_Account", anchorCenter);							// 계정
		m_lblAccount					= CUniPlug.FindObject("Lbl_Account", BoxAccount);
		
		// The GameCenter button is hidden here, and the Google and Facebook buttons are shown on
		// every call.
		CUniPlug.FindObject("03_Btn_GameCenter", BoxAccount).SetActive(false);

		m_btnGoogle = CUniPlug.FindObject("01_Btn_Google", BoxAccount);
		m_btnGoogle.SetActive(true);

		m_btnFacebook = CUniPlug.FindObject("02_Btn_FaceBook", BoxAccount);
		m_btnFacebook.SetActive(true);

		m_tweenLayer = CUniPlug.FindObject("04_TweenLayer", BoxAccount);
        // Formats the localized tooltip with the reward count from the first static_social_login
        // row; changeLanguage rebuilds this text after a language switch.
        m_tweenLayer.transform.Find("LblDescript").GetComponent<UILabel>().text = string.Format(Localization.Get("GS_LBL_TOOLTIP"), BP2Net.Instance.baseData["static_social_login"][0]["rewardSocialLogin"].AsInt);

        m_chkBoxInviteNoti.GetComponent<UIToggle>().value = BP2NetUser.Instance.isMultiPlayInvite;
		m_chkBoxLarvaNoti.GetComponent<UIToggle>().value = BP2NetUser.Instance.isSendLarva;
		m_chkBoxEtcNoti.GetComponent<UIToggle>().value = BP2NetUser.Instance.isOtherPushMessage;
		// Stored volumes are floats and any nonzero value counts as on, e.g. an effect volume of
		// 0.3 checks the EGM box.
		m_chkBoxBGM.GetComponent<UIToggle>().value = (BP2NetUser.Instance.volumeBgm == 0.0f) ? false : true;
		m_chkBoxEGM.GetComponent<UIToggle>().value = (BP2NetUser.Instance.volumeEffect == 0.0f) ? false : true;
		m_chkBoxVib.GetComponent<UIToggle>().value = BP2NetUser.Instance.isVibrate;
		// The flag sprite is named by the country code itself.
		m_spriteFlag.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;

		CUniPlug.DebugLog("초기 설정 값 1 : " + BP2NetUser.Instance.isMultiPlayInvite);
		CUniPlug.DebugLog("초기 설정 값 2 : " + BP2NetUser.Instance.isSendLarva);
		CUniPlug.DebugLog("초기 설정 값 3 : " + BP2NetUser.Instance.isOtherPushMessage);
		CUniPlug.DebugLog("초기 설정 값 3 : " + BP2NetUser.Instance.volumeBgm);
		CUniPlug.DebugLog("초기 설정 값 4 : " + BP2NetUser.Instance.volumeEffect);
		CUniPlug.DebugLog("BP2NetUser.Instance.isVibrate : " + BP2NetUser.Instance.isVibrate);

		m_lblAccount.GetComponent<UILabel>().text = BP2NetUser.Instance.userId;
		CUniPlug.DebugLog("BP2NetUser.Instance.btnLayoutType : " + BP2NetUser.Instance.btnLayoutType);
		changeButtonLayout(BP2NetUser.Instance.btnLayoutType);
		
		// Must run after m_btnGoogle, m_btnFacebook and m_tweenLayer are assigned above, because
		// it writes to all three.
		setSocialButtonState();
	}
	
	#region OpenSourceLicense
	/// <summary>
	/// Builds a fixed license text and shows it in an alert created through the popup manager.
	/// </summary>
	public	void	OnClick_License() {
		string strLicense	= null;
		
		strLicense = "Copyright 2014 [NHN ENTERTAINMENT]\nLicensed under the Apache License,\nVersion 2.0 (the \"License\").\n" +
					"you may not use this file except in compliance with the License.\n" + 
					"You may obtain a copy of the License at\n\n" +
					"http://www.apache.org/licenses\n" +
					"/LICENSE-2.0\n\n" + 
					"Unless required by applicable law or agreed to in writing, software distributed under the License is distributed on an\n" +
					"\"AS IS\" BASIS, WITHOUT WARRANTIES OR CONDITIONS OF ANY KIND,\n" +
					"either express or implied. See the License for the specific language governing permissions and limitations under the License.";
		
		CAlert alert = CPopupManager.Instance.CreateAlert();
		alert.Show("Open Source License", strLicense, 23);
	}
	#endregion

	#region CHECKBOX Click
	
	//BGM 체크 박스 클릭
	public	void	OnChangeChkBoxBGM() {
		CUniPlug.DebugLog("BGM 값 변경시 호출" + m_chkBoxBGM.GetComponent<UIToggle>().value);
		
		// The toggle maps to 0 or 1. The guard skips all work when this already equals the stored
		// volume, e.g. right after initialize copies the stored value into the toggle.
		float nVolume = (m_chkBoxBGM.GetComponent<UIToggle>().value == false) ? 0.0f : 1.0f; 
		if (nVolume != BP2NetUser.Instance.volumeBgm ) 
		{
			Camera[] cams = Camera.allCameras;
			foreach(Camera cam in cams)
			{
				// Only cameras named exactly "Camera" are touched: paused, set to the stored
				// volume times 0.3, and replayed. On gives 1.0 × 0.3 = 0.3 and off gives 0. If no
				// such camera exists, the stored volume is left unchanged but saveVolume still
				// runs.
				if(string.Compare(cam.name,"Camera")==0)
				{  
					cam.GetComponent<AudioSource>().Pause();
					BP2NetUser.Instance.volumeBgm = nVolume; 
					cam.GetComponent<AudioSource>().volume = BP2NetUser.Instance.volumeBgm * 0.3f;
					cam.GetComponent<AudioSource>().Play();
					
					CUniPlug.DebugLog("camera : " + BP2NetUser.Instance.volumeBgm + ", " + cam.name);
				}
			}
			
			BP2NetUser.Instance.saveVolume();
		}	
	}

	//EGM 체크 박스 클릭
	public	void	OnChangeChkBoxEGM() {
		CUniPlug.DebugLog("EGM 값 변경시 호출!!" + m_chkBoxEGM.GetComponent<UIToggle>().value);
		
		// The effect toggle maps to 0 or 0.3, so the guard below compares against those two
		// values.
		float nVolume = (m_chkBoxEGM.GetComponent<UIToggle>().value == false) ? 0.0f : 0.3f; 
		if (nVolume != BP2NetUser.Instance.volumeEffect ) 
		{
			// One assignment sets both the stored effect volume and the cached BGM source volume
			// to the same value.
			BGM.volume = BP2NetUser.Instance.volumeEffect = nVolume; 
			BP2NetUser.Instance.saveVolume();
		}		
	}
	
	//Vib 체크 박스 클릭
	public	void	OnChangeChkBoxVib() {
		// Saves only on a real change, so a toggle that already matches isVibrate does nothing.
		if (m_chkBoxVib.GetComponent<UIToggle>().value != BP2NetUser.Instance.isVibrate) 
		{
			CUniPlug.DebugLog("Vib 값 변경시 호출!! == value 다름 + " + m_chkBoxVib.GetComponent<UIToggle>().value + " " + BP2NetUser.Instance.isVibrate);
			BP2NetUser.Instance.isVibrate = m_chkBoxVib.GetComponent<UIToggle>().value;
			BP2NetUser.Instance.saveVibrate();
		}		
	}
	
	
	//For Sub Parent CheckBox
	//Invite CHeckBox
	public	void	OnChangeChkBoxInviteNoti() {
		CUniPlug.DebugLog("OnChangeChkBoxInviteNoti : " + m_chkBoxInviteNoti.GetComponent<UIToggle>().value);
		// Each notification handler returns early when the flag already matches. Otherwise it
		// stores the flag locally and then sends all three flags in the order larva, invite,
		// other. OnChangeComplete only logs, so the local value stays as set.
		if (BP2NetUser.Instance.isMultiPlayInvite == m_chkBoxInviteNoti.GetComponent<UIToggle>().value) { return; }

		BP2NetUser.Instance.isMultiPlayInvite = m_chkBoxInviteNoti.GetComponent<UIToggle>().value;
		BP2Net.Instance.ChangeOption(BP2NetUser.Instance.isSendLarva, BP2NetUser.Instance.isMultiPlayInvite, BP2NetUser.Instance.isOtherPushMessage, OnChangeComplete);
	}
	
	//Larva CheckBox
	public	void	OnChangeChkBoxLarvaNoti() {
		CUniPlug.DebugLog("OnChangeChkBoxLarvaNoti : " + m_chkBoxLarvaNoti.GetComponent<UIToggle>().value);
		if (BP2NetUser.Instance.isSendLarva== m_chkBoxLarvaNoti.GetComponent<UIToggle>().value) { return; }

		BP2NetUser.Instance.isSendLarva = m_chkBoxLarvaNoti.GetComponent<UIToggle>().value;
		BP2Net.Instance.ChangeOption(BP2NetUser.Instance.isSendLarva, BP2NetUser.Instance.isMultiPlayInvite, BP2NetUser.Instance.isOtherPushMessage, OnChangeComplete);
	}
	
	//ETc CheckBox
	public	void	OnChangeChkBoxEtcNoti() {
		CUniPlug.DebugLog("ETC Notification 값 변경시 호출!!");
		CUniPlug.DebugLog("OnChangeChkBoxLarvaNoti : " + m_chkBoxEtcNoti.GetComponent<UIToggle>().value);
		if (BP2NetUser.Instance.isOtherPushMessage == m_chkBoxEtcNoti.GetComponent<UIToggle>().value) { return; }

		BP2NetUser.Instance.isOtherPushMessage = m_chkBoxEtcNoti.GetComponent<UIToggle>().value;
		BP2Net.Instance.ChangeOption(BP2NetUser.Instance.isSendLarva, BP2NetUser.Instance.isMultiPlayInvite, BP2NetUser.Instance.isOtherPushMessage, OnChangeComplete);
	}
	#endregion
	
	#region Language change
	/// <summary>
	/// The layout popup reports its choice through OnButtonLayoutCB.
	/// </summary>
	public void OnClickBtnLayout()
	{
		CUniPlug.DebugLog("==== Button Layout Click m_btnLayout 타이틀 변경");
		CPopBtnLayout popLayout = new CPopBtnLayout();
		popLayout.cb = OnButtonLayoutCB;
		popLayout.Show();
	}
	
	public void OnButtonLayoutCB(int nSelValue)
	{
		CUniPlug.DebugLog("==== Sel Value : " + nSelValue);
		
		// -1 means nothing was chosen; any other value is stored on the user singleton and under
		// btnLayoutType in CSaveData, then shown in the title.
		if(-1!=nSelValue) 
		{
			BP2NetUser.Instance.btnLayoutType = nSelValue;
			CSaveData.data["btnLayoutType"].AsInt = nSelValue;
			CSaveData.save();
			changeButtonLayout(nSelValue);
		}
		
	}
	
	private	void	changeButtonLayout(int nSelValue)
	{
		string szTypeAlphabet = string.Empty;
		// Maps 0–3 to A–D, e.g. 2 gives "TYPE C". Any other value leaves the letter empty, so the
		// title reads "TYPE ".
		switch(nSelValue) 
		{ 
		case 0: szTypeAlphabet = "A";
			break;
		case 1: szTypeAlphabet = "B";
			break;
		case 2: szTypeAlphabet = "C";
			break;
		case 3: szTypeAlphabet = "D";
			break;
		}
		CUniPlug.FindObject("Title", m_btnLayout.gameObject).GetComponent<UILabel>().text = "TYPE " + szTypeAlphabet;
	}
	
	//언어 설정
	public void OnChangeLanguage() 
	{
		// "Language" is the list's header entry, not a choice. Any label not matched below becomes
		// "en", e.g. 日本語 gives "ja".
		if (m_listLanguage.GetComponent<UIPopupList>().value == "Language") {
			return;
		}
		
		string selectedCode = null;
		if (m_listLanguage.GetComponent<UIPopupList>().value == "한국어") {
			selectedCode = "ko";
		}
		else if (m_listLanguage.GetComponent<UIPopupList>().value == "日本語") {
			selectedCode = "ja";
		}
		else if (m_listLanguage.GetComponent<UIPopupList>().value == "简体中文") {
			selectedCode = "zhgan";
		}
		else if (m_listLanguage.GetComponent<UIPopupList>().value == "繁体中文") {
			selectedCode = "zhbun";
		}
		else {
			selectedCode = "en";				
		}

		// Reselecting the current language does nothing, so nothing is saved and no refresh runs.
		if (BP2NetUser.Instance.Language.CompareTo(selectedCode) == 0) {
			return;
		}
		
		BP2NetUser.Instance.Language = selectedCode;
		BP2NetUser.Instance.saveLanguage();
		
		// The refresh runs 0.1 s later, in changeLanguage.
		StartCoroutine(changeLanguage());
	}
	
	private	IEnumerator changeLanguage() 
	{
		// After the wait, the social button titles and the tooltip are rebuilt with
		// Localization.Get, so they show the newly saved language.
		yield return new WaitForSeconds(0.1f);
		
		setSocialButtonState();
		
		m_tweenLayer.transform.Find("LblDescript").GetComponent<UILabel>().text = string.Format(Localization.Get("GS_LBL_TOOLTIP"), BP2Net.Instance.baseData["static_social_login"][0]["rewardSocialLogin"].AsInt);
	}

	public void OnClickSelectNation()
	{
		CUniPlug.DebugLog("==== 국가 설정");

		// The popup receives this screen's GameObject and the freshly reloaded country code as its
		// starting selection.
		CPopNationSelect popupNationSelect = new CPopNationSelect();
		popupNationSelect.m_goGameSetting = this.gameObject;
		
		BP2NetUser.Instance.loadCountry();
		popupNationSelect.m_strCode = BP2NetUser.Instance.Country;
		popupNationSelect.Show();
		popupNationSelect = null;
	}
	
	/// <summary>
	/// Stores the new country code and saves the rank factor under Country_Code_Num before
	/// saveCountry, then updates the flag sprite.
	/// </summary>
	public void OnChangedNation(string codeNation, int nRankFactor)
	{
		BP2NetUser.Instance.Country = codeNation;
		
		CSaveData.data["Country_Code_Num"].AsInt = nRankFactor;
		BP2NetUser.Instance.saveCountry();
		m_spriteFlag.GetComponent<UISprite>().spriteName = codeNation;
	}
	
	//고객센터
	public void OnClickBtnCustomCenter() 
	{
		HSPUiUri cscenterUiUri = HSPUiFactory.GetUiUri("supports.cscenter");
		HSPUiLauncher.GetInstance().Launch(cscenterUiUri);
	}

	//공식 카페
	public void OnClickBtnCafe() 
	{
		// The base-data key is "publicCafe" plus the language postfix, so each language reads its
		// own link column.
		BP2Net.Instance.ShowHSPWebView(BP2Net.Instance.baseData["static_PublicCafe"][0]["publicCafe" + BP2NetUser.Instance.LanguagePostfix]);
	}

	//Tutorial Book
	public	void	OnClickBtnTutorial()
	{	
		BP2Net.Instance.ShowTutorialBook();
	}

	/// <summary>
	/// Unsubscribes itself, so each subscription fires at most once.
	/// </summary>
	public	void	OnSuccessCallBack(CAlert popup) {
		popup.OnSuccess -= OnSuccessCallBack;
		CUniPlug.DebugLog("성공 콜백");
	}


	public	void	OnClickBtnMovie() {
		// Plays intro.mp4 full screen; any input cancels it.
		Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
	}
	
	
	public void OnClickBtnChangeNickName()
	{
		CPopNickChange nickChange = new CPopNickChange();
		nickChange.Show();
	}

	
	public	void	OnClickBtnCoupon() {
		CPopCoupon popup = new CPopCoupon();
		popup.Show();
	}
	#endregion

	#region SNS_MAPPING_SETTING
	
	//For Google, FB Button Click
	public	void	OnClickBtnGoogleLogin() {
		// Both SNS buttons set the target mapping type first, because requestMappingSNS and every
		// later step read m_requestMapType.
		m_requestMapType = HSPCore.HSPMappingType.MAPPING_GOOGLE;
		requestMappingSNS(false);
	}

	public	void	OnClickBtnGameCenterLogin() {
	}

	public	void	OnClickBtnFacebookLogin() {
		m_requestMapType = HSPCore.HSPMappingType.MAPPING_FB;
		requestMappingSNS(false);
	}
	#endregion
	#region Screen Mover
	/// <summary>
	/// Recomputes the BGM volume from the toggle, with no change check and no pause, applies it to
	/// each camera named "Camera", saves, and only then leaves the screen.
	/// </summary>
	public	void	OnClickBackToMain() {
		Camera[] cams = Camera.allCameras;
		foreach(Camera cam in cams)
		{
			if(string.Compare(cam.name,"Camera")==0)
			{  
				BP2NetUser.Instance.volumeBgm = ( this.m_chkBoxBGM.GetComponent<UIToggle>().value == false ) ? 0.0f : 1.0f; 
				cam.GetComponent<AudioSource>().volume = BP2NetUser.Instance.volumeBgm * 0.3f;
				cam.GetComponent<AudioSource>().Play();
				CUniPlug.DebugLog("camera : " + BP2NetUser.Instance.volumeBgm + ", " + cam.name);
			}
		}
		
		BP2NetUser.Instance.saveVolume();
		
		((CSceneManager)CUniPlug.Instance.sceneManager).DoPrevScreen();		
	}
	#endregion
	
	#region SNS_Connect_API_Functions
	/// <summary>
	/// Three paths. A guest without overwrite maps directly. An SNS-logged user without overwrite
	/// first gets a yes/no alert, and Yes leads to OnSuccessOtherSNS, which makes the same plain
	/// request. Overwrite maps with the overwrite flag set. Every request reports to
	/// onRemappingAndMemberNo.
	/// </summary>
	public	void	requestMappingSNS(bool overwrite) {
		isReMapRequest = false;
		
		if (overwrite == false) {
			CUniPlug.DebugLog("=====requestMappingSNS : 1");
			//normal request
			if (m_hspLoginType == HSPCore.HSPLoginType.Guest) {
				CUniPlug.DebugLog("=====requestMappingSNS : 1-1");
				//게스트
				m_bAccountState = false; 
				HSPCore.GetInstance().RequestMappingToAccount(m_requestMapType, false, new onRemappingAndMemberNo());
				CUniPlug.DebugLog("=====requestMappingSNS : 1-2");
			}
			else {
				CUniPlug.DebugLog("=====requestMappingSNS : 1 - 2");
				//Login with SNS
				m_bAccountState = true;
				ShowAlert(CAlert.SNSType.LOGIN_OTHER_SNS);
			}
		}
		else {
			m_bAccountState = true;
			CUniPlug.DebugLog("=====requestMappingSNS : 2");
			HSPCore.GetInstance().RequestMappingToAccount(m_requestMapType, true, new onRemappingAndMemberNo());			
		}
	}

	/// <summary>
	/// Clears the client's login callback so it fires once, then runs the deferred overwrite remap
	/// only if OnGetOtherUserData asked for it.
	/// </summary>
	public	void	OnHSPLoginComplete() {
		BP2NetClient.Instance.m_loginCB = null;
		
		if (isReMapRequest) {
			CUniPlug.DebugLog("===== OnHSPLoginComplete : 1");
			CUniPlug.DebugLog("=== 로그인 완료 콜백");
			requestMappingSNS(true);
			isReMapRequest = false;
		}
	}
	
	/// <summary>
	/// Expects children named Btn_Title and Icon. It sets the localized title, tints both white
	/// when enabled and gray when disabled, and sets UIButton.isEnabled to match.
	/// </summary>
	private	void	SetButtonLabel(GameObject objButton, string key, bool isEnabled) {
		Transform trans = objButton.transform.Find("Btn_Title");
		
		if (trans != null) {
			CUniPlug.DebugLog("====Button Name : " + key + " " + Localization.Get(key));
			trans.gameObject.GetComponent<UILabel>().text = Localization.Get(key);
		}
		
		if (isEnabled) {
			objButton.transform.Find("Btn_Title").GetComponent<UILabel>().color = Color.white;
			objButton.transform.Find("Icon").GetComponent<UISprite>().color = Color.white;
		}
		else {
			objButton.transform.Find("Btn_Title").GetComponent<UILabel>().color = Color.gray;
			objButton.transform.Find("Icon").GetComponent<UISprite>().color = Color.gray;
		}
		objButton.GetComponent<UIButton>().isEnabled = isEnabled;
	}

	/// <summary>
	/// The reward tooltip shows only for guests. The linked provider's button reads GS_BTN_LOGINED
	/// and is disabled, while the other stays enabled. Login types outside these three cases leave
	/// both buttons as they were.
	/// </summary>
	private	void	setSocialButtonState() {
		// HSPCore에서 현재 로그인 정보를 가지고오고 비교한다.
		m_hspLoginType = HSPCore.GetInstance().GetLoginType();

		if(m_hspLoginType == HSPCore.HSPLoginType.Guest)
		{
			m_tweenLayer.SetActive(true);
		}
		else
		{
			m_tweenLayer.SetActive(false);
		}
		
		switch (m_hspLoginType) {
		case HSPCore.HSPLoginType.Guest :
			//돌아가는 버튼 이미지, 버튼 Text가 변해야함.
			CUniPlug.DebugLog("****Button Changed : 게스트");
			SetButtonLabel(m_btnGoogle, "GS_BTN_GOOGLE", true);
			SetButtonLabel(m_btnFacebook, "GS_BTN_FACEBOOK", true);
			break;
			//Google
		case HSPCore.HSPLoginType.Google :
			CUniPlug.DebugLog("****Button Changed : 구글 연동");
			SetButtonLabel(m_btnGoogle, "GS_BTN_LOGINED", false);
			SetButtonLabel(m_btnFacebook, "GS_BTN_FACEBOOK", true);
			break;
			//FB
		case HSPCore.HSPLoginType.Facebook :
			CUniPlug.DebugLog("****Button Changed : 페북 연동");
			SetButtonLabel(m_btnGoogle, "GS_BTN_GOOGLE", true);
			SetButtonLabel(m_btnFacebook, "GS_BTN_LOGINED", false);
			break;
		} 
	}
	
	/// <summary>
	/// Picks the title and message by alert type. Only LOGIN_OTHER_SNS and LOGOUT_TO_RELOGIN get
	/// yes/no buttons and a handler: confirming the first starts a plain mapping, and hiding the
	/// second restarts the game.
	/// </summary>
	public void ShowAlert(CAlert.SNSType alertType) 
	{
		string title = Localization.Get("TITLE_NOTIFICATION");
		string msg = string.Empty;
		switch (alertType) {
		case CAlert.SNSType.SUCCESS:
			msg = Localization.Get("SC_LBL_SUCCESS_CONNECT");
			break;
		case CAlert.SNSType.FAIL:
			msg = Localization.Get("SC_LBL_FAIL_CONNECT");
			break;
		case CAlert.SNSType.SUCCESS_FIRST:
			title = Localization.Get("SC_LBL_SUCCESS_ACCOUNT");
			msg = string.Format(Localization.Get("SC_LBL_REWARD_JEWEL"), BP2Net.Instance.baseData["static_social_login"].AsArray[0]["rewardSocialLogin"].AsInt);
			break;
		case CAlert.SNSType.LOGOUT_TO_RELOGIN:
			msg = Localization.Get("SC_LBL_RESTART_DATA");
			break;
		case CAlert.SNSType.LOGIN_OTHER_SNS:
			// Source is the current login and destination is the requested mapping, e.g. logged in
			// with Google and requesting Facebook formats SC_LBL_LOGIN_CHANGE with the Google
			// label then the Facebook label.
			string srcSNS = string.Empty;
			string dstSNS = string.Empty;
			
			if (m_hspLoginType == HSPCore.HSPLoginType.Google) {
				srcSNS = Localization.Get("LBL_GOOGLE");
			}
			else if (m_hspLoginType == HSPCore.HSPLoginType.Facebook) {
				srcSNS = Localization.Get("LBL_FACEBOOK");
			}
			
			if (m_requestMapType == HSPCore.HSPMappingType.MAPPING_GOOGLE) {
				dstSNS = Localization.Get("LBL_GOOGLE");
			}
			else if (m_requestMapType == HSPCore.HSPMappingType.MAPPING_FB) {
				dstSNS = Localization.Get("LBL_FACEBOOK");
			}

			CUniPlug.DebugLog("== : " + dstSNS);

			msg = string.Format(Localization.Get("SC_LBL_LOGIN_CHANGE"), srcSNS, dstSNS);
			break;
		}
		
		CAlert alert = new CAlert();
		if (alertType == CAlert.SNSType.LOGIN_OTHER_SNS) {
			alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
			alert.OnSuccess += OnSuccessOtherSNS;                    
		}
		else if (alertType == CAlert.SNSType.LOGOUT_TO_RELOGIN) {
			alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
			alert.OnHide += OnHideLogoutToReLogin;
		}
		alert.Show(title, msg);
		alert = null;
	}
	

	/// <summary>
	/// Saves the new login type locally and refreshes the buttons, then reports the type to the
	/// server after a 0.5 s delay.
	/// </summary>
	public	void	OnMappingSuccess() {
		CSaveData.data["logintype"].AsInt = (int)HSPCore.GetInstance().GetLoginType();
		CSaveData.save();
		
		CUniPlug.DebugLog("===== OnMappingSuccess : 1");
		setSocialButtonState();

		StartCoroutine(changeLoginTypeToServer());
		CUniPlug.DebugLog("===== OnMappingSuccess : 2");
	}
	
	private	IEnumerator changeLoginTypeToServer() {
		yield return new WaitForSeconds(0.5f); 
		
		BP2Net.Instance.ChangeLoginType(HSPCore.GetInstance().GetLoginType(), onChangeLoginType);
	}

	/// <summary>
	/// Only retCode 1 with a reward shows the first-link alert with the reward count; every other
	/// combination shows the plain success alert.
	/// </summary>
	private	void	onChangeLoginType(int retCode, bool isReward) {
		CUniPlug.DebugLog("===== onChangeLoginType : 1");
		if (retCode == 1 && isReward == true) {
			CUniPlug.DebugLog("===== onChangeLoginType : 2");

			ShowAlert(CAlert.SNSType.SUCCESS_FIRST);
			CUniPlug.DebugLog("===== onChangeLoginType : 2-1");
		}
		else {
			CUniPlug.DebugLog("===== onChangeLoginType : 3");
			ShowAlert(CAlert.SNSType.SUCCESS);
			CUniPlug.DebugLog("===== onChangeLoginType : 3-1");
		}
	}
	
	public	void	OnMappingFail() {
		CUniPlug.DebugLog("===== OnMappingFail : 1");
		ShowAlert(CAlert.SNSType.FAIL);		
	}
	
	/// <summary>
	/// Runs when the user confirms the switch: it unsubscribes itself, then sends a plain mapping
	/// request with overwrite off.
	/// </summary>
	public	void	OnSuccessOtherSNS(CAlert popup) {
		popup.OnSuccess -= OnSuccessOtherSNS;
		HSPCore.GetInstance().RequestMappingToAccount(m_requestMapType, false, new onRemappingAndMemberNo());
	}
	
	/// <summary>
	/// Retries the mapping with overwrite on.
	/// </summary>
	public	void	OnClickReMappingOk() {
		CUniPlug.DebugLog("===== OnClickReMappingOk : 1");
		requestMappingSNS(true);
		CUniPlug.DebugLog("===== OnClickReMappingOk : 2");
	}
	
	/// <summary>
	/// retCode 1 opens a popup comparing the existing account (first userBase row) with the current
	/// user, and the choice returns through OnSelectAccount. On any other code, the overwrite remap
	/// runs now if auto login has finished; otherwise it is deferred to OnHSPLoginComplete.
	/// </summary>
	public	void	OnGetOtherUserData(int retCode, JSONNode node) {
		if (retCode == 1) {
			CUniPlug.DebugLog("===== OnGetOtherUserData : 1");
			CUniPlug.DebugLog("node info : " + node.ToString());
			CPopSelectAccount popSelectAccount = new CPopSelectAccount(m_requestMapType);

			popSelectAccount.m_AccountOldInfo.userIdx = node["userBase"][0]["userIdx"];
			popSelectAccount.m_AccountOldInfo.sno = node["userBase"][0]["hanoId"];
			popSelectAccount.m_AccountOldInfo.chrIdx = node["userBase"][0]["chSlot"].AsInt;
			popSelectAccount.m_AccountOldInfo.countryCode = node["userBase"][0]["countryCode"];
			popSelectAccount.m_AccountOldInfo.userLevel = node["userBase"][0]["level"].AsInt;
			popSelectAccount.m_AccountOldInfo.nickname = node["userBase"][0]["nickName"];
			
			popSelectAccount.m_AccountCurInfo.userIdx = BP2NetUser.Instance.userIdxString;
			popSelectAccount.m_AccountCurInfo.sno = BP2NetUser.Instance.userId;
			popSelectAccount.m_AccountCurInfo.chrIdx = BP2NetUser.Instance.currentCharacter;
			popSelectAccount.m_AccountCurInfo.countryCode = BP2NetUser.Instance.Country;
			popSelectAccount.m_AccountCurInfo.userLevel = BP2NetUser.Instance.level;
			popSelectAccount.m_AccountCurInfo.nickname = BP2NetUser.Instance.nickName;

			popSelectAccount.cbComfirm = OnSelectAccount;
			popSelectAccount.m_gameSetting = this;
			popSelectAccount.Show();
			popSelectAccount = null;
		}
		else {
			if (BP2NetClient.Instance.m_bAutoLoginComplete == 0) {
				isReMapRequest = true;
				BP2NetClient.Instance.m_loginCB = OnHSPLoginComplete;
			}
			else {
				requestMappingSNS(true);
			}
		}
	}
	
	/// <summary>
	/// Choosing the old account logs out after 0.1 s, and the logout callback then saves the login
	/// type and restarts. Choosing the new one records the index to drop and remaps with overwrite.
	/// </summary>
	public	void	OnSelectAccount(bool isOld, string sno, string dropUserIndex) {
		if(isOld == true) {
			CUniPlug.DebugLog("=== old : " + sno);
			StartCoroutine(RequestLogout());
		}
		else {
			CUniPlug.DebugLog("=== drop user : " + dropUserIndex);
			m_strDropUserIndex = dropUserIndex;
			CUniPlug.DebugLog("===== OnSelectAccount : 2");
			
			requestMappingSNS(true);
		}
	}
	
	private	IEnumerator RequestLogout() {
		yield return new WaitForSeconds(0.1f);
		
		HSPCore.GetInstance().Logout(new HSPLogoutCBImpl());
	}
	
	/// <summary>
	/// The alert's hide handler sends RestartGame.
	/// </summary>
	private	IEnumerator ReStartGame() {
		yield return new WaitForSeconds(0.1f);
		ShowAlert(CAlert.SNSType.LOGOUT_TO_RELOGIN);
	}
	
	/// <summary>
	/// Result codes come from onRemappingAndMemberNo: 0 success, 1 failure, 2 account already
	/// mapped, in which case prevMemNo is used to fetch the other account. Code 3 shows a
	/// GameCenter error. Each result is handled only after a 0.5 s wait.
	/// </summary>
	private	IEnumerator SNSMappingResult(int retCode, long prevMemNo) {
		CUniPlug.DebugLog("=====Call Coroutine SnSMappingResult!!!!");
		
		yield return new WaitForSeconds(0.5f);
		CUniPlug.DebugLog("=====SNSMappingResult Call 1");
		
		if (retCode == 0) {
			CUniPlug.DebugLog("=====SNSMappingResult Call 2");
			// The pending drop runs only on success, before OnMappingSuccess.
			if (m_strDropUserIndex != null) {
				BP2Net.Instance.dropOutUser(m_strDropUserIndex);
				m_strDropUserIndex = null;
			}
			OnMappingSuccess();
		}
		else if (retCode == 1) {
			CUniPlug.DebugLog("=====SNSMappingResult Call 3");
			OnMappingFail();
		}
		else if (retCode == 2) {
			CUniPlug.DebugLog("=====SNSMappingResult Call 4 : " + prevMemNo);
			BP2Net.Instance.getOtherUserData(prevMemNo.ToString(), -1, OnGetOtherUserData);
		}
		else if (retCode == 3) {
			CUniPlug.DebugLog("=====SNSMappingResult Call 5");
			CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("LBL_SNS_MSG_GAMECENTER_ERROR"));
		}
		
		m_strDropUserIndex = null;
	}
	
	/// <summary>
	/// Unsubscribes itself, then messages BP2Net to restart. DontRequireReceiver keeps Unity from
	/// logging an error if no receiver exists.
	/// </summary>
	private	void	OnHideLogoutToReLogin(CPopupManager.CPopupBase alert) {
		alert.OnHide -= OnHideLogoutToReLogin;
		BP2Net.Instance.SendMessage("RestartGame", SendMessageOptions.DontRequireReceiver);
	}
	
	public	void	OnClick_MyInfo() {
		HSPUiUri myInfoUiUri = HSPUiFactory.GetUiUri("profile.myprofile");
		HSPUiLauncher.GetInstance().Launch(myInfoUiUri);
	}
	
	#endregion
	#region functions
	
	/// <summary>
	/// Calling initialize on every show makes the controls reflect the currently stored settings.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow ();
		
		CUniPlug.DebugLog("Show 함수 호출");
		
		initialize();
	}
	

	
	/// <summary>
	/// Turns the HSPCore mapping result into a code for SNSMappingResult. Success saves the login
	/// type and passes 0. REMAP_ALREADY_EXISTED_ACCOUNT passes 2 with the previous member number.
	/// Any other failure passes 1.
	/// </summary>
	private class onRemappingAndMemberNo : HSPCore.HSPReMappingAndMemberNoCB {
		public	void	OnIdpIDMap(HSPResult result, long  prevMemberNo){
			if(result.IsSuccess())
			{
				
				CUniPlug.DebugLog("===== onRemappingAndMemberNo : 1");
				
				CSaveData.data["logintype"].AsInt = (int)HSPCore.GetInstance().GetLoginType();
				CSaveData.save();
				
				CGameSetting.Instance.StartCoroutine(CGameSetting.Instance.SNSMappingResult(0, -1));
			}
			else
			{	
				CUniPlug.DebugLog("---- onRemappingAndMemberNo : " + result.GetCode() + " DETAIL : " + result.GetDetail());

				if (result.GetCode() == (int)HSPResult.HSPResultCode.HSP_RESULT_AUTH_REMAP_ALREADY_EXISTED_ACCOUNT) {
					
					
					// prev_serviceMemberNo 존재하면 user index로 사용본인인증 정보 획득 유저 잉여 정보 갯수 획득

					CUniPlug.DebugLog("===== onRemappingAndMemberNo : 2 : " + prevMemberNo);
					CGameSetting.Instance.StartCoroutine(CGameSetting.Instance.SNSMappingResult(2, prevMemberNo));
				}	
				else {

					CUniPlug.DebugLog("===== onRemappingAndMemberNo : 3");
					CGameSetting.Instance.StartCoroutine(CGameSetting.Instance.SNSMappingResult(1, -1));
					
				}
			}//end - else
		}//end - OnIdpIDMap()
	}
	
	/// <summary>
	/// After a successful logout, converts the requested mapping type to a login type, saves it as
	/// logintype, resets the pending value to -1, and starts the restart alert. A failed logout is
	/// only logged. The result is disposed in both cases.
	/// </summary>
	public class HSPLogoutCBImpl : HSPCore.HSPLogoutCB {
		public	void	OnLogout(HSPResult result){
			
			CUniPlug.DebugLog("HSPCore.Logout callback =>");
			CUniPlug.DebugLog(result.ToString());
			
			if(result.IsSuccess()){
				CUniPlug.DebugLog("Logout Success");
				
				if (CGameSetting.Instance.m_requestMapType == HSPCore.HSPMappingType.MAPPING_GOOGLE) {
					CGameSetting.Instance.m_requestLoginType = (int)HSPCore.HSPLoginType.Google;
				}
				
				if (CGameSetting.Instance.m_requestMapType == HSPCore.HSPMappingType.MAPPING_FB) {
					CGameSetting.Instance.m_requestLoginType = (int)HSPCore.HSPLoginType.Facebook;
				}
				
				if (CGameSetting.Instance.m_requestLoginType != -1) {
					CSaveData.data["logintype"].AsInt = CGameSetting.Instance.m_requestLoginType;
					CSaveData.save();
					
					CGameSetting.Instance.m_requestLoginType = -1;
					
					CGameSetting.Instance.StartCoroutine(CGameSetting.Instance.ReStartGame());
				}
			}
			else{
				CUniPlug.DebugLog("Logout Failed" + result);
			}

			result.Dispose();
			CUniPlug.DebugLog("END - OnLogout ");
		}
	}		
	
	#endregion
	/// <summary>
	/// Completion handler for the notification option requests; it only logs and ignores retCode.
	/// </summary>
	private void OnChangeComplete(int retCode) {
		CUniPlug.DebugLog("===== 기본 설정값 로그");
	}

}
