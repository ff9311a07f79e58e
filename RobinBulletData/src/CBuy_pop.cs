using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;


public class CBuy_pop : CPopupManager.CPopupBase
{
    public class ProductItem
    {
        public GameObject goRoot;
        public UISprite spriteBG;
        public UILabel lblBuyCost;
        public UISprite spriteBuyType;
        public UILabel lblAmount;
        public UISprite spriteProduct;
        public UIButton btnProduct;

        private GameObject m_lblBonus;
        private UISprite spriteLabel;

        public ulong EventIdx = 0;

        
        public int itemType = 0;
        public int productCode;
        public string name;
        public int buyType;
        public int buyCost;
        public int order { get; private set; }

        public int eventType = 0;
        public int eventCost = -1;
        public int eventAmount = 0;

        public JSONNode data;

        public ProductItem(JSONNode node)
        {
            goRoot = (GameObject)Object.Instantiate(Resources.Load("BP2UI/prefabs/ProductItem"));
            goRoot.SetActive(true);

            spriteBG = goRoot.transform.Find("Background").GetComponent<UISprite>();
            m_lblBonus = goRoot.transform.Find("Bonus").gameObject;
            lblBuyCost = goRoot.transform.Find("Btn_Buy/BuyCost").gameObject.GetComponent<UILabel>();
            spriteBuyType = goRoot.transform.Find("Btn_Buy/Icon").gameObject.GetComponent<UISprite>();
            spriteProduct = goRoot.transform.Find("Item_Img").gameObject.GetComponent<UISprite>();
            lblAmount = goRoot.transform.Find("Amount").gameObject.GetComponent<UILabel>();
            btnProduct = goRoot.transform.Find("Btn_Buy").GetComponent<UIButton>();
            spriteLabel = goRoot.transform.Find("ImgLabel").GetComponent<UISprite>();

            productCode = node["idx"].AsInt;
            name = node["name" + BP2NetUser.Instance.LanguagePostfix];
            itemType = node["itemType"].AsInt;

            buyType = node["buyType"].AsInt;
            order = node["orderBy"].AsInt;
            data = node;

            spriteProduct.spriteName = node["imageIndex"];
            spriteProduct.MakePixelPerfect();

            if (node["flagIndex"] != "DEFAULT")
                setFlagIdx(node["flagIndex"]);

            if (buyType == (int) CBuyManager.BUYTYPE.GOLD)
            {
                spriteBuyType.spriteName = "icon_gold";
                spriteBuyType.MakePixelPerfect();
                buyCost = node["buyValue"].AsInt;
                lblBuyCost.text = string.Format("{0:#,###0}", buyCost);
            }
            else if (buyType == (int) CBuyManager.BUYTYPE.JEWEL)
            {
                spriteBuyType.spriteName = "icon_jewel";
                spriteBuyType.MakePixelPerfect();
                buyCost = node["buyValue"].AsInt;
                lblBuyCost.text = string.Format("{0:#,###0}", buyCost);
            }
            else if (buyType == (int) CBuyManager.BUYTYPE.CREDIT)
            {
                spriteBuyType.gameObject.SetActive(false);
                lblBuyCost.text = string.Format("{0:#,##0.##}", node["buyValue"].AsFloat);

                /// hide spritebuytype의 offset을 역적용해주어 항상 중앙에 맞추고자 함.
                Vector3 pos = lblBuyCost.transform.localPosition;
                lblBuyCost.transform.localPosition = new Vector3(pos.x - 16, pos.y, pos.z);
                lblBuyCost.spacingX = 2;
            }
        }

        public void setBonus(string strBonus)
        {
            m_lblBonus.SetActive(true);
            m_lblBonus.GetComponent<UILabel>().text = strBonus;
        }

        public void setFlagIdx(string strFlagIndex)
        {
            spriteLabel.gameObject.SetActive(true);
            if (strFlagIndex.CompareTo("BEST") == 0)
            {
                spriteLabel.spriteName = "rabel_best";
            }
            else if (strFlagIndex.CompareTo("EVENT") == 0)
            {
                spriteLabel.spriteName = "rabel_event";
            }
            else if (strFlagIndex.CompareTo("NEW") == 0)
            {
                spriteLabel.spriteName = "rabel_new";
            }
            else if (strFlagIndex.CompareTo("SALE") == 0)
            {
                spriteLabel.spriteName = "rabel_sale";
            }
            else
            {
                spriteLabel.gameObject.SetActive(false);
            }
        }

