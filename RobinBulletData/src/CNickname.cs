/*
 * Runs the nickname entry screen. Every edit of the nickname field is filtered against two
 * character rules. Submitting, by the close button or by back with no popup open, checks a length
 * of 3 to 10 characters and the restricted-word list, then sends the nickname and recommender to
 * the server. On success the nickname is stored in BP2NetUser and the saved data, and the screen
 * moves to Tutorial; a duplicate puts the server's suggested name into the field. Errors appear in
 * a tooltip driven by a forward tween, a two-second wait and a reverse tween.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Text.RegularExpressions;

public class CNickname : UniPlug.CBaseScreen
{
	public UIInput m_inputNick;
	public UIInput m_inputRecommend;

	public UITweener	m_lblTootip;
	/// <summary>
	/// True from the end of the tooltip's forward tween until its reverse tween ends; while it is
	/// true, showToolTip does nothing.
	/// </summary>
	private bool		m_bToolTip;
	/// <summary>
	/// Set when a restricted word is found, so the field is cleared once the tooltip starts to
	/// hide.
	/// </summary>
	private bool 		m_bInitText;

	/// <summary>
	/// Length of the field after the last filtering pass; used to cut off newly typed rejected
	/// text.
	/// </summary>
	private int m_nCharLength;

	public override void Init(bool hasBackKey)
	{
		base.Init(hasBackKey);
		UniPlug.CUniPlug.DebugLog("C2P_ResultWin:Init(" + hasBackKey + ")");

		m_inputNick = UniPlug.CUniPlug.FindObject("01_NickBox:Input_Nick", this.gameObject).GetComponent<UIInput>();
		m_inputNick.onChange.Add(new EventDelegate(this.OnCheckCharacters));
		
		m_inputRecommend = UniPlug.CUniPlug.FindObject("03_Recommend:Input_Recommend", this.gameObject).GetComponent<UIInput>();
		
		m_lblTootip = UniPlug.CUniPlug.FindObject("02_LblToolTip", this.gameObject).GetComponent<UITweener>();
		m_lblTootip.AddOnFinished(new EventDelegate.Callback(this.OnTooltipTweenFinished));
	}

	public override void OnShow()
	{
		base.OnShow();
		// Without the recommender box, the panel shrinks to 550 high.
		if( !this.transform.Find("03_Recommend").gameObject.activeSelf )
		{
			reziseHeight(550);
		}
	}

	public override void OnHide(UniPlug.CBaseScreen nextscreen)
	{
		base.OnHide(nextscreen);
		// Removes the screen from the scene manager every time it is hidden.
		UniPlug.CUniPlug.Instance.sceneManager.RemoveScreen(this);
	}

	public override void OnBackKeyReleased()
	{
		// Back with no popup open submits the nickname rather than leaving the screen.
		if( CPopupManager.Instance.popupCount() == 0 ) {
			requestChangeNickName();
		} else if( !CPopupManager.Instance.HideTop() ) {

		}
		base.OnBackKeyReleased();
	}

	//닉네임
	private void OnCheckCharacters()
	{
		UniPlug.CUniPlug.DebugLog( "input char length : " + m_inputNick.value.Length  );

		// 특수문자 금지
		string pattern = "[^\u0021-\u007F\u0080-\u00FF\u1100-\u11FF\u3130-\u318F\uAC00-\uD7AF\u3040-\u309F\u30A0-\u30FF\u2E80-\u2EFF　-〿㈀-㋿㌀-㍿㐀-䶿一-鿿豈-﫿︰-﹏]";
		Regex rx = new Regex(pattern);
		if( rx.IsMatch (m_inputNick.value) )
		{
			UniPlug.CUniPlug.DebugLog("===== Not Allow Character");
			// Truncates back to the last accepted length, dropping the newly typed text; if an
			// earlier accepted prefix was edited, the result may differ from what was accepted
			// before. A value shorter than that length loses its bad characters.
			string rejexCharacter = m_inputNick.value.Length < m_nCharLength ? rx.Replace(m_inputNick.value, "") : m_inputNick.value.Substring(0, m_nCharLength);
			m_inputNick.value = rejexCharacter;
		}

		// 제한문자 테스트
		string pattern2 = "[ ,!,@,#,$,%,^,&,*,?,_,~,+,-,/,=,',<,>,;,:,(,),\",,,?]";
		Regex rxe = new Regex(pattern2);
		if( rxe.IsMatch (m_inputNick.value) )
		{
			string rejexCharacter = m_inputNick.value.Length < m_nCharLength ? rxe.Replace(m_inputNick.value, "") : m_inputNick.value.Substring(0, m_nCharLength);
			m_inputNick.value = rejexCharacter;
		}

		
		// Recorded after both filters, so the next edit is compared against the filtered value.
		m_nCharLength = m_inputNick.value.Length;
	}

	// 뒤로가기버튼 혹은 close버튼 클릭시
	public void onClickBtnClose()
	{
		requestChangeNickName();
	}

	// 닉네임 변경 결과
	private void OnChangeNickName(int retCode, string recommendNickName)
	{
		
		UniPlug.CUniPlug.DebugLog("=== retCode : " + retCode );
		// Only 1 and NICKNAME_EXISTS are handled; any other code leaves the screen as it is, with
		// no message.
		if( retCode == 1 ) // 닉네임 중복체크 성공
		{
			BP2NetUser.Instance.nickName = m_inputNick.value;
			UniPlug.CSaveData.data["generatedUserNick"] = m_inputNick.value;
			UniPlug.CSaveData.save();

			(UniPlug.CUniPlug.Instance.sceneManager as CSceneManager).DoNextScreen("Tutorial");
		}
		else if(retCode == (int)BP2Net.ERRORCODE.NICKNAME_EXISTS ) //기존에 닉네임 있음.
		{
			m_inputNick.value = recommendNickName;
			showToolTip(Localization.Get("NC_LBL_ALREADY_NICK"));
		}
		
	}

	public void OnTooltipTweenFinished()
	{
		// The first finish is the forward tween, which starts the two-second wait. The second
		// finish is the reverse tween from hideToolTip, which hides the label and allows a new
		// tooltip.
		if (!m_bToolTip)
		{
			m_bToolTip = true;
			CPopupManager.Instance.StartCoroutine(hideDelay());
		}
		else
		{
			m_lblTootip.gameObject.SetActive(false);
			m_bToolTip = false;
		}

	}		
	
	private void showToolTip(string ment)
	{
		if (m_lblTootip != null && !m_bToolTip)
		{
			m_lblTootip.gameObject.GetComponent<UILabel>().text = ment;
			m_lblTootip.gameObject.SetActive(true);
			m_lblTootip.PlayForward();
		}
	}
	
	private void hideToolTip()
	{
		if (m_lblTootip != null && m_bToolTip)
		{
			m_lblTootip.PlayReverse();
		}
	}	

	private IEnumerator hideDelay()
	{
		yield return new WaitForSeconds(2f);
		hideToolTip();

		// After a restricted word, the rejected nickname is cleared when the tooltip starts
		// hiding.
		if (m_bInitText)
		{
			m_inputNick.value = string.Empty;
			m_bInitText = false;
		}
	}

	private void reziseHeight(float height)
	{
		UISprite bgSprite = UniPlug.CUniPlug.FindObject("BGPanel", this.gameObject).GetComponent<UISprite>();
		
		// Skips resizing if the panel already has this height, so the offsets below are not
		// applied twice.
		if (bgSprite.localSize.y == height) return;	//변화가 없을 경우
				
		if( bgSprite.hasBorder == true )
		{		
			Vector4 vTemp = bgSprite.drawingDimensions;
			float _width = bgSprite.localSize.x;
			float _height = height/2;
			UniPlug.CUniPlug.DebugLog("y : "+_height);
			// The rect starts at -height/2, which centres it vertically: 550 gives y -275.
			bgSprite.SetRect(vTemp.x, -_height, _width, height);
			bgSprite.MakePixelPerfect();
			
			this.transform.Find("01_NickBox").GetComponent<UISprite>().height = 202;
			Vector3 vPoint = this.transform.Find("01_NickBox").localPosition;
			this.transform.Find("01_NickBox").localPosition = new Vector3(vPoint.x, vPoint.y-107, vPoint.z);
			
			vPoint = this.transform.Find("02_LblToolTip").localPosition;
			this.transform.Find("02_LblToolTip").localPosition = new Vector3(vPoint.x, vPoint.y-100, vPoint.z);	
		}
	}
	//OK 닉네임 서버에 보내기
	private void requestChangeNickName()
	{
		// 닉네임 유효크기 체크	
		if( m_inputNick.value.Length >= 3 && m_inputNick.value.Length <= 10 )
		{
			UniPlug.CUniPlug.DebugLog("=== 요청 닉네임 : " + m_inputNick.value + " 추천인 : " + m_inputRecommend.value);
			
			// 금칙어 체크
			bool isRestrictedWord = false;
			// Each entry of the first array in static_restricted_word is used as a regex pattern.
			// The first one that matches anywhere in the nickname blocks the request.
			foreach( JSONNode item in BP2Net.Instance.baseData["static_restricted_word"].AsArray[0].AsArray)
			{
				if( Regex.IsMatch(m_inputNick.value, item, RegexOptions.None ) == true )
				{
					isRestrictedWord = true;
					break;
				}
			}
			if( isRestrictedWord == false )
			{
				BP2Net.Instance.ChangeNickName(m_inputNick.value, m_inputRecommend.value, OnChangeNickName);
			}
			else
			{	
				m_bInitText = true;
				showToolTip(Localization.Get("LBL_ERR_RESTRICT_WORD"));
			}
			
		} 
		else 
		{
			showToolTip(Localization.Get("NC_LBL_NICK_BYTE"));
		}
	}

	public void OnInputFieldSubmit()
	{
		UIInput input = UIInput.current;


		if( input == m_inputNick )
		{
			// Enter on a nickname of valid length moves focus to the recommender field; otherwise
			// the tooltip shows and focus stays.
			if( m_inputNick.value.Length >= 3 && m_inputNick.value.Length <= 10 ) {
				m_inputRecommend.isSelected = true;
			} else {
				showToolTip(Localization.Get("NC_LBL_NICK_BYTE"));
				input.isSelected =true;
			}
		}
		else if( input == m_inputRecommend )
		{
			input.isSelected = false;
		}
	}

}
