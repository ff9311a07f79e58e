/*
 * Shows the player's pending gifts as a scrollable list of cells built from a JSON array, and lets
 * the player claim one gift or all of them through the server. onShow turns each JSON entry into a
 * Gift record and sorts the records with the highest index first. makeCellData then creates one
 * cell per gift, copies ids and item lists into the cell's GiftData component, and builds its
 * icon, message and age label. A claim calls BP2Net.OpenPresentList with OnOpenPresent as the
 * callback, which removes the cells the server confirmed. Claim-all repeats requestOpenPresent in
 * batches of at most ten, tracked by the shared fields m_nReceiveType, m_bAllReceive and received,
 * until nothing sendable remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;
using System;

public class CGiftCase : CPopupManager.CPopupBase
{
	public GameObject Num_Gift;

	public UIGrid m_Grid;
	public UIScrollView m_Scroll;
	public GameObject Empty;
	public GameObject _Slider;

	//for receive
	private int m_nReceiveType;
	/// <summary>
	/// Set true only when a claim-all run has nothing left to send; while it is false during a run,
	/// each server reply triggers another batch.
	/// </summary>
	private bool m_bAllReceive;
	
	private JSONArray giftData;
	/// <summary>
	/// Gifts confirmed during the current claim-all run; zero, together with only skipped mini-pet
	/// gifts, leads to the full-inventory warning.
	/// </summary>
	private int received;
	/// <summary>
	/// One gift parsed from a server entry; node is kept so makeCellData can read fields such as
	/// actionType that are not copied out. The three lists are parallel, so entry k of each
	/// describes the same item.
	/// </summary>
	public class Gift {
		public JSONNode node;
		public ulong presentIdx;
		public string friendIdx;
		public int goodIdx;
		public List<int> itemTypeList; 
		public List<int> itemIdxList;
		public List<int> itemListAmount;
		public string message;
		
		public JSONNode productInfo;
		public int passTime;
		public int attendance;
	}

	public CGiftCase () 
	{
		Init ("BP2UI/Prefabs/Gift_Case");
	}

	/// <summary>
	/// The array is stored before Init so that onShow can build cells from it.
	/// </summary>
	public CGiftCase ( JSONArray giftData ) 
	{
		this.giftData = giftData;
		Init ("BP2UI/Prefabs/Gift_Case");
	}

	protected override void onInit ()
	{
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClickOneshot( new EventDelegate.Callback( onClickBtnClose ) );
		backToClose = true;

		Num_Gift = m_goWindow.transform.Find("1_TopLayer/Num_Gift").gameObject;
		
		GameObject ScrollLayout = m_goWindow.transform.Find("2_ScrollLayout").gameObject;
		m_Scroll  = ScrollLayout.transform.Find("Scroll").GetComponent<UIScrollView> ();
		m_Grid = m_Scroll.gameObject.transform.Find("Grid").GetComponent<UIGrid>();
		Empty = ScrollLayout.transform.Find("Empty").gameObject;
		Empty.SetActive(false);
		_Slider = ScrollLayout.transform.Find("Slider").gameObject;

		// 받기
		m_goWindow.transform.Find("Btn_All").GetComponent<UIButton>().AddOnClick( this.OnClickBtnReceiveAll );
		
		base.onInit();
	}
	
	protected override void onShow ()
	{
		// A null or empty array shows the empty marker and a zero count, and no cells are created.
		if (giftData == null || giftData.Count <= 0)
		{
			Empty.SetActive(true);
			Num_Gift.GetComponent<UILabel>().text = "0";
		}
		else
		{
			List<Gift> temp = new List<Gift>();
			CUniPlug.DebugLog("==Gift Count : " + giftData.Count);
			Gift gift = null;
			
			for (int i = 0; i < giftData.Count; i++)
			{
				CUniPlug.DebugLog("------- Added i.ToString() : " + i.ToString());

				gift = new Gift();
				gift.node = giftData[i];
				gift.presentIdx = gift.node["presentIdx"].AsUInt64;
				gift.friendIdx = (string)gift.node["friendIdx"];
				gift.goodIdx = gift.node["goodIdx"].AsInt;
				if (gift.itemTypeList == null || gift.itemTypeList[0] != 99)
				{
					// Each list arrives as a comma-separated string, for example "4,4" and "1,2",
					// and is parsed into parallel int lists.
					gift.itemTypeList = stringToIntList((string)gift.node["itemTypeList"]);
					gift.itemIdxList = stringToIntList((string)gift.node["itemIdxList"]);
					gift.itemListAmount = stringToIntList((string)gift.node["itemListAmount"]);
				}
				gift.message = (string)gift.node["message"];
				gift.passTime = gift.node["passTime"].AsInt;
				gift.attendance = gift.node["attendance"].AsInt;
				
				temp.Add(gift);
			}

			// Highest index first; see compare.
			temp.Sort(this.compare);
			this.makeCellData(temp);
			
			Num_Gift.GetComponent<UILabel>().text = temp.Count.ToString();
		}
		
		// The grid is repositioned after the cells are added so it lays them out, then the scroll
		// view returns to its start.
		m_Grid.Reposition();
		m_Scroll.ResetPosition();

		base.onShow();
	}

	/// <summary>
	/// Orders by presentIdx descending, so indices 7, 3 and 9 sort as 9, 7, 3; equal indices
	/// compare as 0.
	/// </summary>
	private int compare(Gift x, Gift y)
	{
		int result = 0;
		
		if (x.presentIdx > y.presentIdx)
			result = -1;
		else if (x.presentIdx < y.presentIdx)
			result = 1;
		else
			result = 0;
		
		return result;
	}

	/// <summary>
	/// Builds one cell per gift in list order and names each cell by its 0-based position, so the
	/// first sorted gift is named "0". Later branches overwrite the first icon when a more specific
	/// case matches.
	/// </summary>
	private void makeCellData(List<Gift> giftList)
	{
		int i = 0;
		foreach(Gift gift in giftList)
		{
			GameObject anObj = (GameObject)GameObject.Instantiate (Resources.Load("BP2UI/Prefabs/Gift"));
			CUniPlug.DebugLog("==receive idx : "+gift.presentIdx);
			anObj.name = i.ToString ();
			anObj.SetActive(true);
			anObj.transform.localPosition = Vector3.zero;
			this.m_Grid.AddChild( anObj.transform );
			anObj.transform.localScale = Vector3.one;
			
			GiftData giftTemp = anObj.GetComponent<GiftData>();
			giftTemp.presentIdx = gift.presentIdx;
			giftTemp.friendIdx = gift.friendIdx;
			giftTemp.goodIdx = gift.goodIdx;
			giftTemp.itemTypeList = gift.itemTypeList;
			giftTemp.itemIdxList = gift.itemIdxList;
			giftTemp.itemListAmount = gift.itemListAmount;
			giftTemp.productInfo = gift.productInfo;
			
			Transform trans = anObj.transform;
			trans.Find("BG").Find("LblMent").GetComponent<UILabel>().text = string.Empty;
			// All cells' receive buttons share one handler, which finds its gift through the
			// GiftData on the cell.
			trans.Find("BG").Find("BtnReceive").GetComponent<UIButton>().AddOnClick( this.OnClickBtnReceive );
			
			// A first item type of 1 or 2 picks sprite "gift_1" or "gift_2" directly from the
			// number.
			if (gift.itemTypeList[0] >= 1 && gift.itemTypeList[0] < 3)
			{
				trans.Find("Slot").Find("mPet_Img").gameObject.SetActive(false);
				trans.Find("Slot").Find("Gift_Img").GetComponent<UISprite>().spriteName = "gift_"+gift.itemTypeList[0].ToString();
			}
			else if (gift.itemTypeList[0] == Definesure.ITEM_TYPE_LARVA)
			{
				trans.Find("Slot").Find("mPet_Img").gameObject.SetActive(false);
				trans.Find("Slot").Find("Gift_Img").GetComponent<UISprite>().spriteName = "item_Larva03";
			}
			else if (gift.itemTypeList[0] == Definesure.ITEM_TYPE_ITEM)
			{
				trans.Find("Slot").Find("mPet_Img").gameObject.SetActive(false);
				trans.Find("Slot").Find("Gift_Img").GetComponent<UISprite>().spriteName = "Boost_"+gift.itemIdxList[0].ToString();
			}
			else if (gift.itemTypeList[0] == 9)
			{
				trans.Find("Slot").Find("mPet_Img").gameObject.SetActive(false);
				trans.Find("Slot").Find("Gift_Img").GetComponent<UISprite>().spriteName = "card";
			}

			string serverMessage = gift.message;
			// The row in static_tbl_actiontype_desc whose idx matches actionType supplies a
			// localized template from the "message" column plus the user's language postfix; the
			// first matching row wins.
			int actionType = gift.node["actionType"].AsInt;
			// DB 스트링 변경 시 새로운 static 값 추가
			for (int j = 0; j < BP2Net.Instance.baseData["static_tbl_actiontype_desc"].AsArray.Count; j++)
			{
				if (BP2Net.Instance.baseData["static_tbl_actiontype_desc"][j]["idx"].AsInt == actionType)
				{
					gift.message = BP2Net.Instance.baseData["static_tbl_actiontype_desc"][j]["message"+BP2NetUser.Instance.LanguagePostfix];
					break;
				}
			}

			// 서버에 없는 것은 직접 출력
			if (gift.message == null)
			{
				gift.message = serverMessage;
			}

			// Placeholders are filled in this order: attendance days, then item name, then sender
			// name.
			if (gift.message != null)
			{
				// 출석 일수
				gift.message = gift.message.Replace("$1~7$", gift.attendance.ToString());
				if (gift.productInfo != null)
				{
					gift.message = gift.message.Replace("$ITEM_NAME$", (string)gift.productInfo["name" + BP2NetUser.Instance.LanguagePostfix]);
				}
				else
				{
					trans.Find("Slot").Find("mPet_Img").gameObject.SetActive(false);

					// Only single-item gifts get a name and icon from the item tables. Character,
					// card, pet and mini-pet types fetch their table row; other types pass a null
					// node.
					if (gift.itemTypeList.Count == 1)
					{
						JSONNode nodeObject = null;
						if (gift.itemTypeList[0] == Definesure.ITEM_TYPE_CHARACTER || gift.itemTypeList[0] == Definesure.ITEM_TYPE_CARD)
						{
							JSONArray characters = BP2Net.FindCharacter( gift.itemIdxList[0] );
							nodeObject = characters[0];
						}
						else if (gift.itemTypeList[0] == Definesure.ITEM_TYPE_PET || gift.itemTypeList[0] == Definesure.ITEM_TYPE_CARD_PET)
						{
							JSONArray pets = BP2Net.FindPet( gift.itemIdxList[0] );
							nodeObject = pets[0];
						}
						else if (gift.itemTypeList[0] == Definesure.ITEM_TYPE_MINIPET)
						{
							JSONArray pets = BP2Net.FindMiniPet( gift.itemIdxList[0] );
							nodeObject = pets[0];
						}
						
						// Types in the GOLD..LARVA range put the amount first, for example "100 "
						// followed by the gold label; all other types put the amount after the
						// name.
						if (gift.itemTypeList[0] <= Definesure.ITEM_TYPE_LARVA && gift.itemTypeList[0] >= Definesure.ITEM_TYPE_GOLD)
						{
							gift.message = gift.message.Replace("$ITEM_NAME$", gift.itemListAmount[0]+" "+this.getItemName(gift.itemTypeList[0], gift.itemIdxList[0],nodeObject));
						}
						else
						{
							gift.message = gift.message.Replace("$ITEM_NAME$", this.getItemName(gift.itemTypeList[0], gift.itemIdxList[0], nodeObject) + " "+ gift.itemListAmount[0]);
						}

						this.setItemSprite(trans.Find("Slot/Gift_Img").GetComponent<UISprite>(), gift.itemTypeList[0], gift.itemIdxList[0], nodeObject);
					}
					else if (gift.itemTypeList.Count == 5 && gift.itemTypeList[0] == Definesure.ITEM_TYPE_ITEM && gift.itemTypeList[1] == Definesure.ITEM_TYPE_ITEM
					    && gift.itemTypeList[2] == Definesure.ITEM_TYPE_ITEM && gift.itemTypeList[3] == Definesure.ITEM_TYPE_ITEM
					    && gift.itemTypeList[4] == Definesure.ITEM_TYPE_ITEM && gift.itemIdxList[0] == 1
					    && gift.itemIdxList[1] == 2 && gift.itemIdxList[2] == 3 && gift.itemIdxList[3] == 4
					    && gift.itemIdxList[4] == 5)
					{
						gift.message = gift.message.Replace("$ITEM_NAME$", (string)BP2Net.Instance.baseData["static_tbl_settable"][0]["name"+BP2NetUser.Instance.LanguagePostfix]);
						trans.Find("Slot/Gift_Img").GetComponent<UISprite>().atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
						trans.Find("Slot/Gift_Img").GetComponent<UISprite>().spriteName = "gift_6";
					}
				}
				
				/////////////////////////////// message 메시지에서 친구 이름 치환
				BP2NetFriends.Friend from_friend = null;
				// A positive friend index is looked up among the player's friends. A found friend
				// gives their nickname, an index that is not found gives the unknown-user label,
				// and -99 gives the system-operator label.
				if ( Convert.ToInt32(gift.friendIdx) > 0 && Convert.ToInt32(gift.friendIdx) != -99)
				{
					from_friend = BP2NetFriends.Instance.findFriend( Convert.ToUInt64(gift.friendIdx) );
				}
				
				if ( from_friend != null )
					gift.message = gift.message.Replace("$친구 닉네임$", from_friend.nickname);
				else if (Convert.ToInt32(gift.friendIdx) != -99)
					gift.message = gift.message.Replace("$친구 닉네임$", Localization.Get("LBL_UNKNOWN_USER"));
				else
					gift.message = gift.message.Replace("$친구 닉네임$", Localization.Get("GC_LBL_SYSTEM_OPERATOR"));
			}
			else if ( (actionType >= 2 && actionType <= 20)
			         || (actionType >= 103 && actionType <= 108)
			         || (actionType >= 109 && actionType <= 113) )
			{
				for (int j = 0; j < BP2Net.Instance.baseData["static_tbl_actiontype_desc"].AsArray.Count; j++)
				{
					if (BP2Net.Instance.baseData["static_tbl_actiontype_desc"][j]["idx"].AsInt == actionType)
					{
						gift.message = BP2Net.Instance.baseData["static_tbl_actiontype_desc"][j]["description"+BP2NetUser.Instance.LanguagePostfix];
						break;
					}
				}
				
				if (gift.productInfo != null)
				{
					gift.message = Localization.Get("GC_LBL_GAVE_ME2").Replace("$DESC$", gift.message).Replace("GIFT", (string)gift.productInfo["name" + BP2NetUser.Instance.LanguagePostfix]);
				}
				else
				{
					gift.message = Localization.Get("GC_LBL_GAVE_ME_???").Replace("$DESC$", gift.message);
				}
			}
			else if (gift.productInfo != null)
			{
				// With no template, the sentence starts with the system-operator label for friend
				// indices at or below 0, and with the friend label otherwise.
				gift.message = string.Empty
					+ (Convert.ToInt32(gift.friendIdx) <= 0 || Convert.ToInt32(gift.friendIdx) == -99 ? Localization.Get("GC_LBL_SYSTEM_OPERATOR") : Localization.Get("LBL_FRIEND"))  
					+ Localization.Get("GC_LBL_GAVE_ME").Replace("$GIFT$", (string)gift.productInfo["name"+BP2NetUser.Instance.LanguagePostfix]);
			}
			else
			{
				gift.message = string.Empty
					+ (Convert.ToInt32(gift.friendIdx) <= 0 || Convert.ToInt32(gift.friendIdx) == -99 ? Localization.Get("GC_LBL_SYSTEM_OPERATOR") : Localization.Get("LBL_FRIEND"))
						+ Localization.Get("GC_LBL_TO_YOU") + "???" + Localization.Get("GC_LBL_GAVE_ME_???");
			}
			
			// 기간표시
			string lblTime = null;
			// passTime is in seconds, and integer division drops the remainder: 200000 shows 2
			// days, 7200 shows 2 hours, and anything under 3600 shows the just-now text.
			if (gift.passTime >= 86400)
			{
				lblTime = Localization.Get("STR_DAYS_AGO").Replace("$DAYS$", (gift.passTime / 86400).ToString());
			}
			else if (gift.passTime >= 3600)
			{
				lblTime = Localization.Get("STR_HOURS_AGO").Replace("$HOURS$", (gift.passTime / 3600).ToString());
			}
			else
			{
				lblTime = Localization.Get("STR_JUST_NOW");
			}
			
			// 최종적으로 등록
			trans.Find("BG").Find("LblMent").GetComponent<UILabel>().text = string.Format("{0}", gift.message);
			trans.Find("BG").Find("Time").GetComponent<UILabel>().text = string.Format("{0}", lblTime);
			
			CUniPlug.DebugLog("- gift.message = "+gift.message);
			i++;
		}
	}
	
	/// <summary>
	/// Parses a comma-separated string: "3,1,x" gives [3, 1, 0] because a failed TryParse writes 0.
	/// Null input returns null, and an empty string gives [0] because Split always returns at least
	/// one element.
	/// </summary>
	private List<int> stringToIntList(string src)
	{
		if (src == null)
			return null;
		
		List<int> srcList = null;
		char[] delimiterChars = {','};
		string[] strArr = src.Split(delimiterChars);
		if ( strArr != null && strArr.Length > 0 )
		{
			srcList = new List<int>();
			int i; int conv = -1;
			for (i = 0; i < strArr.Length; i++)
			{
				int.TryParse( strArr[i], out conv );
				srcList.Add( conv );
			}
		}
		return srcList;
	}
	
	/// <summary>
	/// Returns the localized display name for an item, or an empty string for an unmatched type.
	/// Character, pet and mini-pet types read the name from nodeObject, so it must not be null for
	/// them.
	/// </summary>
	private string getItemName(int item_type, int item_idx, JSONNode nodeObject)
	{
		string retStr = string.Empty;
		switch (item_type) {
		case Definesure.ITEM_TYPE_CHARACTER:
		case Definesure.ITEM_TYPE_CARD:
			// 낙서그림이름 수식
			retStr = (string) nodeObject["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_PET:
		case Definesure.ITEM_TYPE_CARD_PET:
			// 낙서그림이름 수식
			retStr = (string) nodeObject["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_MINIPET:
			// 낙서그림이름 수식
			retStr = (string) nodeObject["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_GOLD:
			// 골드 수식
			retStr = Localization.Get("LBL_GOLD");
			break;
		case Definesure.ITEM_TYPE_JEWEL:
			// 젬 수식
			retStr = Localization.Get("LBL_JEWEL");
			break;
		case Definesure.ITEM_TYPE_LARVA:
			// 부화기 수식
			retStr = Localization.Get("LR_LBL_LARVA");
			break;
		case Definesure.ITEM_TYPE_SPIRIT:
			// 정수 수식
			retStr = string.Format(Localization.Get("SS_LBL_OWN_SPIRIT"), BP2Net.Instance.baseData["static_tbl_pet"][item_idx]["name"+BP2NetUser.Instance.LanguagePostfix]);
			break;
		case Definesure.ITEM_TYPE_ITEM:
			// 일반 아이템 수식
			retStr = (string) BP2Net.Instance.baseData["static_tbl_item"][item_idx-1]["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_GOLDKEY:
			retStr = Localization.Get("LR_LBL_GOLDKEY");
			break;
		case Definesure.ITEM_TYPE_SILVERKEY:
			retStr = Localization.Get("LR_LBL_SILVERKEY");
			break;
		case Definesure.ITEM_TYPE_SPECIALMATCH:
			retStr = Localization.Get("STORE_LBL_SPECIALMATCH");
			break;
		case Definesure.ITEM_TYPE_PACKAGE:
			// Packages are looked up by their idx field, not by position; if nothing matches, the
			// empty string is kept.
			JSONArray arr = BP2Net.Instance.baseData["static_tbl_settable"].AsArray;
			for (int i = 0 ; i < arr.Count ; i++)
			{
				if (arr[i]["idx"].AsInt == item_idx)
				{
					retStr = (string) arr[i]["name" + BP2NetUser.Instance.LanguagePostfix];
					break;
				}
			}
			break;
		}
		return retStr;
	}
	
	/// <summary>
	/// Sets the icon's atlas, sprite name and pixel size; character, pet and mini-pet sprite names
	/// are the row's ename with prefix S_ or H_. An unmatched type, or a package idx missing from
	/// the table, leaves a null atlas, an empty name and the default 92x109 size.
	/// </summary>
	private void setItemSprite(UISprite spr, int item_type, int item_idx, JSONNode nodeObject)
	{
		// 사용아틀라스, 스프라이트 이름, 가로, 세로
		UIAtlas atlas = null;
		string spriteName = string.Empty;
		int width = 92;
		int height = 109;
		
		switch (item_type)
		{
		case Definesure.ITEM_TYPE_CHARACTER:
		case Definesure.ITEM_TYPE_CARD:
			spriteName = "S_"+(string)nodeObject["ename"];
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Char_1");
			width = 105;
			height = 95;
			break;
		case Definesure.ITEM_TYPE_PET:
		case Definesure.ITEM_TYPE_CARD_PET:
			spriteName = "S_"+(string)nodeObject["ename"];
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
			width = 105;
			height = 95;
			break;
		case Definesure.ITEM_TYPE_MINIPET:
			spriteName = "H_"+(string)nodeObject["ename"];
			
			CUniPlug.DebugLog("====spriteName : "+spriteName);
			
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
			width = 92;
			height = 109;
			break;
		case Definesure.ITEM_TYPE_GOLD:
			spriteName = "gift_1";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 98;
			height = 94;
			break;
		case Definesure.ITEM_TYPE_JEWEL:
			spriteName = "gift_2";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 98;
			height = 94;
			break;
		case Definesure.ITEM_TYPE_LARVA:
			spriteName = "item_Larva03";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 98;
			height = 94;
			break;
		case Definesure.ITEM_TYPE_SPIRIT:
			spriteName = "icon_jungsu_on";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 84;
			height = 109;
			break;
		case Definesure.ITEM_TYPE_ITEM: // nodeObject는 사용하지 않음.
			spriteName = "Boost_"+item_idx;
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
			width = 107;
			height = 109;
			break;
		case Definesure.ITEM_TYPE_GOLDKEY:
			spriteName = "pullout_key_gold";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			width = 105;
			height = 70;
			break;
		case Definesure.ITEM_TYPE_SILVERKEY:
			spriteName = "pullout_key_silver";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			width = 105;
			height = 70;
			break;
		case Definesure.ITEM_TYPE_SPECIALMATCH:
			spriteName = "gift_special";
			atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
			width = 105;
			height = 70;
			break;
		case Definesure.ITEM_TYPE_PACKAGE:
			JSONArray arr = BP2Net.Instance.baseData["static_tbl_settable"].AsArray;
			for (int i = 0 ; i < arr.Count ; i++)
			{
				if (arr[i]["idx"].AsInt == item_idx)
				{
					atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
					spriteName = (string) arr[i]["ename"];
					width = 105;
					height = 85;
					break;
				}
			}
			break;
		}

		spr.atlas = atlas;
		spr.spriteName = spriteName;
		spr.width = width;
		spr.height = height;
	}
	
	/// <summary>
	/// Server reply to an open request: list[0]["presentIdx"] holds one result per requested gift,
	/// and only retCode 1 counts as claimed.
	/// </summary>
	public void OnOpenPresent(JSONArray list)
	{
		int newItemCount = 0;
		
		if (list != null && list.Count > 0)
		{
			// User data is refreshed once for each reply that carries results.
			BP2Net.Instance.RefreshUserData(-1, null);
			
			ulong releasePresentIdx;
			// Tracks the grid size as cells are removed, so the count label can be set without
			// waiting for the grid to lay out again.
			int curItemCount = m_Grid.GetChildList().size;
			
			JSONArray presentArr = list[0]["presentIdx"].AsArray;
			foreach(JSONNode idxObj in presentArr)
			{
				if (idxObj["retCode"].AsInt == 1)
				{
					releasePresentIdx = idxObj["presentIdx"].AsUInt64;
					
					foreach(Transform transObj in m_Grid.GetChildList())
					{
						GiftData presentObj = transObj.GetComponent<GiftData>();
						if (presentObj.presentIdx == releasePresentIdx)
						{
							//////////// 현재 해당 정보의 아이템 타입과 개수만 필요. 뽀로로 정보의 char_idx는 필요없음.
							CUniPlug.DebugLog("get gift with item type list, item idx list, item list amount");
							// Grants the claimed items to local state from the cell's parallel
							// lists before the cell is destroyed.
							CBuyManager.Instance.UpdateInfo(presentObj.itemTypeList, presentObj.itemIdxList, presentObj.itemListAmount);
							
							m_Grid.RemoveChild(transObj);
							GameObject.Destroy(transObj.gameObject);
							// Flags the grid to lay out the remaining cells again.
							m_Grid.repositionNow = true;
							
							received ++;
							newItemCount ++;
							curItemCount --;
							
							break;
						}
					}				
				}
			}
			
			// A single claim, or a claim-all run already marked finished, ends here with the done
			// alert; a claim-all run still in progress starts its next batch.
			if ( m_nReceiveType == 0 || (m_nReceiveType == 1 && m_bAllReceive) )
			{
				CConnectingIndicator.Instance.Hide();
				new CAlert() 
				{
					autoclose = true,
					delayTime = 0.5f,
				}. Show ( Localization.Get("TITLE_NOTIFICATION"), Localization.Get("GC_LBL_GAVE_ME_PRESENT"), true );
			}
			else
			{
				CConnectingIndicator.Instance.Hide();
				CPopupManager.Instance.StartCoroutine(this.requestOpenPresent());
			}
			
			// Uses the local count, so 12 cells with 10 confirmed shows 2.
			this.UpdateGiftList(curItemCount);
		}
		else
		{
			CUniPlug.DebugLog("fail : list is empty or null");
		}
	}
	
	void OnClickBtnReceive()
	{
		UIButton theBtn = UIButton.current;
		// The button sits under BG in the cell, so its grandparent holds the GiftData.
		GiftData theScript = theBtn.transform.parent.parent.GetComponent<GiftData>();
		if ( theScript != null )
		{
			//////////// 미니펫 보유주수와 리스트의 카운트를 검사하여 처리
			if (theScript.itemTypeList[0] == Definesure.ITEM_TYPE_MINIPET)
			{
				// A mini-pet gift is refused before sending when miniPetInventoryCount equals the
				// mini-pet inventory size.
				if (BP2NetUser.Instance.miniPetInventoryCount == BP2NetUser.Instance.miniPetInventory.Count)
				{
					CPopupManager.Instance.ShowAlert( Localization.Get("TITLE_NOTIFICATION"), Localization.Get("STR_WARNING_MINIPET_INVENTORY_FULL") );
					return;
				}
			}
			
			// Marks this as a single claim so OnOpenPresent shows the done alert right after the
			// reply.
			m_nReceiveType = 0;
			List<ulong> arr = new List<ulong>();
			CConnectingIndicator.Instance.Show(0.5f);
			arr.Add(theScript.presentIdx);
			BP2Net.Instance.OpenPresentList(arr, OnOpenPresent);
			arr.Clear();
			arr = null;
		}
		else
		{
			CUniPlug.DebugLog("data가 없습니다.");
		}
	}

	/// <summary>
	/// Starts a claim-all run by resetting the per-run counter and state, then lets
	/// requestOpenPresent send the first batch. With no cells, it only shows the nothing-to-receive
	/// alert.
	/// </summary>
	void OnClickBtnReceiveAll()
	{
		if (m_Grid.GetChildList().size > 0)
		{
			received = 0;
			m_nReceiveType = 1;
			m_bAllReceive = false;
			CPopupManager.Instance.StartCoroutine(this.requestOpenPresent());
		}
		else
		{
			CPopupManager.Instance.ShowAlert( Localization.Get("TITLE_NOTIFICATION"), Localization.Get("GC_LBL_ANYTHING_PRESENT") );
		}
	}
	
	/// <summary>
	/// One step of a claim-all run. It waits one fixed update, then walks the cells in grid order,
	/// collecting up to ten presentIdx values and skipping mini-pet gifts while the mini-pet
	/// inventory is full. Each reply runs this coroutine again, so 23 claimable gifts go out as 10,
	/// 10 and 3, and a fourth pass finds nothing and finishes.
	/// </summary>
	IEnumerator requestOpenPresent()
	{
		yield return new WaitForFixedUpdate();
		
		if (m_Grid.GetChildList().size > 0)
		{
			List<ulong> openPresentList = new List<ulong>();
			int minipetcnt = 0;
			foreach(Transform transObj in m_Grid.GetChildList())
			{
				GiftData data = transObj.GetComponent<GiftData>();
				if (data != null)
				{
					if (BP2NetUser.Instance.miniPetInventoryCount == BP2NetUser.Instance.miniPetInventory.Count && data.itemTypeList[0] == Definesure.ITEM_TYPE_MINIPET)
					{
						// Skipped mini-pet gifts are counted so the case where every remaining
						// gift was skipped can be detected below.
						minipetcnt ++;
					}
					else 
					{
						if (openPresentList.Count < 10)
						{
							openPresentList.Add(data.presentIdx);
						}
						else
						{
							break;
						}
					}
				}
			}
			if (openPresentList.Count > 0)
			{
				CConnectingIndicator.Instance.Show(0.5f);
				BP2Net.Instance.OpenPresentList(openPresentList, OnOpenPresent);
				openPresentList.Clear();
				openPresentList = null;
				
				yield break;
			}
			else
			{
				// Every remaining cell is a skipped mini-pet and nothing was claimed in this run,
				// so only the full-inventory warning is shown and m_bAllReceive stays false.
				if ( m_Grid.GetChildList().size == minipetcnt && received == 0)
				{
					CPopupManager.Instance.ShowAlert( Localization.Get("TITLE_NOTIFICATION"), Localization.Get("STR_WARNING_MINIPET_INVENTORY_FULL") );
					yield break;
				}
			}
		}
		// Finishes the run: resets the counter, marks the run done, shows the done alert and
		// updates the count from the current grid size.
		received = 0;
		m_bAllReceive = true;
		
		CConnectingIndicator.Instance.Hide();
		new CAlert() 
		{
			autoclose = true,
			delayTime = 0.5f,
		}. Show ( Localization.Get("TITLE_NOTIFICATION"), Localization.Get("GC_LBL_GAVE_ME_PRESENT"), true );
		
		this.UpdateGiftList(m_Grid.GetChildList().size);
	}
	
	/// <summary>
	/// Writes the count to the label and shows the empty marker exactly when the count is zero.
	/// </summary>
	private void UpdateGiftList(int itemCount)
	{
		m_Scroll.ResetPosition();
		
		CUniPlug.DebugLog("== itemCount : " + itemCount);
		Num_Gift.GetComponent<UILabel>().text = itemCount.ToString();
		
		if (itemCount == 0)
		{
			Empty.SetActive(true);
		}
		else
		{
			Empty.SetActive(false);
		}
	}
}
