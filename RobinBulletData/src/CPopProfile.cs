/*
 * Shows a profile popup for another player. The constructor stores a find type and member number,
 * then passes the prefab path to Init. onInit looks up the NGUI widgets under the window and sends
 * a request for the player's data, with OnCBUserInfo as the callback. The callback fills the
 * widgets from the first userBase entry and from the character, pet and level static tables in
 * BP2Net.Instance.baseData. makeCharSprite then sizes and places the character image by its sprite
 * name, using setSpriteBorder.
 */
using UnityEngine;
using UniPlug;
using SimpleJSON;

public class CPopProfile : CPopupManager.CPopupBase
{
	private UISprite m_imgChar;
	private UISprite m_imgPet;
	private UISlider m_Progress;
	private UILabel m_lblLVChar;
	private UILabel m_lblLevel;
	private UILabel m_lblLVPet;
	private UILabel m_lblNameChar;
	private UILabel m_lblNickName;
	private UILabel m_lblPetName;
	private UILabel m_lblWRBestRound;
	private UILabel m_lblWRBestScore;
	private UILabel m_lblWRWeekScore;
	private UILabel m_lblWRRecordWin;
	private UILabel m_lblWRRecordLose;
	private UILabel m_lblSCurRank;
	private int m_nFindType;
	private string m_MemberNo;

	/// <summary>
	/// Holds the userIdx string from the first userBase entry once the server answers.
	/// </summary>
	private string userIndex;

	public CPopProfile(int findType, string memNo)
	{
		CUniPlug.DebugLog("생성자 ======" + memNo);
		// Both fields are assigned before Init, and onInit reads both when it sends the request.
		m_nFindType = findType;
		m_MemberNo = memNo;

		Init("BP2UI/Prefabs/PopProfile");
	}

	protected override void onInit()
	{
		CUniPlug.DebugLog("onInit() - function call");
		var closeButton = m_goWindow.transform.Find("BGPanel/Title/BtnClose");
		closeButton.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);

		var characterBox = m_goWindow.transform.Find("01_Info_Box");
		m_imgChar = characterBox.Find("Char_Img/Image").GetComponent<UISprite>();
		// The character and pet images start hidden. Each one is shown only when the callback
		// finds a matching static-table row.
		m_imgChar.gameObject.SetActive(false);
		m_imgPet = characterBox.Find("Pet_Box/PetImg").GetComponent<UISprite>();
		m_imgPet.gameObject.SetActive(false);
		m_Progress = characterBox.Find("Nick_Box/Progress Bar").GetComponent<UISlider>();
		m_lblLVChar = characterBox.Find("box/Level_Num").GetComponent<UILabel>();
		m_lblLevel = characterBox.Find("Nick_Box/Level").GetComponent<UILabel>();
		m_lblLVPet = characterBox.Find("Pet_Box/Level").GetComponent<UILabel>();
		m_lblNameChar = characterBox.Find("box/CharName").GetComponent<UILabel>();
		m_lblNickName = characterBox.Find("Nick_Box/Nickname").GetComponent<UILabel>();
		m_lblPetName = characterBox.Find("Pet_Box/PetName").GetComponent<UILabel>();

		var winrecord = m_goWindow.transform.Find("02_RankBox/Table");
		m_lblWRBestRound = winrecord.Find("2_BestRound/LblValue").GetComponent<UILabel>();
		m_lblWRBestScore = winrecord.Find("3_BestScore/LblValue").GetComponent<UILabel>();
		m_lblWRWeekScore = winrecord.Find("4_WeekScore/LblValue").GetComponent<UILabel>();
		m_lblWRRecordWin = winrecord.Find("5_VSRecord/LblWin").GetComponent<UILabel>();
		m_lblWRRecordLose = winrecord.Find("5_VSRecord/LblLose").GetComponent<UILabel>();

