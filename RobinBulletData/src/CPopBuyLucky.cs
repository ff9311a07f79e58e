/*
 * Builds a store popup that lists one randomly chosen offer per orderBy group and runs a confirm,
 * buy and refresh sequence for the clicked offer. The constructor loads the prefab, sets the title
 * from type, then fills the grid from the store table's st_7 section, subsection stsub_ plus type.
 * A click checks purchaseEnabled and the asset balance, then opens a CAlert that carries the item
 * data. Confirming it calls BuyStoreItem, whose success code starts a user-data refresh. If that
 * refresh also succeeds, a completion alert is shown and UpdateMainMenuUI is sent to the caller
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;

/// <summary>
/// Store popup that shows one random offer from each orderBy group. Type 0 uses the normal title
/// and any other value uses the pet title.
/// </summary>
public class CPopBuyLucky : CPopupManager.CPopupBase
{
    UIScrollView _scrollView;
    UIGrid _uiGrid;
    GameObject _caller;
    /// <summary>
    /// Selects both the title text and the store subsection, and is also passed to each row's
    /// setStoreInfo.
    /// </summary>
    int nType;

    public CPopBuyLucky(GameObject caller, int type)
    {
        CUniPlug.DebugLog("생성자 ======");
        Init("BP2UI/Prefabs/PopBuyLucky");
        _caller = caller;
        nType = type;
        string msg = nType == 0 ? Localization.Get("TITLE_LBL_BUYLUCKY") : Localization.Get("TITLE_LBL_BUYLUCKY_PET");
        popup.transform.Find("BGPanel/Title/Label").GetComponent<UILabel>().text = msg;
        // Rows are added to _uiGrid, which is assigned in onInit, so the grid must already be
        // found when this runs.
        initializeShopUI();
    }

    protected override void onInit()
    {
        CUniPlug.DebugLog("onInit function call");
		_scrollView = CUniPlug.FindObject("Scroll View",popup).GetComponent<UIScrollView>();
		_uiGrid = CUniPlug.FindObject("Grid",_scrollView.gameObject).GetComponent<UIGrid>();
		popup.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
        base.onInit();	
    }

    void initializeShopUI()
    {
        // The key is built from nType, so type 3 reads stsub_3.
        JSONArray dataArray = BP2Net.Instance.baseData["static_tbl_store"]["st_7"]["stsub_" + nType].AsArray;

        CUniPlug.DebugLog("nType : " + nType);

        // One bucket each for orderBy values 1, 2 and 3, while l4 collects every other value.
        List<JSONNode> l1 = new List<JSONNode>();
        List<JSONNode> l2 = new List<JSONNode>();
        List<JSONNode> l3 = new List<JSONNode>();
        List<JSONNode> l4 = new List<JSONNode>();

        foreach (JSONNode res in dataArray)
        {
            if (res["orderBy"].AsInt == 1)
            {
                l1.Add(res);
            }
            else if (res["orderBy"].AsInt == 2)
            {
                l2.Add(res);
            }
            else if (res["orderBy"].AsInt == 3)
            {
                l3.Add(res);
            }
            else
            {
                l4.Add(res);
            }
        }

        // Holds at most four offers, in group order 1, 2, 3, then the rest.
        List<JSONNode> randomList = new List<JSONNode>();

        if(l1.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index always lies inside
            // the list.
            int randomIndex = Random.Range(0, l1.Count);
            randomList.Add(l1[randomIndex]);
        }

        if(l2.Count > 0)
        {
            int randomIndex = Random.Range(0, l2.Count);
            randomList.Add(l2[randomIndex]);
        }

        if(l3.Count > 0)
        {
            int randomIndex = Random.Range(0, l3.Count);
            randomList.Add(l3[randomIndex]);
        }

        if(l4.Count > 0)
        {
            int randomIndex = Random.Range(0, l4.Count);
            randomList.Add(l4[randomIndex]);
        }

        if ( randomList.Count > 0 )
        {
            CUniPlug.DebugLog("==== 아이템 카운트 : " + randomList.Count);

            // Numbering follows group order and skips empty groups. If group 2 is empty, the group
            // 3 offer is shown as 2.
            int num = 1;
            foreach (JSONNode res in randomList)
            {
                GameObject obj = (GameObject)Object.Instantiate(Resources.Load("BP2UI/prefabs/BuyLuckyItem"));
                obj.SetActive(true);
                // The row component keeps the offer's price, buy type and store index, which
                // OnClickBuyItem later reads back from the clicked row.
                obj.GetComponent<BuyLuckyData>().setStoreInfo(res, nType);
                obj.transform.Find("Number").GetComponent<UILabel>().text = num + "";
                obj.transform.localPosition = Vector3.zero;
                _uiGrid.AddChild(obj.transform);
                // The scale is set after AddChild reparents the row, so its final scale under the
                // grid is one.
                obj.transform.localScale = Vector3.one;

                // The same handler is attached to every row, and it tells rows apart through
                // UIButton.current.
                obj.GetComponent<UIButton>().AddOnClick(OnClickBuyItem);
                num++;
            }
        }
    }

    public override void OnUpdate() { }
    protected override void onShow()
    {
        CUniPlug.DebugLog("====OnShow()");
		base.onShow();
		
		// The open is logged each time the popup is shown, after the base class shows it.
		BP2Net.Instance.collectLogData ( LogDataType.LOGTYPE_OPEN, LogDataIndex.LOG_POPUP_BUYLUCKY );
    }
    protected override void onHide()
    {
        if (CMainMenu.instance != null) CMainMenu.instance.UpdateMainImage();
        base.onHide();
    }

    void OnClickBuyItem()
    {
        CUniPlug.DebugLog("행운 구매 아이템 클릭");

        // UIButton.current is the button whose click is being handled, so its BuyLuckyData
        // identifies which offer was chosen.
        UIButton btn = UIButton.current;
        GameObject obj = btn.gameObject;
        BuyLuckyData data = obj.GetComponent<BuyLuckyData>();
        // A disabled offer shows the max-level notice instead of a confirmation.
        if ( data.purchaseEnabled )
        {
            if (CBuyManager.Instance.checkEnoughAsset((CBuyManager.BUYTYPE)data.BuyType, data.BuyValue) == true)
            {
                string assetName = string.Empty;
                string valueStr = string.Empty;
                string alertContent = string.Empty;
                // BuyType 2 means jewels and 1 means gold. Any other type leaves the icon and
                // price text empty.
                if (data.BuyType == (int)CBuyManager.BUYTYPE.JEWEL)
                {
                    assetName = "icon_jewel";
                    valueStr = string.Format(Localization.Get("STORE_LBL_JEWEL"), data.BuyValue);
                }
                else if (data.BuyType == (int)CBuyManager.BUYTYPE.GOLD)
                {
                    assetName = "icon_gold";
                    valueStr = string.Format(Localization.Get("STORE_LBL_GOLD"), data.BuyValue);
                }

                // The first argument is the formatted price and the second is the item name, so a
                // jewel offer fills in the jewel price text and then the offer's name.
                alertContent = string.Format(Localization.Get("STORE_LBL_PURCHASE"), valueStr, data.name);
                CAlert dlg = new CAlert();
                dlg.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_BUY, assetName, data.BuyValue);
                // The item data travels with the dialog and is read back in OnCBPurchase.
                dlg.setExtra("data", data);
                dlg.OnSuccess += OnCBPurchase;
                dlg.Show(Localization.Get("TITLE_LBL_STORE"), alertContent);
                dlg = null;
            }
        }
        else
        {
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("LBL_NOT_BUY_REASON_MAXLEVEL"));
        }
    }

    public void OnCBPurchase(CAlert obj)
    {
        // Unsubscribes so this dialog triggers the purchase only once.
        obj.OnSuccess -= OnCBPurchase;

        BuyLuckyData data = (BuyLuckyData)obj.getExtra("data");

        // These values are read from the row component when the dialog is confirmed, so they are
        // the ones set by setStoreInfo.
        int nSIdx = data.StoreIdx;
        int btype = data.BuyType;
        int bVal = data.BuyValue;

        CUniPlug.DebugLog("구매 요청하기!!!");
        CBuyManager.Instance.BuyStoreItem(0, nSIdx, btype, bVal, OnCompletePurchase);
    }

    public void OnCompletePurchase(int argCode)
    {
        // Code 1 means success, and only then is player data reloaded. The connecting indicator is
        // hidden on either result.
        if (argCode == 1)
        {
            // OnRefreshComplete runs when the refresh answers, and the popup itself stays open
            // throughout.
            BP2Net.Instance.RefreshUserData(-1, OnRefreshComplete);
        }
        else
        {
            CUniPlug.DebugLog("실패!!!");
        }

        CConnectingIndicator.Instance.HideAll();
    }

    private void OnRefreshComplete(int code)
    {
        if (code == 1)
        {
            // Shown only when the refresh returns 1. Any other code ends the purchase with no
            // message.
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("BP_LBL_COMPLETE_BUY"));
            // The caller must handle UpdateMainMenuUI. SendMessage logs an error when no receiver
            // has it.
            _caller.SendMessage("UpdateMainMenuUI");
        }
    }
}
