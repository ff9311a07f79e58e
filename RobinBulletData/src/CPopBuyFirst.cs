/*
 * Shows the first-purchase package popup. onInit caches the scroll view and grid, wires the close
 * button, and requests static event data of kind 1. The reply drives initializeShopUI, which takes
 * the first matching event and creates one BuyFirstItem row under the grid for each package in the
 * AOS store list. Each row is filled from its matching event entry and the product dictionary. A
 * click sends BuyPackage, and a true result shows a completion alert and hides the popup.
 */
using UnityEngine;
using SimpleJSON;

public class CPopBuyFirst : CPopupManager.CPopupBase {

	private UIScrollView	m_ScrollView;
	private UIGrid			m_Grid;
	/// <summary>
	/// setItemData sets this when any product is priced in KRW, and it is read only after all rows
	/// are built.
	/// </summary>
	private bool m_bTexDesc;
	// constructor

	public CPopBuyFirst() {
		UniPlug.CUniPlug.DebugLog("생성자 ======");
		Init("BP2UI/Prefabs/PopBuyFirst");
		m_bTexDesc = false;
	}

	override protected void onInit() {
		UniPlug.CUniPlug.DebugLog("onInit function call");
		
		m_ScrollView = UniPlug.CUniPlug.FindObject("Scroll View",m_goWindow).GetComponent<UIScrollView>();
		m_Grid = UniPlug.CUniPlug.FindObject("Grid",m_ScrollView.gameObject).GetComponent<UIGrid>();
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);

		CConnectingIndicator.Instance.Show(0.5f);
		BP2Net.Instance.getStaticEvent(1, 0, OnGetEventData);
	