		CUniPlug.DebugLog("m_MemberNo = " + m_MemberNo);
		// The request goes out only after every widget reference is found, because OnCBUserInfo
		// writes into all of them.
		BP2Net.Instance.getOtherUserData(m_MemberNo, -1, m_nFindType, OnCBUserInfo);
		base.onInit();
	}

	public override void OnUpdate()
	{
	}

	protected override void onShow()
    {
		base.onShow();
    }

    protected override void onHide()
	{
		base.onHide();
	}

	private void OnCBUserInfo( int retCode, JSONNode node )
	{
		// A retCode of 1 means the data is filled in. A retCode of 0 is ignored without a message.
		// Any other value is cast to BP2Net.ERRORCODE and shown as an alert.
		if(retCode == 1)
		{
			this.userIndex = (string)node["userBase"][0]["userIdx"];

			int level = node["userBase"][0]["level"].AsInt;
			m_lblLevel.text = level.ToString();
			m_lblNickName.text = (string)node["userBase"][0]["nickName"];

			JSONNode charData = null;
			// Does a linear search for the first character row whose chIdx equals the user's
			// chSlot. If no row matches, the image stays hidden and the character labels keep
			// their prefab text.
			foreach(JSONNode data in BP2Net.Instance.baseData[ "static_tbl_character" ].AsArray)
			{
				if(data[ "chIdx" ].AsInt == node[ "userBase" ][ 0 ][ "chSlot" ].AsInt)
				{
					charData = data;
					break;
				}
			}
			if(charData != null)	
			{
				// The "L_" prefix plus the ename forms the names that makeCharSprite switches on,
				// so a new character needs a matching case there.
				m_imgChar.spriteName = "L_" + (string)charData[ "ename" ];
				makeCharSprite(m_imgChar);

				// The name column is chosen by the uppercased language code, so a language of "en"
				// reads the "nameEN" field.
				m_lblNameChar.text = (string)charData["name" + BP2NetUser.Instance.Language.ToUpper()];
				m_lblLVChar.text = node["userBase"][0]["chLevel"].AsInt.ToString();
			}	

			JSONNode petData = null;
			foreach(JSONNode data in BP2Net.Instance.baseData[ "static_tbl_pet" ].AsArray)
			{
				if(data[ "petIdx" ].AsInt == node[ "userBase" ][ 0 ][ "petSlot" ].AsInt)
				{
					petData = data;
					break;
				}
			}
			if(petData != null)		
			{
				m_imgPet.gameObject.SetActive(true);
				m_imgPet.spriteName = "S_" + (string)petData[ "ename" ];
				m_lblPetName.text = (string)petData["name" + BP2NetUser.Instance.Language.ToUpper()];
				m_lblLVPet.text = node[ "userBase" ][ 0 ][ "petLevel" ].AsInt.ToString();
			}
			float userExp = node["userBase"][0]["exp"].AsFloat;
			// The level table is indexed by level - 1, so level 1 reads row 0. The nextScore value
			// is read as an unsigned integer and stored as a float.
			float nextLevelExp = BP2Net.Instance.baseData[ "static_tbl_level" ][ level - 1 ][ "nextScore" ].AsUInt32;
			// A zero nextScore would make the division give Infinity or NaN, so the bar is set to
			// 0 instead. For example, exp 150 with nextScore 600 gives 0.25.
			if(nextLevelExp == 0)
		   		m_Progress.value = 0;
			else
				m_Progress.value = userExp / nextLevelExp;
			CUniPlug.DebugLog("m_Progress.value : " + m_Progress.value + " exp : " + userExp + " nextlevelexp : " + nextLevelExp);
			m_Progress.ForceUpdate();

			// Halves the value and rounds up. For example, 7 gives 3 + 1 = 4, and 8 gives 4 + 0 =
			// 4.
			var round = node[ "userBase" ][ 0 ][ "singleMaxRound" ].AsInt / 2 + node[ "userBase" ][ 0 ][ "singleMaxRound" ].AsInt % 2;
			m_lblWRBestRound.text = string.Format( Localization.Get("IN_LBL_ROUND"), round);
			m_lblWRBestScore.text = string.Format( Localization.Get("IN_LBL_SCORE"), node[ "userBase" ][ 0 ][ "bestScore" ].AsInt);
			m_lblWRWeekScore.text = string.Format( Localization.Get("IN_LBL_SCORE"), node[ "userBase" ][ 0 ][ "currentBestScore" ].AsInt);
			m_lblWRRecordWin.text = string.Format( Localization.Get("IN_LBL_WIN"), node[ "userBase" ][ 0 ][ "win" ].AsInt);
			m_lblWRRecordLose.text = string.Format( Localization.Get("IN_LBL_LOSE"), node[ "userBase" ][ 0 ][ "lose" ].AsInt);
		}
		else if(retCode != 0)
		{
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
		}
	}

	private void makeCharSprite(UISprite target)
	{
		target.gameObject.SetActive(true);
		// Any sprite name without a case here leaves the image active at the prefab's position,
		// size and border.
		switch( target.spriteName )
		{
		case "L_RECO":
			setSpriteBorder( target, new Vector3( -15, -29, 0 ), new Vector4( 0, 100, 0, 31 ) );
			break;
		case "L_RECO BLACK":
			setSpriteBorder( target, new Vector3( -51, -24, 0 ), new Vector4( 0, 93, 0, 37 ) );
			break;
		case "L_RECO GOLD":
			setSpriteBorder( target, new Vector3( -68, -29, 0 ), new Vector4( 19, 101, 0, 29 ) );
			break;
		case "L_PALM":
			setSpriteBorder( target, new Vector3( -90, -36, 0 ), new Vector4( 0, 110, 0, 20 ) );
			break;
		case "L_PALM BLACK":
			setSpriteBorder( target, new Vector3( -107, -22, 0 ), new Vector4( 0, 93, 0, 37 ) );
			break;
		case "L_PALM GOLD":
			setSpriteBorder( target, new Vector3( -103, -22, 0 ), new Vector4( 60, 92, 0, 38 ) );
			break;
		case "L_MIKI":
			setSpriteBorder( target, new Vector3( -125, -29, 0 ), new Vector4( 0, 101, 0, 29 ) );
			break;
		case "L_YURI":
			setSpriteBorder( target, new Vector3( -90, -30, 0 ), new Vector4( 0, 102, 0, 28 ) );
			break;
		case "L_YURI BLACK":
			setSpriteBorder( target, new Vector3( -125, -55, 0 ), new Vector4( 0, 135, 0, 0 ) );
			break;
		case "L_YURI GOLD":
			setSpriteBorder( target, new Vector3( -125, -55, 0 ), new Vector4( 0, 135, 0, 0 ) );
			break;
		case "L_MAI":
			setSpriteBorder( target, new Vector3( -87, -30, 0 ), new Vector4( 0, 102, 0, 28 ) );
			break;
		case "L_KYOU":
			setSpriteBorder( target, new Vector3( -103, -38, 0 ), new Vector4( 0, 114, 0, 16 ) );
			break;
		}
	}

	/// <summary>
	/// MakePixelPerfect runs first and resets the sprite to its native size. Then the fixed
	/// position, a 0.8 scale and the border are applied, so the per-character values in
	/// makeCharSprite are measured against that native size.
	/// </summary>
	private void setSpriteBorder( UISprite target, Vector3 position, Vector4 border )
	{
		target.MakePixelPerfect();
		target.transform.localPosition = position;
		target.transform.localScale = new Vector3( 0.8f, 0.8f, 1f );
		target.border = border;
	}
}
