/*
 * Popup that shows the reward for a two-player win. onInit looks up the prefab's child objects
 * once and wires the Get and Back buttons. Show(bonusItem) finds the matching reward entry in the
 * static goods table, fills the icon and labels for that item type, and then opens the window.
 * Both buttons only hide the popup. Back also switches off the two particle objects first.
 */
using UnityEngine;
using UniPlug;
using SimpleJSON;

/// <summary>
/// The base constructor loads the prefab through Init. onInit then runs against m_goWindow, so each
/// field set there is ready before any Show call.
/// </summary>
public class CVS_2P_Present : CPopupManager.CPopupBase
{
    public GameObject Btn_Get;
    public UISprite Item_Img;
    public GameObject Product;
    public GameObject Type_Img;
    public GameObject Reward;
    public UILabel Gift_Desc;
    /// <summary>
    /// Holds exactly two entries, the main particle and its sub-emitter, both filled in onInit and
    /// both switched off by onClickBtnBack.
    /// </summary>
    public GameObject[] _particle = new GameObject[2];

    // Initializing the class
    public CVS_2P_Present()
    {

        Init("BP2UI/Prefabs/VS_2P_Present");
    }

    protected override void onInit()
    {

        // Every later Find is relative to Anchor_Center, except Product and Type_Img, which sit
        // under Reward.
        GameObject anchor_Center = m_goWindow.transform.Find("Anchor_Center").gameObject;
        _particle[0] = anchor_Center.transform.Find("Particle").Find("2P_present").gameObject;
        _particle[1] = anchor_Center.transform.Find("Particle").Find("SubEmitter").gameObject;

        Btn_Get = anchor_Center.transform.Find("Btn_Get").gameObject;
        Btn_Get.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_Get));
        anchor_Center.transform.Find("BtnBack").GetComponent<UIButton>().onClick.Add(new EventDelegate(onClickBtnBack));

        Item_Img = anchor_Center.transform.Find("Item_Img").gameObject.GetComponent<UISprite>();

        Reward = anchor_Center.transform.Find("Reward").gameObject;
        Product = Reward.transform.Find("Product").gameObject;
        Type_Img = Reward.transform.Find("Type_Img").gameObject;
        Gift_Desc = anchor_Center.transform.Find("Gift_Desc").gameObject.GetComponent<UILabel>();
        // The description label starts hidden and nothing in this class turns it back on.
        Gift_Desc.gameObject.SetActive(false);

        // Base initialisation runs last, after all the child references and click handlers are in
        // place.
        base.onInit();
    }

    void onClick_Get()
    {
        // Only hides the popup. Unlike the Back button, it does not switch off the particles.
        Hide();
    }

    /// <summary>
    /// bonusItem is compared with each entry's idx in the data list of reward row 1 of
    /// static_tbl_goods. The scan stops at the first match.
    /// </summary>
    public void Show(ushort bonusItem)
    {
        CUniPlug.DebugLog("승리보상 쇼에 들어왔음");
        CUniPlug.DebugLog("@@@@  bonusItem = " + bonusItem);

        JSONNode node = null;
        for (int i = 0, itemCount = BP2Net.Instance.baseData["static_tbl_goods"]["reward"][1]["data"].Count; i < itemCount; i++)
        {
            node = BP2Net.Instance.baseData["static_tbl_goods"]["reward"][1]["data"][i];
            if (node["idx"].AsInt == bonusItem)
                break;
        }
        // node stays null only when the data list is empty. In that case no label is changed, and
        // the window still opens with its previous contents.
        if (node != null)
        {
            int itemType = node["itemTypeList"].AsInt ;
            int itemIdx = node["itemIdxList"].AsInt;
            CUniPlug.DebugLog("#############  itemType = " + itemType);

            // Each branch compares the entry's type with a PikoItem value, both cast to ushort. It
            // picks a sprite, copies itemListAmount into Product, and builds the Type_Img line
            // from LR_LBL_GET_IT_NEW with the item's name and the amount. The [FCFCFC]...[-]
            // wrapper is NGUI colour markup around the amount.
            if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.GOODS)
            {
                Item_Img.GetComponent<UISprite>().spriteName = "gift_gold";
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LBL_GOLD"), "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.JEWEL)
            {
                Item_Img.GetComponent<UISprite>().spriteName = "gift_jewel";
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LBL_JEWEL"), "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.LARVA)
            {
                Item_Img.GetComponent<UISprite>().spriteName = "gift_larva";
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LR_LBL_LARVA"), "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.ITEM)
            {
                // Item rows are read at itemIdx - 1, so an itemIdx of 3 reads row 2 of
                // static_tbl_item. The name column is chosen by the user's language postfix, and
                // the sprite name uses the raw itemIdx, for example gift_3.
                string itemName = (string)BP2Net.Instance.baseData["static_tbl_item"][itemIdx - 1]["name" + BP2NetUser.Instance.LanguagePostfix];
                Item_Img.GetComponent<UISprite>().spriteName = "gift_" + itemIdx;
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), itemName, "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.GOLD_KEY)
            {
                Item_Img.GetComponent<UISprite>().spriteName = "gift_key_gold";
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LR_LBL_GOLDKEY"), "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.SILVER_KEY)
            {
                Item_Img.GetComponent<UISprite>().spriteName = "gift_key_silver";
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("LR_LBL_SILVERKEY"), "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.SPECIAL_MATCH)
            {
                Item_Img.GetComponent<UISprite>().spriteName = "gift_special";
                Product.GetComponent<UILabel>().text = (string)node["itemListAmount"];
                Type_Img.GetComponent<UILabel>().text = string.Format(Localization.Get("LR_LBL_GET_IT_NEW"), Localization.Get("STORE_LBL_SPECIALMATCH"), "[FCFCFC]" + Product.GetComponent<UILabel>().text + "[-]");
            }
            else if ((ushort)itemType == (ushort)CPacketIDs.PikoItem.ITEM_PACK)
            {
                // An item pack sets only the sprite and a fixed title, so Product keeps whatever
                // text it last held.
                Item_Img.GetComponent<UISprite>().spriteName = "item_pack";
                Type_Img.GetComponent<UILabel>().text = Localization.Get("LR_TITLE_SET_ITEM");
            }
        }
        // Resizes the sprite to its source pixel size after the sprite name may have changed, then
        // opens the window through the base Show().
        Item_Img.GetComponent<UISprite>().MakePixelPerfect();
        Show();
    }

    public void onClickBtnBack()
    {

        for (int i = 0; i < _particle.Length; ++i)
        {

            _particle[i].SetActive(false);

        }

        Hide();
    }

    protected override void onHide()
    {
        base.onHide();
    }
}
