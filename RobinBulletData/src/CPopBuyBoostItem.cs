/*
 * Shows a popup for buying one boost item type and handles the purchase. The constructor stores
 * the item type, name and description, then loads the prefab. onInit fills the title box and
 * requests static event data of kind 2. The reply reaches initializeShopUI, which fills one buy
 * button per row of the boostitem store table and applies any matching event bonus or discount. A
 * click checks the player's assets, sends the purchase through CBuyManager, and on a return code
 * of 1 reports the item type through cb and hides the popup.
 */
using UnityEngine;
using SimpleJSON;

public class CPopBuyBoostItem : CPopupManager.CPopupBase {
	public int nProductCode;

	/// <summary>
	/// The item type picks the store-table row list and the icon sprite, and it is passed to
	/// BuyBoostItem and to cb.
	/// </summary>
	int m_nItemType;
	string m_strItemName;
	string m_strDescription;

	public delegate void OnBuyBoostSuccessCB(int type);
	/// <summary>
	/// Called only after a successful purchase, with m_nItemType as its argument.
	/// </summary>
	public OnBuyBoostSuccessCB cb;

	public CPopBuyBoostItem(int itemType, string strItemName, string strDescription) {
		m_nItemType = itemType;
		m_strItemName = strItemName;
		m_strDescription = strDescription;
		Init("BP2UI/Prefabs/PopBuyBoostItem");
	}
	override protected void onInit() {
		UniPlug.CUniPlug.DebugLog("function call");
		
		UniPlug.CUniPlug.DebugLog("== select item : " + m_nItemType + " " + m_strItemName + " " + m_strDescription);
		

		// ButtonEvents
		GameObject goBtnClose = m_goWindow.transform.Find("BGPanel/Title/BtnClose").gameObject;
		goBtnClose.GetComponent<UIButton>().AddOnClickOneshot( new EventDelegate.Callback(onClickBtnClose) );

		GameObject goTitleBox = m_goWindow.transform.Find("TitleBox").gameObject;

		// set item name, desc
		UISprite spriteBoostIcon = goTitleBox.transform.Find("Item_Img").GetComponent<UISprite>();
		// For example, item type 3 gives the sprite "Boost_3".
		spriteBoostIcon.spriteName = "Boost_" + m_nItemType;
		UILabel lblItemName = goTitleBox.transform.Find("Item_Img/Item_Name").GetComponent<UILabel>();
		lblItemName.text = m_strItemName;
		UILabel lblItemDesc = goTitleBox.transform.Find("Item_Img/Item_Desc").GetComponent<UILabel>();
		lblItemDesc.text = m_strDescription;

		// The indicator stays up until OnGetEventData hides it, and the buy buttons are filled
		// only once that reply arrives.
		CConnectingIndicator.Instance.Show(0.5f);
		BP2Net.Instance.getStaticEvent(2, -1, OnGetEventData);


		base.onInit();
	}

	void OnGetEventData(int retCode, JSONArray events) {
		CConnectingIndicator.Instance.Hide();
		initializeShopUI(events);
	}

	public override void OnUpdate() {
		
	}

	override protected void onShow() {
		base.onShow();
	}

	override protected void onHide() {
		base.onHide();
	}


