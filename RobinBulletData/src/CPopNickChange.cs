using UnityEngine;
using System.Collections;
using SimpleJSON;

using UniPlug;
using MU;
using System.Text.RegularExpressions;

/// <summary>
/// Nickname change pop-up. It filters the input as the player types, checks length and restricted
/// words on submit, and sends the change to the server.
/// </summary>
public class CPopNickChange : CPopupManager.CPopupBase 
{

	public GameObject m_objParent;
	public UIInput m_inputNick;
	public UITweener m_lblTootip;

	private bool m_bToolTip;
	private bool m_bInitText;

	private int m_buyType;
	private int m_buyValue;

	private int m_nCharLength = 0;

	public CPopNickChange()
	{
		Init("BP2UI/Prefabs/PopNickChange");
	}

	protected override void onInit()
	{
		CUniPlug.DebugLog( "onInit function call" );

		m_inputNick = m_goWindow.transform.Find("01_NickBox/Input_Nick").GetComponent<UIInput>();
		// OnCheckCharacters runs on every edit. It relies on m_nCharLength holding the length of
		// the last accepted value.
		m_inputNick.onChange.Add(new EventDelegate(OnCheckCharacters)); //입력창에 이벤트를 걸어서 글자 제한


		string nameDesc = Localization.Get("NN_SET_NICKNAME_DESC2") + "\n" +
			Localization.Get("NN_SET_NICKNAME_CHANGE");
		m_goWindow.transform.Find("01_NickBox/LblDesc").GetComponent<UILabel>().text = nameDesc;

		m_buyType = (BP2Net.Instance.baseData["static_Change_NickName"].AsArray[0]["changeType"]).AsInt;
		m_buyValue = (BP2Net.Instance.baseData["static_Change_NickName"].AsArray[0]["changeValue"]).AsInt;

		CUniPlug.DebugLog("갱신이 되는가 ? " + BP2NetUser.Instance.nickNameChangeCount + " m_buyValue : " + m_buyValue);

		// Only when nickNameChangeCount is greater than 1 is the paid button shown, which goes
		// through the asset check. Otherwise the free button is shown.
		if(BP2NetUser.Instance.nickNameChangeCount > 1){
			GameObject btnChange = m_goWindow.transform.Find("BtnChangeJewel").gameObject;
			btnChange.SetActive(true);
			btnChange.GetComponent<UIButton>().AddOnClick(OnClickBtnChangeWithJewel);

			// A buyType of 2 shows the jewel icon and 1 shows the gold icon. Any other value
			// leaves the prefab's sprite unchanged.
			if(m_buyType == (int)CBuyManager.BUYTYPE.JEWEL){
				btnChange.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "icon_jewel";
			}else if (m_buyType == (int)CBuyManager.BUYTYPE.GOLD){
				btnChange.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "icon_gold";
			}
			
			// Thousands separators are added, for example 1500 becomes "1,500".
			btnChange.transform.Find("Label").GetComponent<UILabel>().text = string.Format("{0:#,###0}", m_buyValue);
		}else{
			GameObject btnChange = m_goWindow.transform.Find("BtnChange").gameObject;
			btnChange.SetActive(true);
			btnChange.GetComponent<UIButton>().AddOnClick(OnClickBtnChange);
		}
		

		//닫기 버튼 이벤트
		GameObject closeBtn = m_goWindow.transform.Find("BGPanel/Title/BtnClose").gameObject;
		closeBtn.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);

		//툴팁 참조
		m_lblTootip = m_goWindow.transform.Find("02_LblToolTip").GetComponent<UITweener>();
		m_lblTootip.AddOnFinished(OnTooltipTweenFinished);

		// The background height is fixed at 575.
		reziseHeight(575);

