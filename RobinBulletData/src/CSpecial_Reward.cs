/*
 * Builds a popup that lists the rewards of one special match, chosen by its idx. Show records the
 * idx and requests the player's ranking; the ranking callback fills the rank labels. Show then
 * finds the match in BP2Net's shared specialMatchInfo list and adds rows to the scroll view: one
 * row per rank reward, a header, then one row per percent reward. Each reward code goes through
 * getItemName, which expands a package into several entries, and then getItemInfo, which turns
 * each entry into a display name and an optional icon. OnUpdate refreshes the countdown label from
 * the same shared match data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;

public class CSpecial_Reward : CPopupManager.CPopupBase { 
	private DateTime m_ResetTime;
	private DateTime m_NowTime;
	/// <summary>
	/// Countdown last computed by TimeCheck. Only its days, hours and minutes are shown.
	/// </summary>
	private TimeSpan m_Time;

	private UIScrollView m_ScrollView;

	private UILabel m_lblTimer;

	private UILabel m_lblRankPercent;
	private UILabel m_lblRankReward;

	private GameObject m_imgLine;

	/// <summary>
	/// Entry of specialMatchInfo["list"] whose idx equals m_specialMatchIdx. It is null until Show
	/// finds it. TimeCheck dereferences it, so it must be set before the timer label is active and
	/// OnUpdate reaches TimeCheck.
	/// </summary>
	private JSONNode matchInfo;

	private int m_specialMatchIdx;

	public CSpecial_Reward()
		: base()                    
	{
		Init("BP2UI/Prefabs/Special_Reward");
	}
	
	/// <summary>
	/// Caches the close button and the timer, rank and scroll widgets by their paths under the
	/// window. The match idx starts at -1 until Show supplies one.
	/// </summary>
	protected override void onInit()
	{
		CUniPlug.DebugLog("====CSpecial_Reward");
		m_specialMatchIdx = -1;
		CUniPlug.FindObject("BGPanel:Title:BtnClose", m_goWindow).GetComponent<UIButton>().AddOnClickOneshot( new EventDelegate.Callback(onClickBtnClose) );


		GameObject timerLayer = CUniPlug.FindObject("1_TimerLayer", m_goWindow);
		m_lblTimer = CUniPlug.FindObject("LblTimer", timerLayer).GetComponent<UILabel>();

		GameObject rankO = CUniPlug.FindObject("2_RankLayer", m_goWindow);
		m_lblRankPercent = CUniPlug.FindObject("LblPercent", rankO).GetComponent<UILabel>();
		m_lblRankReward = CUniPlug.FindObject("LblReward", rankO).GetComponent<UILabel>();
		m_imgLine = CUniPlug.FindObject("Line", rankO);

		GameObject scrollLayer = CUniPlug.FindObject("3_ScrollLayer", m_goWindow);
		m_ScrollView = CUniPlug.FindObject("Scroll View", scrollLayer).GetComponent<UIScrollView>();

		base.onInit();
	}

	/// <summary>
	/// Counts OnUpdate calls between timer refreshes.
	/// </summary>
	int m_nUpdateCount = 0;
	/// <summary>
	/// On each early return below, no rows are added and the popup is not shown. A missing or empty
	/// list, or a list without this idx, causes such a return.
	/// </summary>
	public void Show(int specialMatchIdx)
	{
		m_specialMatchIdx = specialMatchIdx;

		// Cleared before the search so that a match found by an earlier call is never reused.
		matchInfo = null;
		// The ranking request is sent before the list lookup, so its callback can still update the
		// rank labels when the lookup below fails.
		BP2Net.Instance.SpecialMatchRanking( m_specialMatchIdx, onSpecialMatchRanking );

		if (BP2Net.Instance.specialMatchInfo["list"] == null || BP2Net.Instance.specialMatchInfo["list"].AsArray.Count == 0) {
			CUniPlug.DebugLog("error, match list info not found ...");
			return;
		}

		foreach(JSONNode match in BP2Net.Instance.specialMatchInfo["list"].AsArray)
		{
			if( match["idx"].AsInt == m_specialMatchIdx )
			{
				matchInfo = match;
				break;
			}
		}

		if( matchInfo == null )
		{
			CUniPlug.DebugLog("error : not found match info");
			return;
		}

		char[] delimiterChars = {'^'};
		char[] delimiterComma = {','};

		// rankRewardData is a comma-separated list of entries, and each entry's fields are split
		// on '^'. Field 0 is the rank text; fields 2, 3 and 4 go to getItemName as type, idx and
		// count; field 1 is not read. For example, "3^x^5^7^200" gives rank "3" and getItemName(5,
		// 7, 200).
		string[] rankRewardPrice = ((string)matchInfo["rankRewardData"]).Split(delimiterComma);
		string[] detailRewardPrice;

		// Rows go downward from y 170 in scroll view space. With three rank rows they sit at 170,
		// 114 and 58, the header at 2, and the first percent row at -48.
		float yPos = 170f;
		for(int i = 0; i < rankRewardPrice.Length; i++)
		{
			detailRewardPrice = rankRewardPrice[i].Split(delimiterChars);

			GameObject rewardTableItem = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/RankTableItem"));
			rewardTableItem.transform.parent = m_ScrollView.gameObject.transform;
			rewardTableItem.transform.localPosition = new Vector3(0f, yPos, 0f);
			UILabel label = rewardTableItem.transform.Find("Desc").gameObject.GetComponent<UILabel>();
			string rank = string.Format(Localization.Get("SM_MATCH_RANK"), detailRewardPrice[0]);
			rewardTableItem.transform.Find("No").gameObject.GetComponent<UILabel>().text = rank;
			// Local scale is set to one after parenting, so the row keeps unit scale under the
			// scroll view.
			rewardTableItem.transform.localScale = new Vector3(1f, 1f, 1f);


			ArrayList valueList = getItemName(Convert.ToInt32(detailRewardPrice[2]), Convert.ToInt32(detailRewardPrice[3]), Convert.ToInt32(detailRewardPrice[4]));
			if( valueList != null )
			{
				int dataCount = 0;
				// The first entry fills Desc and Icon. The second fills Desc2 and Icon2, which are
				// activated here.
				foreach (Dictionary<string, object> dicPrice in valueList)
				{
					object value = null;
					if( dicPrice.TryGetValue("name", out value) ){
						if( dataCount == 0 ){
							label.text = (string)value;
						}else{
							UILabel label2 = rewardTableItem.transform.Find("Desc2").gameObject.GetComponent<UILabel>();
							label2.gameObject.SetActive(true);
							label2.text = (string)value;
						}
						value = null;
						if( dicPrice.TryGetValue("icon", out value) ){
							string spName = "Icon";
							if( dataCount == 1 ){
								spName = "Icon2";
							}
							rewardTableItem.transform.Find(spName).gameObject.SetActive(true);
							rewardTableItem.transform.Find(spName).GetComponent<UISprite>().spriteName = (string)value;
							value = null;
						}
					}
					dataCount++;
				}
				// With two or more entries, the two labels are pushed 80 units apart on each side
				// and the plus sign between them is shown.
				if( dataCount > 1 ){
					Vector3 pos = label.gameObject.transform.localPosition;
					label.gameObject.transform.localPosition = new Vector3(pos.x-80, pos.y, pos.z);
					pos = rewardTableItem.transform.Find("Desc2").localPosition;
					rewardTableItem.transform.Find("Desc2").localPosition = new Vector3(pos.x+80, pos.y, pos.z);
					rewardTableItem.transform.Find("LblPlus").gameObject.SetActive(true);
				}
			}

			if( i == rankRewardPrice.Length-1 )
				yPos -= 56f;
			else
				yPos -= 56f;
		}

		// The header separates the rank table above from the percent table below. A 50 unit step
		// follows it before the first percent row.
		GameObject rewardTableHeader2 = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/RewardTableHeader"));
		rewardTableHeader2.transform.parent = m_ScrollView.gameObject.transform;
		rewardTableHeader2.transform.localPosition = new Vector3(0f, yPos, 0f);
		rewardTableHeader2.transform.localScale = new Vector3(1f, 1f, 1f);
		yPos -= 50f;

		// percentRewardData uses the same ',' and '^' layout, with field 0 formatted through
		// SM_RANK_PERCENT.
		rankRewardPrice = ((string)matchInfo["percentRewardData"]).Split(delimiterComma);
		for(int i = 0; i < rankRewardPrice.Length; i++)
		{
			detailRewardPrice = rankRewardPrice[i].Split(delimiterChars);

			GameObject rewardTableItem = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/RewardTableItem"));
			rewardTableItem.transform.parent = m_ScrollView.gameObject.transform;
			rewardTableItem.transform.localPosition = new Vector3(0f, yPos, 0f);
			UILabel label = rewardTableItem.transform.Find("Reward").gameObject.GetComponent<UILabel>();
			string rank = string.Format(Localization.Get("SM_RANK_PERCENT"), detailRewardPrice[0]);
			rewardTableItem.transform.Find("Standard").gameObject.GetComponent<UILabel>().text = rank;
			rewardTableItem.transform.localScale = new Vector3(1f, 1f, 1f);

			ArrayList valueList = getItemName(Convert.ToInt32(detailRewardPrice[2]), Convert.ToInt32(detailRewardPrice[3]), Convert.ToInt32(detailRewardPrice[4]));
			if( valueList != null )
			{
				// Every entry writes to the same Reward label and icon, so for a package the last
				// named entry is the one left visible.
				foreach (Dictionary<string, object> dicPrice in valueList)
				{
					object value = null;
					if( dicPrice.TryGetValue("name", out value) ){
						label.text = (string)value;
						value = null;
						if( dicPrice.TryGetValue("icon", out value) ){
							rewardTableItem.transform.Find("Reward").Find("Icon").gameObject.SetActive(true);
							rewardTableItem.transform.Find("Reward").Find("Icon").GetComponent<UISprite>().spriteName = (string)value;
							value = null;
						}
					}
				}
			}

			yPos -= 50f;
		}

		// Called only after every row has been added.
		Show();
	}

	/// <summary>
	/// Callback for the ranking request. Only a return code of 1 with a myRank node counts as
	/// joined. In that case the rank and rank percent are shown in larger text, wrapped in NGUI
	/// colour tags that end with [-]. Otherwise the not-joined message is shown and the divider
	/// line is hidden.
	/// </summary>
	private void onSpecialMatchRanking(int retCode, int matchIdx, int group, JSONArray ranking, JSONNode myRank)
	{
		if( retCode == 1 && myRank != null )
		{
			m_lblRankPercent.fontSize = 40;
			m_lblRankPercent.text = "[FAFD03]" + string.Format(Localization.Get("SM_MATCH_RANK"), myRank["rank"].AsInt ) + "[-]";
			m_lblRankReward.fontSize = 30;
			m_lblRankReward.text = "[FF7C05]" + string.Format(Localization.Get("SM_RANK_PERCENT"), myRank["rankPercent"].AsInt ) + "[-]";
		}
		else
		{
			m_lblRankPercent.fontSize = 30;
			m_lblRankPercent.text = Localization.Get("RR_LBL_NO_JOIN");
			m_lblRankReward.fontSize = 25;
			m_lblRankReward.text = Localization.Get("RR_LBL_NO_JOIN_DESC");
			m_imgLine.SetActive(false);
		}
	}

	protected override void onShow() {
		// Resets the scroll view to its start position over the rows currently in it.
		m_ScrollView.ResetPosition();
		base.onShow();
	}

	public override void OnUpdate()
	{
		m_nUpdateCount++;
		// m_nUpdateCount is reset at 29, so the countdown refreshes once every 30 update calls rather than
		// every frame.
		if ( m_nUpdateCount % 30 == 29 ) {
			m_nUpdateCount = 0;
			if(m_lblTimer.gameObject.activeSelf){
				TimeCheck();
			}
		}
		base.OnUpdate();	
	}

	/// <summary>
	/// Expands one reward code into a list of name/icon dictionaries. A package looks up the
	/// static_tbl_settable row with a matching idx and gives one entry per position of its three
	/// parallel comma lists; nCount is ignored. For example, types "1,2", idxs "5,6" and amounts
	/// "100,3" give two entries. Any other type gives one entry. The list is never null, but it is
	/// empty when no set row matches.
	/// </summary>
	private ArrayList getItemName(int itemType, int itemIdx, int nCount)
	{
		ArrayList priceList = new ArrayList();
		char[] delimiterComma = {','};
		
		switch ( itemType )
		{
		case Definesure.ITEM_TYPE_PACKAGE:
		{
			for(int i = 0; i < BP2Net.Instance.baseData["static_tbl_settable"].Count; i++ )
			{
				if( BP2Net.Instance.baseData["static_tbl_settable"][i]["idx"].AsInt == itemIdx )
				{
					JSONNode objJsonNode = BP2Net.Instance.baseData["static_tbl_settable"][i];
					
					string[] itemTypes = ((string)objJsonNode["itemTypeList"]).Split(delimiterComma);
					string[] itemIdxs = ((string)objJsonNode["itemIdxList"]).Split(delimiterComma);
					string[] itemAmounts = ((string)objJsonNode["itemListAmount"]).Split(delimiterComma);
					for(int j = 0; j < itemTypes.Length; j++){
						CUniPlug.DebugLog(itemTypes[j]+" "+itemIdxs[j]+" "+itemAmounts[j]);
						Dictionary<string, object> dic = getItemInfo( Convert.ToInt32(itemTypes[j]), Convert.ToInt32(itemIdxs[j]), Convert.ToInt32(itemAmounts[j]) );
						priceList.Add(dic);
					}
					
					// Stops at the first row with this idx, so later rows with the same idx are
					// not read.
					break;
				}
			}
			break;
		}
		default:
		{
			Dictionary<string, object> dic = getItemInfo( itemType, itemIdx, nCount );
			priceList.Add(dic);
			break;
		}
		}
		
		return priceList;
	}

	/// <summary>
	/// Always returns a dictionary with a "name" key, whose value may be null. An "icon" key is
	/// added only for types that have a fixed sprite.
	/// </summary>
	private Dictionary<string, object> getItemInfo(int itemType, int itemIdx, int nCount)
	{
		Dictionary<string, object> dic = null;
		string strName = null;
		string iconName = null;

		switch( itemType ){
		case Definesure.ITEM_TYPE_CHARACTER:
		case Definesure.ITEM_TYPE_CARD:
		{
			// Character, pet and minipet names come from the static table row indexed by nCount.
			// The language postfix picks the localized name column.
			strName = (string)BP2Net.Instance.baseData["static_tbl_character"][nCount]["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		}
		case Definesure.ITEM_TYPE_PET:
		case Definesure.ITEM_TYPE_CARD_PET:
		{
			strName = (string)BP2Net.Instance.baseData["static_tbl_pet"][nCount]["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		}
		case Definesure.ITEM_TYPE_MINIPET:
		{
			strName = (string)BP2Net.Instance.baseData["static_tbl_minipet"][nCount]["name"+BP2NetUser.Instance.LanguagePostfix];
			break;
		}
		case Definesure.ITEM_TYPE_GOLD:
		{
			// The count is grouped by thousands in the current culture. For example, 1234567
			// becomes "1,234,567" and 0 stays "0".
			strName = string.Format("{0:#,###0}", nCount );
			iconName = "compen_gold";
			break;
		}
		case Definesure.ITEM_TYPE_JEWEL:
		{
			strName = string.Format("{0:#,###0}", nCount );
			iconName = "icon_jewel03";
			break;
		}
		// These types, and type 10, get neither a name nor an icon.
		case Definesure.ITEM_TYPE_LARVA:
		case Definesure.ITEM_TYPE_SPIRIT:
		case Definesure.ITEM_TYPE_ITEM:
		case 10:
		{
			break;
		}
		case Definesure.ITEM_TYPE_GOLDKEY:
		{
			strName = nCount.ToString();
			iconName = "icon_key_002";
			break;
		}
		case Definesure.ITEM_TYPE_SILVERKEY:
		{
			strName = nCount.ToString();
			iconName = "icon_key_001";
			break;
		}
		}

		dic = new Dictionary<string, object>();
		dic.Add("name", strName );
		if( iconName != null ){
			dic.Add("icon", iconName);
		}
		return dic;
	}

	/// <summary>
	/// If this popup's match is the one at latestListIdx, the shared openState picks the field: 0
	/// uses restTimeSecond, 1 uses restEndTimeSecond, and any other value leaves the label
	/// unchanged. For other matches, a positive restTimeSecond is used first, then a non-negative
	/// restEndTimeSecond; otherwise the label is left as it is.
	/// </summary>
	private void TimeCheck(){
		if( matchInfo["idx"].AsInt == BP2Net.Instance.specialMatchInfo["list"][BP2Net.Instance.specialMatchInfo["latestListIdx"].AsInt]["idx"].AsInt )
		{
			if(BP2Net.Instance.specialMatchInfo["openState"].AsInt == 0)
			{
				m_Time = TimeSpan.FromSeconds( BP2Net.Instance.specialMatchInfo["list"][BP2Net.Instance.specialMatchInfo["latestListIdx"].AsInt]["restTimeSecond"].AsInt );
			}
			else if(BP2Net.Instance.specialMatchInfo["openState"].AsInt == 1)
			{
				m_Time = TimeSpan.FromSeconds( BP2Net.Instance.specialMatchInfo["list"][BP2Net.Instance.specialMatchInfo["latestListIdx"].AsInt]["restEndTimeSecond"].AsInt );
			}else{
				return;
			}
		}
		else
		{
			if( matchInfo["restTimeSecond"].AsInt > 0 ){
				m_Time = TimeSpan.FromSeconds( matchInfo["restTimeSecond"].AsInt );
			}else if( matchInfo["restEndTimeSecond"].AsInt >= 0 ){
				m_Time = TimeSpan.FromSeconds( matchInfo["restEndTimeSecond"].AsInt );
			}else{
				//already finish time
				return;
			}
		}
		// Seconds are dropped, so 90061 seconds formats as "01 Day 01:01".
		m_lblTimer.text = String.Format("{0:D2} Day {1:D2}:{2:D2}", m_Time.Days, m_Time.Hours, m_Time.Minutes );
	}
}