		base.onInit();
	}
	void OnGetEventData(int retCode, JSONArray events) {
		CConnectingIndicator.Instance.Hide();
		initializeShopUI(events);
	}

	void initializeShopUI(JSONArray events) {

		string strStoreIndex = string.Empty;

		// The same "AOS" key selects both the static package list and the event store list.
		strStoreIndex = "AOS";
		
		JSONArray 	staticPackArray = BP2Net.Instance.baseData["static_tbl_store"]["package"][0][strStoreIndex].AsArray;
		JSONArray	eventNode = BP2NetUser.getEventNode(events, 1, 0);
		
		// Only the first event is used; when it is missing, no rows are created, though the
		// tax-label check still runs.
		JSONNode firstPackNode = eventNode[0];
		if(firstPackNode != null) {
			ulong eventIdx = firstPackNode["idx"].AsUInt64;
			JSONNode eventStoreNode = firstPackNode["storeData"];
			
			JSONArray currentStoreArray = eventStoreNode[strStoreIndex].AsArray;
			// set items 
			foreach (JSONNode staticPackNode in staticPackArray) {
				
				
				JSONNode eventPackNode = null;

				// Every static package gets a row, even without a matching event entry; such rows
				// keep the prefab's defaults because setItemData returns early.
				GameObject go = (GameObject) Object.Instantiate(Resources.Load("BP2UI/prefabs/BuyFirstItem"));
				go.SetActive(true);
				
				// find node in event... 
				foreach (JSONNode childEventNode in currentStoreArray) 
				{
					if(staticPackNode["idx"].AsInt == childEventNode["idx"].AsInt) {
						eventPackNode = childEventNode;
						break;
					}
				}	

				// All rows carry the index of the one event taken above.
				go.GetComponent<BuyPackageData>().EventIdx = eventIdx;

				setItemData(staticPackNode,eventPackNode,go);

				go.transform.localPosition = Vector3.zero;
				m_Grid.AddChild(go.transform);
				go.transform.localScale = Vector3.one;

				go.GetComponent<UIButton>().AddOnClick( new EventDelegate.Callback(OnClickBuyItem) );
			}
			// The grid is laid out once, after all rows are added.
			m_Grid.Reposition();
		}
		UniPlug.CUniPlug.DebugLog("====text desc : " + m_bTexDesc);
		if(m_bTexDesc)
			m_goWindow.transform.Find("01_DescLayer/LblTexDesc").gameObject.SetActive(true);
	}

	void setItemData(JSONNode node, JSONNode eventNode, GameObject objItem)
	{
		if(eventNode == null)
		{
			return;
		}
		
		int storeIdx    = node["idx"].AsInt;

		int boostAmount = node["amount"].AsInt;
		int buyType     = node["buyType"].AsInt;

		int eventAmount = eventNode["eventAmount"].AsInt;
		int eventBonusAmount = eventNode["eventBonusAmount"].AsInt;

		objItem.transform.Find("ImgItem").GetComponent<UISprite>().spriteName = node["imageIndex"];
		objItem.transform.Find("ImgItem").GetComponent<UISprite>().MakePixelPerfect();
		
		// For example, a bonus of 500 shows as "+ 500".
		objItem.transform.Find("LblAddAmout").GetComponent<UILabel>().text = string.Format("+ {0:#,###0}", eventBonusAmount);
		objItem.transform.Find("LblOriginAmount").GetComponent<UILabel>().text = string.Format("{0:#,###0}", boostAmount);

		objItem.transform.Find("LblOriginAmount/IconType").GetComponent<UISprite>().spriteName = "icon_jewel02";
		objItem.transform.Find("LblEventAmount").GetComponent<UILabel>().text = string.Format("{0:#,###0}", eventAmount);
		objItem.transform.Find("LblEventAmount/IconType").GetComponent<UISprite>().spriteName = "icon_jewel02";
		
		objItem.GetComponent<BuyPackageData>().StoreIdx = storeIdx;
		objItem.GetComponent<BuyPackageData>().BuyType = buyType;
		
		
		string productCode = node["productCode"];

		BP2NetUser.ProductInfo info = null;
		// Name, price, ProductID and BuyValue are set only when the product code is in the
		// dictionary.
		if(BP2NetUser.Instance.productDictionary.TryGetValue(productCode, out info)){
			// The name key gets the language postfix, so each language reads its own name field
			// from the node.
			objItem.transform.Find("LblName").GetComponent<UILabel>().text = node["name"+BP2NetUser.Instance.LanguagePostfix];
			objItem.transform.Find("CostBG/LblCost").GetComponent<UILabel>().text = info.ProductCost;
			objItem.transform.Find("CostBG/LblCost").GetComponent<UILabel>().spacingX = 2;

			if(info.ProductCurrencyCode =="KRW")
			{
				m_bTexDesc = true;
			}
			objItem.GetComponent<BuyPackageData>().ProductID = productCode;
			objItem.GetComponent<BuyPackageData>().BuyValue = info.ProductCost;
		}
	}

	public override void OnUpdate() {
		
	}


	override protected void onShow() {
		UniPlug.CUniPlug.DebugLog("====OnShow()");
		base.onShow();
	}

	override protected void onHide() {
		base.onHide();
	}


	void OnClickBuyItem()
	{
		UniPlug.CUniPlug.DebugLog("첫구매 아이템 클릭!");
		UIButton btn = UIButton.current;
		GameObject go = btn.gameObject;
		
		// The row's event index, store index and product ID go to the purchase.
		CBuyManager.Instance.BuyPackage(go.GetComponent<BuyPackageData>().EventIdx, go.GetComponent<BuyPackageData>().StoreIdx, go.GetComponent<BuyPackageData>().ProductID, OnPurchaseComplete);
	}

	void OnPurchaseComplete(bool result)
	{
		// A false result leaves the popup open with no alert.
		if(result)
		{
			CPopupManager.Instance.ShowAlert( Localization.Get("TITLE_NOTIFICATION"), Localization.Get("PAY_COMPLETE") );
			Hide();
		}
	}
}