		//패널의 높이에 따라 변하는 버튼 참조
		closeBtn.SetActive(true);

		
		base.onInit();
	}

	// Method: Update every single frame:
	public override void OnUpdate()
	{
	}

	// Method: Show this window:
	protected override void onShow()
	{
		CUniPlug.DebugLog( "====OnShow()" );
		base.onShow();
	}

	// Method: Hide this window:
	protected override void onHide()
	{
		CUniPlug.DebugLog( "===OnHide()" );

		base.onHide();
	}



	//닉네임 입력 검사
	private void OnCheckCharacters()
	{
		//한글 영어 숫자 \ 기호가 아닌 것
		CUniPlug.DebugLog ("input char length : " + m_inputNick.value.Length);
		// The pattern matches any character outside the listed ranges, so a single disallowed
		// character anywhere triggers the revert.
		const string disallowedCharPattern = @"[^\u0021-\u007F" + //아스키코드
			@"\u0080-\u00FF" + // Latin-1 Supplement
			@"\u1100-\u11FF" + // Hangul Jamo
			@"\u3130-\u318F" + // Hangul Compatibility Jamo
			@"\uAC00-\uD7AF" + // Hangul Syllables
			@"\u3040-\u309F" + // japanese Hiragana
			@"\u30A0-\u30FF" + // japanese Katakana
			@"\u2E80-\u2EFF" + // japanese Kanji(CJK) Radical
			@"\u3000-\u303F"+ //CJK Symbols and Punctuation
			@"\u3200-\u32FF"+ //Enclosed CJK Letters and Months
			@"\u3300-\u33FF"+ //CJK Compatibility
			@"\u3400-\u4DBF"+ //CJK Unified Ideographs Extension A
			@"\u4E00-\u9FFF"+ //CJK Unified Ideographs
			@"\uF900-\uFAFF"+ //CJK Compatibility Ideographs
			@"\uFE30-\uFE4F" + //CJK Compatibility Forms
			@"]";

		if (Regex.IsMatch(m_inputNick.value, disallowedCharPattern)) {
			CUniPlug.DebugLog("===== Not Allow Character");
			// The input is cut back to its previous accepted length, keeping only the first
			// m_nCharLength characters. For example, "abc" followed by typing "!" becomes "abc"
			// again. If the bad character was inserted in the middle, the text after it is dropped
			// instead. A value shorter than that length loses its bad characters.
			string _text = m_inputNick.value.Length < m_nCharLength ? Regex.Replace(m_inputNick.value, disallowedCharPattern, "") : m_inputNick.value.Substring(0, m_nCharLength);
			m_inputNick.value = _text;
		}

		//아래 기호 제거
		const string restrictedSymbolPattern = @"[" +
			@" ," +
			@"!," +
			@"@," +
			@"#," +
			@"$," +
			@"%," +
			@"^," +
			@"&," +
			@"*," +
			@"?," +
			@"_," +
			@"~," +
			@"+," +
			@"-," +
			@"/," +
			@"=," +
			@"'," +
			@"<," +
			@">," +
			@";," +
			@":," +
			@"(," +
			@")," +
			@"""," +
			@",," +
			@"？" +
			@"]";

		if (Regex.IsMatch(m_inputNick.value, restrictedSymbolPattern)) {
			string _text = m_inputNick.value.Length < m_nCharLength ? Regex.Replace(m_inputNick.value, restrictedSymbolPattern, "") : m_inputNick.value.Substring(0, m_nCharLength);
			m_inputNick.value = _text;
		}

		// This must run after both filters so that it stores the length of the value that was
		// actually kept.
		m_nCharLength = m_inputNick.value.Length;
	}

	void OnClickBtnChange(){
		requestChangeNickName ();
	}

	void OnClickBtnChangeWithJewel(){
		//할당량 체크
		if (CBuyManager.Instance.checkEnoughAsset ((CBuyManager.BUYTYPE)m_buyType, m_buyValue)) {
			requestChangeNickName ();
		}
	}

	void OnClickBtnCancel()
	{
		Hide ();
	}

	void OnChangeNickName(int retCode, string recommendNickName)
	{
		// A code of 1 means success. The name is stored locally and in the save data, and the
		// parent screen is told to refresh.
		if (retCode == 1) {
			BP2NetUser.Instance.nickName = m_inputNick.value;
			CSaveData.data ["generatedUserNick"] = m_inputNick.value; //닉네임 생성시 닉네임 변경체크를 위해 이전에 생성된 닉네임 갱신
			CSaveData.save ();

			//닉네임 바꿨으니 게임세팅, 닉네임 설정 화면 갱신해줌.
			if(m_objParent != null){
				m_objParent.SendMessage("OnChangeNickName");
			}
			Hide ();
		} else if (retCode == (int)BP2Net.ERRORCODE.NICKNAME_EXISTS) {
			m_inputNick.value = recommendNickName;
			showToolTip(Localization.Get("NC_LBL_ALREADY_NICK"));
		} else if (retCode == (int)BP2Net.ERRORCODE.NOT_ENOUGH_JEWEL) {
			// A code of -3 runs the jewel check again on a server reply.
			CBuyManager.Instance.checkEnoughAsset(CBuyManager.BUYTYPE.JEWEL, m_buyValue);
		}
	}


	/// <summary>
	/// The tooltip runs in two phases. The end of the forward tween sets m_bToolTip and schedules
	/// the hide, and the end of the reverse tween hides the label and clears the flag.
	/// </summary>
	void OnTooltipTweenFinished()
	{
		if (!m_bToolTip) {
			m_bToolTip = true;
			CPopupManager.Instance.StartCoroutine(hideDelay());
		}
		else {
			m_lblTootip.gameObject.SetActive(false);
			m_bToolTip = false;
		}
		
	}

	private void showToolTip(string ment){
		// While a tooltip is showing (m_bToolTip is true), new messages are ignored until it has
		// fully hidden.
		if (m_lblTootip != null && !m_bToolTip) {
			m_lblTootip.gameObject.GetComponent<UILabel>().text = ment;
			
			m_lblTootip.gameObject.SetActive(true);
			m_lblTootip.PlayForward();
		}
	}
	
	
	private void hideToolTip(){
		if (m_lblTootip != null && m_bToolTip) {
			m_lblTootip.PlayReverse();
		}
	}

	IEnumerator hideDelay(){
		// The tooltip stays visible for 2 seconds before the reverse tween starts.
		yield return new WaitForSeconds (2f);
		hideToolTip ();

		if (m_bInitText) { //툴팁 보이면서 서버에서 제한된 글자이면 지움.
			m_inputNick.value = string.Empty;
			m_bInitText = false;
		}
	}

	private void reziseHeight(float height) {
		UISprite sprite = m_goWindow.transform.Find("BGPanel").GetComponent<UISprite>();
		// Returns early when the height is already right, so the rect is not rebuilt for nothing.
		if (sprite.localSize.y == height) {
			return;
		}
		
		if (sprite.hasBorder) {
			Vector4 drawingDimensions = sprite.drawingDimensions;
			float width = sprite.localSize.x;
			float baseY = height / 2.0f;
			// The rect is centred vertically. For example, a height of 575 puts its bottom at
			// -287.5. Sprites without a border are left as they are.
			sprite.SetRect(drawingDimensions.x, -baseY, width, height);
			sprite.MakePixelPerfect();
		}
	}

	private void requestChangeNickName(){
		// The length must be between 3 and 10 characters inclusive, counted in UTF-16 units.
		if (m_inputNick.value.Length >= 3 && m_inputNick.value.Length <= 10) {
			CUniPlug.DebugLog ("=== 요청 닉네임 : " + m_inputNick.value);
			
			
			//서버에서 넘어온 금지단어 직접 적용
			string strRegex ="";
			JSONNode arr = BP2Net.Instance.baseData ["static_restricted_word"].AsArray [0].AsArray;
			bool bRestriction = false;

			for(int i = 0 ; i < arr.Count ; i++){
				// Each restricted word is used as a regex pattern, and the first match stops the
				// loop.
				strRegex = arr[i];
				if (Regex.IsMatch (m_inputNick.value, strRegex)) {
					bRestriction = true;
					break;
				}
			}



			if (!bRestriction) {
				BP2Net.Instance.ChangeNickName (m_inputNick.value, null, OnChangeNickName);
			} else {
				// This marks the input to be cleared once the restricted-word tooltip is hidden in
				// hideDelay.
				m_bInitText = true;
				
				showToolTip(Localization.Get("LBL_ERR_RESTRICT_WORD"));
			}
			
			
		} else {
			showToolTip(Localization.Get("NC_LBL_NICK_BYTE"));
		}

	}
}