        public void setEvent(ulong eventIndex, JSONNode eventNode)
        {
            if (eventNode == null) {
                return;
            }
            
            if(this.EventIdx > 0) {
                return;
            }

            this.EventIdx = eventIndex;

            if (buyType == (int) CBuyManager.BUYTYPE.GOLD) {
                // 골드 : 골드 / 자수정 / 카카오
                // 자수정 : 골드 / 자수정        
                if(eventNode["discountPrice"] != null) {
                    makeDiscountEvent(eventNode);
                }
              
                if(eventNode["eventAmount"] != null) {
                    makePlusEvent(eventNode);
                }
            } else if (buyType == (int) CBuyManager.BUYTYPE.JEWEL) {
                // 자수정 : 골드 / 자수정
                if(eventNode["discountPrice"] != null) {
                    makeDiscountEvent(eventNode);
                }

                if(eventNode["eventAmount"] != null) {
                    makePlusEvent(eventNode);
                }
            } else if (buyType == (int) CBuyManager.BUYTYPE.CREDIT) {
                // 카카오: 카카오
                if(eventNode["eventAmount"] != null) {
                    makePlusEvent(eventNode);
                }
            }
        }
       
        private void makePlusEvent(JSONNode eventNode)
        {
            eventType = 1;
            eventAmount = eventNode["eventAmount"].AsInt;

            CUniPlug.DebugLog("==== itemType : " + itemType);
            if(itemType != 1) {      // 자수정, 카카오는 보너스 문구 대신
                goRoot.transform.Find("LblEventAmount").gameObject.SetActive(true);
                goRoot.transform.Find("LblEventAmount").GetComponent<UILabel>().text = string.Format("{0:#,###0}", eventNode["eventAmount"].AsInt);

                goRoot.transform.Find("line_discount").gameObject.SetActive(true);      // 이벤트 전 금액에 선
                goRoot.transform.Find("Arrow").gameObject.SetActive(true);

                // 수량 한줄로 나타낼 수 있도록 위치 이동
                int int_length = goRoot.transform.Find("Amount").GetComponent<UILabel>().text.Length - 2;

                Vector3 vec_normal = lblAmount.gameObject.transform.localPosition;
                Vector3 vec_event = goRoot.transform.Find("LblEventAmount").localPosition;
                lblAmount.gameObject.transform.localPosition = new Vector3(vec_event.x - 75.0f - (int_length * 15.0f), vec_normal.y, vec_normal.z);
            } else {
                goRoot.transform.Find("LblEventAmount").gameObject.SetActive(true);
                goRoot.transform.Find("LblEventAmount").GetComponent<UILabel>().text = string.Format("{0:#,###0}", eventNode["eventAmount"].AsInt);

                goRoot.transform.Find("line_discount").gameObject.SetActive(true);      // 이벤트 전 금액에 선
                goRoot.transform.Find("Arrow").gameObject.SetActive(true);

                Vector3 vec_event = goRoot.transform.Find("LblEventAmount").localPosition;
                goRoot.transform.Find("LblEventAmount").localPosition = new Vector3(vec_event.x - 2.0f, vec_event.y, vec_event.z);
                
                goRoot.transform.Find("Amount").GetComponent<UILabel>().fontSize = 22;

                 // 수량 한줄로 나타낼 수 있도록 위치 이동
                int int_length = goRoot.transform.Find("Amount").GetComponent<UILabel>().text.Length - 2;

                Vector3 vec_normal = lblAmount.gameObject.transform.localPosition;
                lblAmount.gameObject.transform.localPosition = new Vector3(vec_event.x - 58.0f - (int_length * 15.0f), vec_normal.y, vec_normal.z);
            }
            setFlagIdx("EVENT");
        }

        private void makeDiscountEvent(JSONNode eventNode)
        {
            eventType = 2;
            lblBuyCost.text = string.Format("{0:#,###0}", eventNode["discountPrice"].AsInt);
            eventCost = eventNode["discountPrice"].AsInt;
            setFlagIdx("SALE");
        }
    }

    public enum TAB_TYPE : int
    {
        LARBA = 0,
        GOLD,
        JEWEL
    };

    public GameObject Btn_Jewelry;
    public GameObject Btn_Gold;
    public GameObject Btn_Larva;

    public UIScrollView scrollLarva;
    public UIScrollView scrollGold;
    public UIScrollView scrollJewel;