	void initializeShopUI(JSONArray events) {

		string strItemType = m_nItemType.ToString(); 
		// The number of store entries for this type sets how many buttons are filled, so the
		// prefab needs BtnBuy1st, BtnBuy2st, and so on for each entry; three entries use BtnBuy1st
		// to BtnBuy3st.
		int nStoreCnt = BP2Net.Instance.baseData["static_tbl_store"]["boostitem"][strItemType].AsArray.Count;

		JSONArray eventNode = BP2NetUser.getEventNode(events, 2, 0);
	

		for(int i=0;i<nStoreCnt;i++) {
			JSONNode storeNode = BP2Net.Instance.baseData["static_tbl_store"]["boostitem"][strItemType][i];
			GameObject btn = m_goWindow.transform.Find("BtnBuy" + (i+1) + "st" ).gameObject;
		
			// set currencyType Icon
			string strCurrencyTypeIcon = getBuyTypeIcon(storeNode["buyType"].AsInt);
			// Any buy type other than gold or jewel gives an empty name, which leaves the prefab's
			// icon unchanged.
			if(strCurrencyTypeIcon != string.Empty) {
				btn.transform.Find("Icon").GetComponent<UISprite>().spriteName = strCurrencyTypeIcon;
			}

			// set flag(best, event, new, sale)
			if(storeNode["flagIndex"] != "DEFAULT") {
				setFlagIdx(btn.transform.Find("Label").GetComponent<UISprite>(), storeNode["flagIndex"]);
			}
			// With this format 12500 shows as "12,500" and 0 as "0"; the group separator follows
			// the current culture.
			btn.transform.Find("LblCost").GetComponent<UILabel>().text = string.Format("{0:#,###0}", storeNode["buyValue"].AsInt);
			// AddAmount...
			btn.transform.Find("LblAmount").GetComponent<UILabel>().text = string.Format("+ {0:#,###0}", storeNode["amount"].AsInt);

			// set data
			BuyPackageData buyData = btn.GetComponent<BuyPackageData>();
			buyData.StoreIdx = storeNode["idx"].AsInt;
			buyData.BuyType = storeNode["buyType"].AsInt;
			// BuyValue holds the JSON value as a string, and OnClickBuyButton parses it with
			// Convert.ToInt32.
			buyData.BuyValue = storeNode["buyValue"];
			


			if(eventNode != null) {
				foreach (JSONNode evtNode in eventNode) {
					JSONNode detailNode = evtNode["storeData"];
					if(detailNode != null) {
						foreach (JSONNode evtStoreNode in detailNode.AsArray) {
							if(storeNode["idx"].AsInt == evtStoreNode["idx"].AsInt) {

								// if already found event data..
								if(buyData.EventIdx != 0) {
									break;
								}

								buyData.EventIdx = evtNode["idx"].AsUInt64;
								// set bonus
								if(evtStoreNode["eventBonusAmount"] != null) {
									btn.transform.Find("LblBonus").gameObject.SetActive(true);
									btn.transform.Find("LblBonus").GetComponent<UILabel>().text = string.Format("Bonus {0:#,###0}", evtStoreNode["eventBonusAmount"].AsInt);
									// When an entry has both a bonus and a discount, the SALE flag
									// set below replaces EVENT.
									setFlagIdx(btn.transform.Find("Label").GetComponent<UISprite>(), "EVENT");
								}
								else {
									btn.transform.Find("LblBonus").gameObject.SetActive(false);
								}

								// set sale price
								if(evtStoreNode["discountRate"] != null) {
									// The discount price replaces both the displayed cost and the
									// value sent with the purchase.
									btn.transform.Find("LblCost").GetComponent<UILabel>().text = string.Format("{0:#,###0}", evtStoreNode["discountPrice"].AsInt);
									setFlagIdx(btn.transform.Find("Label").GetComponent<UISprite>(), "SALE");
									buyData.BuyValue = evtStoreNode["discountPrice"];
								}
								break;
							}
						}
					}
				}
			}
			
			
			btn.GetComponent<UIButton>().AddOnClick(new EventDelegate.Callback(OnClickBuyButton));
		}

		UniPlug.CUniPlug.DebugLog("---------count : " + nStoreCnt);
		
	}

	/// <summary>
	/// Maps BEST, EVENT, NEW and SALE to their label sprites; any other string hides the label.
	/// </summary>
	public void setFlagIdx(UISprite spriteFlag, string strFlagIndex) {
		spriteFlag.gameObject.SetActive(true);
		if(strFlagIndex.CompareTo("BEST") == 0) {
			spriteFlag.spriteName = "rabel_best";
		}
		else if(strFlagIndex.CompareTo("EVENT") == 0) {
			spriteFlag.spriteName = "rabel_event";
		}
		else if(strFlagIndex.CompareTo("NEW") == 0) {
			spriteFlag.spriteName = "rabel_new";
		}
		else if(strFlagIndex.CompareTo("SALE") == 0) {
			spriteFlag.spriteName = "rabel_sale";
		}
		else {
			spriteFlag.gameObject.SetActive(false);
		}
	}

	string getBuyTypeIcon(int buyType) {
		string spriteName = string.Empty;
		if(buyType == (int)CBuyManager.BUYTYPE.GOLD) {
			spriteName = "icon_gold";
		}
		else if(buyType == (int)CBuyManager.BUYTYPE.JEWEL) {
			spriteName = "icon_jewel";
		}
		return spriteName;
	}

	void OnClickBuyButton() {
	    // UIButton.current tells which buy button fired, and that button's BuyPackageData holds
	    // what was set for it.
	    GameObject btn = UIButton.current.gameObject;
	    BuyPackageData buyData = btn.GetComponent<BuyPackageData>();

		UniPlug.CUniPlug.DebugLog("---- buyData.storeIdx : " + buyData.StoreIdx);
		UniPlug.CUniPlug.DebugLog("==== buyData.BuyValue : " + buyData.BuyValue);

	    int BuyValue = System.Convert.ToInt32(buyData.BuyValue);

		// When assets are short, the click does nothing here and no request is sent.
		if(CBuyManager.Instance.checkEnoughAsset((CBuyManager.BUYTYPE)buyData.BuyType, BuyValue) == true) {
			UniPlug.CUniPlug.DebugLog("- eventIdx : " + buyData.EventIdx);
			UniPlug.CUniPlug.DebugLog("- storeIdx : " + buyData.StoreIdx);
			UniPlug.CUniPlug.DebugLog("- buyType : " + buyData.BuyType);
			UniPlug.CUniPlug.DebugLog("- buyValue : " + BuyValue);

			// server protocol
			CBuyManager.Instance.BuyBoostItem(buyData.EventIdx, buyData.StoreIdx, m_nItemType, buyData.BuyType, BuyValue, OnBuyBoostItem);
		}

	}

	public void OnBuyBoostItem(int retCode, int type) {
		// Only return code 1 counts as success; any other code leaves the popup open.
		if(retCode == 1) {
			
			UniPlug.CUniPlug.DebugLog("success");
			if(cb != null) {
				cb(m_nItemType);
			}
			Hide();
		}
	}
}
