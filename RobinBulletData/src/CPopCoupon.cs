/*
 * Lets the player type a coupon code, sends it to the server, and shows either the reward or an
 * error alert. Typing the code and pressing Enter, or clicking the input panel's OK button, both
 * go through OnClickExChange. That method checks the code against the local coupon table and sends
 * it with a callback to OnUseCoupon. On success, OnUseCoupon swaps the input panel for the result
 * panel and fills it. getItemName expands the reward into one dictionary per item, and getItemInfo
 * builds each dictionary with a name and an optional icon and atlas. On failure it maps the return
 * code to a localized alert message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;

public class CPopCoupon : CPopupManager.CPopupBase
{
    private int m_nType;
    
    private GameObject m_panelInput;
    
    private GameObject m_panelResult;
    
    private UIInput m_input01;
    
    public CPopCoupon()
    {
        CUniPlug.DebugLog("생성자 ======");

        Init( "BP2UI/Prefabs/PopCoupon" );
    }

    protected override void onInit()
    {
        CUniPlug.DebugLog("function call");

        m_panelInput = m_goWindow.transform.Find("Background/Input").gameObject;
        m_panelResult = m_goWindow.transform.Find("Background/Result").gameObject;
        
        m_input01 = m_panelInput.transform.Find("Input01").GetComponent<UIInput>();
        // Registers the submit event of the input field, so pressing Enter follows the same path
        // as clicking OK.
        EventDelegate.Add(m_input01.onSubmit, new EventDelegate.Callback(this.OnInputFieldSubmit) );

        m_panelInput.transform.Find("BtnOK").GetComponent<UIButton>().AddOnClick(OnClickExChange);
        // The result panel's OK button only hides the popup, through OnClickOK.
        m_panelResult.transform.Find("BtnOK").GetComponent<UIButton>().AddOnClickOneshot(OnClickOK);
        m_goWindow.transform.Find("Background/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);

        base.onInit();
    }

    public override void OnUpdate()
    {
        
    }

    protected override void onShow()
    {
		CUniPlug.DebugLog("====OnShow()");
		
		base.onShow();
	}

	protected override void onHide()
	{
		base.onHide();
	}

    /// <summary>
    /// Does nothing when the field is empty. Otherwise it uppercases the code, so "abc1" is sent as
    /// "ABC1".
    /// </summary>
    public void OnClickExChange()
    {
        if(m_input01.value.Length > 0)
        {
            string strCouponCode = m_input01.value.ToUpper();
            int nType = 0;
            
            // nType becomes 1 when the uppercased code equals some couponCode in the static coupon
            // table, and stays 0 otherwise. The code is sent to the server in both cases.
            JSONArray arrCoupon = BP2Net.Instance.baseData["static_tbl_coupon"].AsArray;
            
            foreach(JSONNode node in arrCoupon)
            {
                if(strCouponCode.CompareTo((string)node["couponCode"]) == 0)
                {
                    nType = 1;
                    break;
                }
            }

            CUniPlug.DebugLog("strCouponCode : " + strCouponCode);
            
            // The result arrives asynchronously in OnUseCoupon.
            BP2Net.Instance.UserCoupon(strCouponCode, nType, OnUseCoupon);
        }
    }

    /// <summary>
    /// retCode 1 means success, and then node carries itemType, itemIdx and amount. Any other code
    /// is an error that clears the input and opens an alert.
    /// </summary>
    private void OnUseCoupon(int retCode, JSONNode node)
    {
        CUniPlug.DebugLog("OnUseCoupon Code Value : " + retCode);
        
        if(retCode == 1)
        {
            // BG resize
            UISprite bg = m_goWindow.transform.Find("Background").GetComponent<UISprite>();
            
            // Keeps the background's current x and y and its width, and changes only its height,
            // to 176 + 48 = 224.
            Vector4 originalSize = bg.drawingDimensions;
            
            float width = bg.localSize.x;
            
            bg.SetRect( originalSize.x, originalSize.y, width, (float)176+48 );            
            
            bg.MakePixelPerfect();
            
            // add characters & pets & lvl
            m_panelInput.SetActive(false);
            m_panelResult.SetActive(true);
            
            m_goWindow.transform.Find("LblDesc02").GetComponent<UILabel>().text = Localization.Get("LBL_COUPON_SUCCESE_DESC");

            // The first entry of the list drives the Icon sprite, and an optional second entry
            // drives Icon2; entries past the second are not shown.
            ArrayList arrRet = getItemName(node["itemType"].AsInt, node["itemIdx"].AsInt, node["amount"].AsInt);

            if(arrRet != null)
            {
                Dictionary<string, object> dic = (Dictionary<string, object>)arrRet[0];
                
                string msg = string.Empty;

                object text = null;

                // getItemInfo always adds a "name" key, but its value can be null for item types
                // it has no name for.
                dic.TryGetValue("name", out text);
                
                msg = (string)text;
                
                m_panelResult.transform.Find("LblMent").GetComponent<UILabel>().text = string.Format(Localization.Get("LBL_CP_RESULT"), (string)text);

                text = null;

                // The "icon" key exists only when getItemInfo found an icon, and "atlas" is added
                // alongside it, so this test decides whether the sprite is set.
                if(dic.TryGetValue("icon", out text) == true)
                {
                    object atlas = null;

                    dic.TryGetValue("atlas", out atlas);

                    m_panelResult.transform.Find("Icon").GetComponent<UISprite>().atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/" + (string)atlas);
                    m_panelResult.transform.Find("Icon").GetComponent<UISprite>().spriteName = (string)text;
                    m_panelResult.transform.Find("Icon").GetComponent<UISprite>().MakePixelPerfect();

                    text = null;
                }

                if(arrRet.Count > 1)
                {
                    dic = (Dictionary<string, object>)arrRet[1];
                    
                    if(dic != null)
                    {
                        dic.TryGetValue("name", out text);
                        
                        // Builds the combined label text, for example "A + B", which replaces the
                        // single-name text set above.
                        msg = msg + " + " + (string)text;

                        if(dic.TryGetValue("icon", out text) == true)
                        {
                            object atlas = null;

                            dic.TryGetValue("atlas", out atlas);
                        
                            m_panelResult.transform.Find("Icon2").GetComponent<UISprite>().atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/" + (string)atlas);
                            m_panelResult.transform.Find("Icon2").GetComponent<UISprite>().spriteName = (string)text;
                            m_panelResult.transform.Find("Icon2").GetComponent<UISprite>().MakePixelPerfect();

                            text = null;

                            // With two icons, Icon moves 75 units left and Icon2 75 units right of
                            // their prefab positions, so the pair is spread apart.
                            Vector3 oriPos = m_panelResult.transform.Find("Icon").localPosition;
                            
                            m_panelResult.transform.Find("Icon").localPosition = new Vector3(oriPos.x - 75f, oriPos.y, oriPos.z);

                            m_panelResult.transform.Find("Icon2").gameObject.SetActive(true);
                            
                            oriPos = m_panelResult.transform.Find("Icon2").localPosition;
                            
                            m_panelResult.transform.Find("Icon2").localPosition = new Vector3(oriPos.x + 75f, oriPos.y, oriPos.z);
                        }
                    }
                }
                
                m_panelResult.transform.Find("LblMent").GetComponent<UILabel>().text = string.Format(Localization.Get("LBL_CP_RESULT"), msg);
            }
        }
        else
        {
            // Clearing the field lets the player type a new code straight away.
            string msg = null;
            
            m_input01.value = string.Empty;
            
            CUniPlug.DebugLog("===== retCode : " + retCode);
            
            // Positive codes and codes of zero or below are mapped separately. Positive: 81 and 72
            // map to already used, 82 to LBL_CP_MSG_HAS_PASS_DURATION, 84 to invalid, and anything
            // else to the generic error.
            if(retCode > 0)
            {
                switch(retCode)
                {
                case 81:
                case 72:
                    msg = Localization.Get("LBL_CP_MSG_ALREADY_USE");
                    break;
                case 82:
                    msg = Localization.Get("LBL_CP_MSG_HAS_PASS_DURATION");
                    break;
                case 84:
                    msg = Localization.Get("LBL_CP_MSG_INVALID");
                    break;
                default:
                    msg = Localization.Get("LBL_CP_MSG_OCCURS_ERROR");
                    break;
                }
            }
            else
            {
                // Zero or negative: the two BP2Net coupon error codes and -79 map to their
                // messages, and anything else falls back to the generic error.
                switch(retCode)
                {
                case (int)BP2Net.ERRORCODE.COUPON_INVALID:
                case -79:
                    msg = Localization.Get("LBL_CP_MSG_INVALID");
                    break;
                case (int)BP2Net.ERRORCODE.COUPON_USED:
                    msg = Localization.Get("LBL_CP_MSG_ALREADY_USE");
                    break;
                default:
                    msg = Localization.Get("LBL_CP_MSG_OCCURS_ERROR");
                    break;
                }
            }

            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), msg);
        }
    }
    
    public void OnClickOK()
    {       
        Hide();
    }
    
    /// <summary>
    /// Submit on the input field runs the same check-and-send path as the OK button.
    /// </summary>
    public void OnInputFieldSubmit()
    {
        OnClickExChange();
    }
    
    /// <summary>
    /// Returns one dictionary per reward item. A package reward is expanded from the first set
    /// table row whose idx matches, and any other type gives a one-element list. A package idx with
    /// no matching row gives an empty list.
    /// </summary>
    private ArrayList getItemName(int itemType, int itemIdx, int nCount)
    {
        ArrayList arrRet = new ArrayList();
        
        switch(itemType)
        {
        case Definesure.ITEM_TYPE_PACKAGE: // 패키지
        {
            for(int i=0;i<BP2Net.Instance.baseData["static_tbl_settable"].Count;i++)
            {
                if(BP2Net.Instance.baseData["static_tbl_settable"][i]["idx"].AsInt == itemIdx)
                {
                    JSONNode setRow = BP2Net.Instance.baseData["static_tbl_settable"][i];
                    
                    char[] targetChar = new char[1];

                    targetChar[0] = ',';

                    // The three comma lists are read in parallel by position. A row whose type
                    // list has three entries yields three dictionaries, each built from the
                    // matching idx and amount at the same position.
                    string[] arrItemType = ((string)setRow["itemTypeList"]).Split(targetChar);
                    
                    string[] arrItemIdx = ((string)setRow["itemIdxList"]).Split(targetChar);

                    string[] arrItemVal = ((string)setRow["itemListAmount"]).Split(targetChar);

                    for(int j=0;j<arrItemType.Length;j++)
                    {
                        CUniPlug.DebugLog(arrItemType[j] + " " + arrItemIdx[j] + " " + arrItemVal[j]);

                        Dictionary<string, object> dic = getItemInfo(
                            System.Convert.ToInt32(arrItemType[j]), System.Convert.ToInt32(arrItemIdx[j]), System.Convert.ToInt32(arrItemVal[j]));
                        
                        arrRet.Add(dic);
                    }
                    
                    break;
                }
            }
            
            break;
        }
        // For a single item, the amount from the server is passed through as nCount.
        default: // 단품 
        {
            Dictionary<string, object> dic = getItemInfo(itemType, itemIdx, nCount);
            
            arrRet.Add(dic);
            
            break;
        }
        }
        
        return arrRet;
    }
    
    /// <summary>
    /// Builds a dictionary that always has "name" and has "atlas" and "icon" only when an icon was
    /// found. Characters and cards use "S_" plus ename from the character atlas, pets and pet cards
    /// use "S_" plus ename from the pet atlas, and mini pets use their ename with no prefix.
    /// </summary>
    private Dictionary<string, object> getItemInfo(int itemType, int itemIdx, int nCount)
    {
        Dictionary<string, object> dic = null;

        string name = null;

        string atlas = null;

        string icon = null;

        switch(itemType)
        {
        // When the lookup returns null, name, icon and atlas all stay null, so the caller gets a
        // null name and no icon.
        case Definesure.ITEM_TYPE_CHARACTER:
        case Definesure.ITEM_TYPE_CARD:
            {
                JSONArray charList =  BP2Net.FindCharacter(itemIdx);

                if(charList != null)
                {
                    name = (string)charList[0]["name" + BP2NetUser.Instance.LanguagePostfix];
                    icon = "S_" + (string)charList[0]["ename"];
                    atlas = "NewAtlas_Char_1";
                }
        
                break;
            }
        case Definesure.ITEM_TYPE_PET:
        case Definesure.ITEM_TYPE_CARD_PET:
            {
                JSONArray petList =  BP2Net.FindPet(itemIdx);

                if(petList != null)
                {
                    name = (string)petList[0]["name" + BP2NetUser.Instance.LanguagePostfix];
                    icon = "S_" + (string)petList[0]["ename"];
                    atlas = "NewAtlas_Pet_1";
                }
                
                break;
            }
        case Definesure.ITEM_TYPE_MINIPET:
            {
                JSONArray miniPetList =  BP2Net.FindMiniPet(itemIdx);

                if(miniPetList != null)
                {
                    name = (string)miniPetList[0]["name" + BP2NetUser.Instance.LanguagePostfix];
                    icon = (string)miniPetList[0]["ename"];
                    atlas = "NewAtlas_Pet_1";
                }
                
                break;
            }
        // The localized string is used as a format pattern with the amount filled in as {0}, for
        // example 500 for a reward of 500.
        case Definesure.ITEM_TYPE_GOLD:
                name = string.Format(Localization.Get("STORE_LBL_GOLD"), nCount);
                icon = "gift_1";
                atlas = "NewAtlas_UI_1";
                break;
        case Definesure.ITEM_TYPE_JEWEL:
                name = string.Format(Localization.Get("STORE_LBL_JEWEL"), nCount);
                icon = "gift_2";
                atlas = "NewAtlas_UI_1";
                break;
        case Definesure.ITEM_TYPE_LARVA:
                // The pattern is two localized strings joined together, so the {0} for the count
                // can come from either part.
                string larvaFormat = Localization.Get("LR_LBL_LARVA") + Localization.Get("STORE_LBL_LARVA");
                name = string.Format(larvaFormat, nCount);
                icon = "gift_3";
                atlas = "NewAtlas_UI_1";
                break;
        // These types, and type 10, produce a null name and no icon.
        case Definesure.ITEM_TYPE_SPIRIT:
        case Definesure.ITEM_TYPE_ITEM:
        case 10:
            break;
        case Definesure.ITEM_TYPE_GOLDKEY:
                atlas = "NewAtlas_UI_2";
                // Both key types add the STORE_LBL_LARVA string to their own label before
                // formatting with the count.
                string goldkey = Localization.Get("LR_LBL_GOLDKEY") + Localization.Get("STORE_LBL_LARVA");
                name = string.Format(goldkey, nCount);
                icon = "pullout_key_gold";
                break;
        case Definesure.ITEM_TYPE_SILVERKEY:
                atlas = "NewAtlas_UI_2";
                string silverkey = Localization.Get("LR_LBL_SILVERKEY") + Localization.Get("STORE_LBL_LARVA");
                name = string.Format(silverkey, nCount);
                icon = "pullout_key_silver";
                break;
        default:
            break;
        }

        dic = new Dictionary<string, object>();

        dic.Add("name", name);

        // The icon and atlas keys are added only together, which is what lets OnUseCoupon check
        // just for "icon".
        if(icon != null)
        {
            dic.Add("atlas", atlas);
            dic.Add("icon", icon);
        }
        
        return dic;
    }
}