    public UIGrid goGridLarva;
    public UIGrid goGridGold;
    public UIGrid goGridJewel;

    private List<ProductItem> larvaList = new List<ProductItem>();
    private List<ProductItem> goldList = new List<ProductItem>();
    private List<ProductItem> jewelList = new List<ProductItem>();

    public GameObject panelSpecialMatch;
    public GameObject Close_Blink;

    private TAB_TYPE currentTab = TAB_TYPE.LARBA;

    private bool m_bTexDesc;
    /// 구매창 생성
    public CBuy_pop()
    {
        // Create Window
        Init("BP2UI/Prefabs/Buy_pop");
    }

    protected override void onInit()
    {
        base.onInit();

        m_bTexDesc = false;

        Transform anchorTransform = m_goWindow.transform.Find("AnchorTop");

        this.Btn_Jewelry = anchorTransform.Find("Btn_Jewelry").gameObject;
        this.Btn_Jewelry.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_Jewelry));

        this.Btn_Gold = anchorTransform.Find("Btn_Gold").gameObject;
        this.Btn_Gold.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_Gold));

        this.Btn_Larva = anchorTransform.Find("Btn_Larva").gameObject;
        this.Btn_Larva.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_Larva));

        anchorTransform.Find("BGPanel").Find("Title").Find("BtnClose").gameObject.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);
        anchorTransform.Find("BtnBack").GetComponent<UIButton>().AddOnClick(onClickBtnBack);
        
        panelSpecialMatch = anchorTransform.Find("SpecialMatch").gameObject;

        anchorTransform = m_goWindow.transform;

        scrollLarva = anchorTransform.Find("LarvaScroll").gameObject.GetComponent<UIScrollView>();
        scrollGold = anchorTransform.Find("GoldScroll").gameObject.GetComponent<UIScrollView>();
        scrollJewel = anchorTransform.Find("JewelScroll").gameObject.GetComponent<UIScrollView>();

        goGridLarva = scrollLarva.transform.Find("Grid").gameObject.GetComponent<UIGrid>();
        goGridGold = scrollGold.transform.Find("Grid").gameObject.GetComponent<UIGrid>();
        goGridJewel = scrollJewel.transform.Find("Grid").gameObject.GetComponent<UIGrid>();
        
        CConnectingIndicator.Instance.Show(0.5f);
        BP2Net.Instance.getStaticEvent(0, -1, OnGetEventData);
    }

    private void OnGetEventData(int retCode, JSONArray events)
    {
        CConnectingIndicator.Instance.Hide();
        
        initializeShopUI(events);
    }

    public void Show(TAB_TYPE defaultTab)
    {
        currentTab = defaultTab;

        if(currentTab == TAB_TYPE.JEWEL) {
            this.Btn_Jewelry.GetComponent<UIToggle>().value = true;
            onClick_Jewelry();
        } else if(currentTab == TAB_TYPE.GOLD) {
            this.Btn_Gold.GetComponent<UIToggle>().value = true;
            onClick_Gold();
        } else if (currentTab == TAB_TYPE.LARBA) {
            if (this.Btn_Larva != null)
            {
                if (this.Btn_Larva.GetComponent<UIToggle>() != null)
                    this.Btn_Larva.GetComponent<UIToggle>().value = true;
                else
                    CUniPlug.DebugLog("btn_larva uitoggle is null");
            }
            else
                CUniPlug.DebugLog("btn_larva is null");

            onClick_Larva();
        }

        Show();
    }

    protected override void onShow()
    {
        base.onShow();
    }

    private void initializeShopUI(JSONArray events)
    {
        // 이벤트
        JSONArray evtGrid = BP2NetUser.getEventNode(events, 0, 2);                
        // 유충
        JSONArray m_larvaObj =  BP2Net.Instance.baseData["static_tbl_store"]["larva"].AsArray;
        foreach(JSONNode node in m_larvaObj) {
            int nType = node["type"].AsInt;
            if( nType < 0 || nType > 1) continue;

            ProductItem productItem = new ProductItem(node);
			CUniPlug.DebugLog("product = " + productItem.productCode);
            productItem.btnProduct.AddOnClick(onClickBuyLarva);

            productItem.lblAmount.text = string.Format("{0:#,###0}", node["amount"].AsInt);

            if(evtGrid != null) {
                foreach (JSONNode eventNode in evtGrid)
                {
                    JSONNode storeNode = eventNode["storeData"];
                    if(storeNode == null) {
                        continue;
                    }
                    foreach (JSONNode tempNode in storeNode.AsArray)
                    {
                        if(node["idx"].AsInt == tempNode["idx"].AsInt) {
                            productItem.setEvent(eventNode["idx"].AsUInt64, tempNode);
                            break;
                        }
                    }
                }
            }

            int tmpBonus = getBonus(m_larvaObj[0], node);
            if(productItem.eventType == 1) {
                tmpBonus = tmpBonus + (productItem.eventAmount - node["amount"].AsInt);
            }
            if(tmpBonus > 0)
                productItem.setBonus(string.Format("+ {0:#,###0}", tmpBonus));
            
            goGridLarva.AddChild(productItem.goRoot.transform);
            productItem.goRoot.transform.localScale = Vector3.one;

            larvaList.Add(productItem);
        }
        
        goGridLarva.Reposition();
        scrollLarva.ResetPosition();
        // 유충

        // 골드

        ProductItem tmpProduct = null;
        evtGrid = BP2NetUser.getEventNode(events, 0, 1);
        JSONArray m_goldObj = BP2Net.Instance.baseData["static_tbl_store"]["gold"].AsArray;

        foreach(JSONNode node in m_goldObj) {
            int nType = node["type"].AsInt;
            if( nType < 0 || nType > 1) continue;

            ProductItem productItem = new ProductItem(node);
            productItem.btnProduct.AddOnClick(onClickBuyGold);

            productItem.lblAmount.text = string.Format("{0:#,###0}", node["amount"].AsInt);

            if(evtGrid != null) {
                foreach (JSONNode eventNode in evtGrid)
                {
                    JSONNode storeNode = eventNode["storeData"];
                    if(storeNode == null) {
                        continue;
                    }
                    foreach (JSONNode tempNode in storeNode.AsArray)
                    {
                        if(node["idx"].AsInt == tempNode["idx"].AsInt) {
                            productItem.setEvent(eventNode["idx"].AsUInt64, tempNode);
                            break;
                        }
                    }
                }
            }
            int tmpBonus = getBonus(m_goldObj[0], node);
            if(productItem.eventType == 1) {
                tmpBonus = tmpBonus + (productItem.eventAmount - node["amount"].AsInt);
            }
            if(tmpBonus > 0)
                productItem.setBonus(string.Format("+ {0:#,###0}", tmpBonus));

            goGridGold.AddChild(productItem.goRoot.transform);
            productItem.goRoot.transform.localScale = Vector3.one;

            goldList.Add(productItem);
        }

        goGridGold.Reposition();
        scrollGold.ResetPosition();
        // 골드

        goldList.Sort(delegate (ProductItem x, ProductItem y) {
            if(x.order < y.order) {
                return -1;
            }else if(x.order > y.order) {
                return 1;
            }

            return 0;
        });
        
        string tmpOSType = string.Empty;

#if UNITY_ANDROID
        tmpOSType = "AOS";
#elif UNITY_IOS
        tmpOSType = "IOS";
#endif
        
        evtGrid = BP2NetUser.getEventNode(events, 0, 0);
        JSONArray m_jewelObj = BP2Net.Instance.baseData["static_tbl_store"]["jewel"][tmpOSType].AsArray; // 아이템 정보
        foreach(JSONNode node in m_jewelObj) {
            int nType = node["type"].AsInt;
            if( nType < 0 || nType > 1) continue;

            ProductItem productItem = new ProductItem(node);

            productItem.lblAmount.text = string.Format("{0:#,###0}", node["amount"].AsInt);

            string productCode = node["productCode"];

            BP2NetUser.ProductInfo productInfo = null;
            if(BP2NetUser.Instance.productDictionary.TryGetValue(productCode, out productInfo))
            {
                productItem.setBonus(node["name" + BP2NetUser.Instance.LanguagePostfix]);
                productItem.lblBuyCost.text = productInfo.ProductCost;

                productItem.spriteBuyType.gameObject.SetActive(false);

                if(productInfo.ProductCurrencyCode == "KRW") 
                    m_bTexDesc = true;
            }

            productItem.btnProduct.AddOnClick(onClickBuyJewel);

            if(evtGrid != null) {
                foreach (JSONNode eventNode in evtGrid)
                {
                    JSONNode storeNode = eventNode["storeData"];
                    if(storeNode == null) {
                        continue;
                    }
                    JSONArray tempArray = storeNode[tmpOSType].AsArray;
                    foreach (JSONNode tempNode in tempArray)
                    {
                        if(node["idx"].AsInt == tempNode["idx"].AsInt) {
                            productItem.setEvent(eventNode["idx"].AsUInt64, tempNode);
                            break;
                        }
                    }
                }
            }

            goGridJewel.AddChild(productItem.goRoot.transform);
            productItem.goRoot.transform.localScale = Vector3.one;

            jewelList.Add(productItem);
        }
        
        goGridJewel.Reposition();
        scrollJewel.ResetPosition();

        jewelList.Sort(delegate (ProductItem x, ProductItem y) {
            if(x.order < y.order) {
                return -1;
            }else if(x.order > y.order) {
                return 1;
            }

            return 0;
        });

        // 스페셜 매치권
        // 골드, 자수정 (1, 2)
        UILabel lblTicketName = panelSpecialMatch.transform.Find("Name").GetComponent<UILabel>();
        JSONNode tmpSpecialMatchObj = BP2Net.Instance.baseData["static_tbl_store"]["specialmatch"][1];
        lblTicketName.text = tmpSpecialMatchObj["name" + BP2NetUser.Instance.LanguagePostfix];

        UILabel lblTicketAmount = panelSpecialMatch.transform.Find("Amount").GetComponent<UILabel>();
        lblTicketAmount.text = tmpSpecialMatchObj["amount"];

        int nTicketCost = tmpSpecialMatchObj["buyValue"].AsInt;

        GameObject goTicketBuy = panelSpecialMatch.transform.Find("Btn_Buy").gameObject;
        UISprite spriteTicketType = goTicketBuy.transform.Find("Icon").GetComponent<UISprite>();
        spriteTicketType.spriteName = "icon_jewel";
        UILabel lblTicketCost = goTicketBuy.transform.Find("BuyCost").GetComponent<UILabel>();
        lblTicketCost.text = string.Format("{0:#,###0}", nTicketCost);

        goTicketBuy.GetComponent<UIButton>().AddOnClick(OnClickBuySpecialMatchTicket);

        if(currentTab == TAB_TYPE.JEWEL) {
            if(m_bTexDesc == true) {
                m_goWindow.transform.Find("AnchorTop/LblTexDesc").gameObject.SetActive(m_bTexDesc);
            }
        }
    }

    public void onClick_Larva()
    {
        currentTab = TAB_TYPE.LARBA;

        this.Btn_Larva.GetComponent<UIToggle>().value = true;
        this.Btn_Gold.GetComponent<UIToggle>().value = false;
        this.Btn_Jewelry.GetComponent<UIToggle>().value = false;

        scrollGold.gameObject.SetActive(false);
        scrollJewel.gameObject.SetActive(false);

        scrollLarva.gameObject.SetActive(true);

        if(m_bTexDesc) {
            m_goWindow.transform.Find("AnchorTop/LblTexDesc").gameObject.SetActive(false);
        }

        goGridLarva.Reposition();
        scrollLarva.ResetPosition();
    }

    public void onClick_Gold()
    {
        currentTab = TAB_TYPE.GOLD;

        this.Btn_Gold.GetComponent<UIToggle>().value = true;
        this.Btn_Larva.GetComponent<UIToggle>().value = false;
        this.Btn_Jewelry.GetComponent<UIToggle>().value = false;

        scrollLarva.gameObject.SetActive(false);
        scrollJewel.gameObject.SetActive(false);

        scrollGold.gameObject.SetActive(true);

        if(m_bTexDesc) {
            m_goWindow.transform.Find("AnchorTop/LblTexDesc").gameObject.SetActive(false);
        }

        goGridGold.Reposition();
        scrollGold.ResetPosition();
    }

    public void onClick_Jewelry()
    {
        currentTab = TAB_TYPE.JEWEL;

        this.Btn_Jewelry.GetComponent<UIToggle>().value = true;
        this.Btn_Gold.GetComponent<UIToggle>().value = false;
        this.Btn_Larva.GetComponent<UIToggle>().value = false;
  
        scrollGold.gameObject.SetActive(false);
        scrollLarva.gameObject.SetActive(false);

        scrollJewel.gameObject.SetActive(true);

        if(m_bTexDesc) {
            m_goWindow.transform.Find("AnchorTop/LblTexDesc").gameObject.SetActive(m_bTexDesc);
        }

        goGridJewel.Reposition();
        scrollJewel.ResetPosition();
    }

    public void onClickBtnBack()
    {
        Hide();
    }

    public void onClickBuyLarva()
    {
        ProductItem item = null;
        foreach(ProductItem product in larvaList)
        {
            if(product.btnProduct == UIButton.current) {
                item = product;
                break;
            }
        }

        if(item == null) {
            return;
        }

        CBuyManager.Instance.BuyProduct(item, this, OnBuyProduct);
    }

    public void OnBuyProduct(int retCode, ProductItem item)
    {
        if(retCode == 1)
        {
            CPopupManager.Instance.ShowAlert(string.Empty, Localization.Get("BP_LBL_COMPLETE_BUY"));
        }
        else
            CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
    }

    public void onClickBuyGold()
    {
        ProductItem item = null;
        foreach(ProductItem product in goldList)
        {
            if(product.btnProduct == UIButton.current) {
                item = product;
                break;
            }
        }

        if(item == null) {
            return;
        }

        CBuyManager.Instance.BuyProduct(item, this, OnBuyProduct);
    }

    public void onClickBuyJewel()
    {
        ProductItem item = null;
        foreach(ProductItem product in jewelList)
        {
            if(product.btnProduct == UIButton.current) {
                item = product;
                break;
            }
        }

        if(item == null) {
            return;
        }

        CBuyManager.Instance.BuyProduct(item, this, OnBuyProduct);
    }

    private int getBonus(JSONNode originNode, JSONNode curNode) {
        int bonus = 0;
        int tmpOriAmount = originNode["amount"].AsInt;
        int tmpCurAmount = curNode["amount"].AsInt;
        
        int tmpOriCost = originNode["buyValue"].AsInt;
        int tmpCurCost = curNode["buyValue"].AsInt;

        bonus = tmpCurAmount - (tmpOriAmount * (tmpCurCost/tmpOriCost));
        CUniPlug.DebugLog("====Bonus Count : " + bonus);

        return bonus;

    }

    public void OnClickBuySpecialMatchTicket()
    {
        CUniPlug.DebugLog("===== 스페셜 매치권 구매 버튼 클릭");

		JSONNode specialMatchNode = BP2Net.Instance.baseData["static_tbl_store"]["specialmatch"][1];

        int t_nIdx = specialMatchNode["idx"].AsInt;
        int t_nBuyType = specialMatchNode["buyType"].AsInt;
        int t_nBuyValue = specialMatchNode["buyValue"].AsInt;

        // 유저가 원하는 양만큼 가지고 있는지 확인..
        if (CBuyManager.Instance.checkEnoughAsset((CBuyManager.BUYTYPE)t_nBuyType, t_nBuyValue))
        {
            string t_strIcon = string.Empty;
            string t_strUnit = string.Empty;
            string t_strMsg = string.Empty;

            if (t_nBuyType == (int)CBuyManager.BUYTYPE.JEWEL)
            {
                t_strIcon = "icon_jewel";
                t_strUnit = string.Format(Localization.Get("STORE_LBL_JEWEL"), t_nBuyValue.ToString());
            }
            else if (t_nBuyType == (int)CBuyManager.BUYTYPE.GOLD)
            {
                t_strIcon = "icon_gold";
                t_strUnit = string.Format(Localization.Get("STORE_LBL_GOLD"), t_nBuyValue.ToString());
            }

            t_strMsg = string.Format(Localization.Get("STORE_LBL_PURCHASE"), t_strUnit, specialMatchNode["name" + BP2NetUser.Instance.LanguagePostfix]);

            CAlert alert = new CAlert();
            alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_BUY, t_strIcon, t_nBuyValue);
            alert.setExtra("storeIdx", t_nIdx);
            alert.setExtra("buyType", t_nBuyType);
            alert.setExtra("itemCost", t_nBuyValue);
            alert.OnSuccess += OnCBPurchase;
            alert.Show(Localization.Get("TITLE_LBL_STORE"), t_strMsg);
            alert = null;
        }
    }

    public void OnCBPurchase(CAlert popup)
    {
        popup.OnSuccess -= OnCBPurchase;
        int t_nIdx = (int)popup.getExtra("storeIdx");
        int t_nBuyType = (int)popup.getExtra("buyType");
        int t_nBuyValue = (int)popup.getExtra("itemCost");

        CBuyManager.Instance.BuySpecialMatchTicket(t_nIdx, t_nBuyType, t_nBuyValue);
    }
}
