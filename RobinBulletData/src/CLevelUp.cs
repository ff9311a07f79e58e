/*
 * Shows the level-up screen. On show it fills in the level counter, the fixed gold, jewel, larva
 * and score reward slots, and a special reward panel, all from the static tables in
 * BP2Net.Instance.baseData. A coroutine then changes the counter from the old level to the new one
 * and may open an unlock notice. setItemData builds the special panel: it parses comma-separated
 * lists of types, indexes and amounts and handles each item by type, with makeCharSprite,
 * makePetSprite and setSpriteBorder laying out the artwork. Confirm or the back key then leaves
 * for Mount_Item or GameMode, based on flags that SetBackToMountItem must set beforehand.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;
using UniPlug;

public class CLevelUp : CBaseScreen
{
    /// <summary>
    /// These are found by child name on every OnShow. LevelChange reads Count_Level later, so
    /// OnShow must run before the coroutine does.
    /// </summary>
    GameObject Count_Level;
    GameObject Img_Item1;
    GameObject Img_Item2;
    GameObject Img_Item3;
    GameObject Img_Item4;
    GameObject Desc_Item1;
    GameObject Desc_Item2;
    GameObject Desc_Item3;
    GameObject Desc_Item4;

    /// <summary>
    /// OnShow and OnHide use these without null checks, so Reward, Special, Special_Img and
    /// _particle must be assigned before the screen is shown or hidden.
    /// </summary>
    public GameObject _particle = null;
    public GameObject Btn_Boast = null;
    public GameObject Btn_Confirm = null;
    public GameObject Reward = null;
    public GameObject Special = null;
    public UILabel Special_Desc = null;
    public UISprite Special_Img = null;
    public UISprite M_BG = null;

    /// <summary>
    /// Holds the data array of the first static_tbl_goods reward entry whose type is 7. Only OnShow
    /// uses it, to fill in the gold and jewel amounts.
    /// </summary>
    private JSONArray rewardTable = null;
    /// <summary>
    /// Holds KeyPack's original local position, taken the first time setItemData runs. Later calls
    /// restore it, so a multi-item layout does not inherit the x of 0 set by an earlier single-item
    /// layout.
    /// </summary>
    private Vector3? keyPackPos = null;

    public override void Init(bool hasBackKey)
    {
        base.Init(hasBackKey);
        CUniPlug.DebugLog("Init(" + hasBackKey + ")");
    }

    public override void OnShow()
    {
        BP2Net.Instance.AddLarvaCountImmediate();
        Special_Img.transform.localScale = Vector3.one;
        Special_Img.transform.localPosition = Vector3.zero;

        var view = transform.Find("Anchor_Top");
        Count_Level = view.Find("Count_Level").gameObject;
        // Shows the previous level first, so level 5 displays 4. LevelChange replaces it with the
        // current level after 1.5 seconds.
        Count_Level.GetComponent<UILabel>().text = (BP2NetUser.Instance.level - 1).ToString();

        #region Reward
        
        // Gold
        view = Reward.transform.Find("Reward_Item1");
        // Each slot gets a fixed sprite. The gold and jewel labels start empty and are filled
        // below only when the reward table has a matching entry.
        Img_Item1 = view.Find("Img_Item").gameObject;
        Desc_Item1 = view.Find("Panel_Desc").Find("Label").gameObject;
        Img_Item1.GetComponent<UISprite>().spriteName = "compen_gold";
        Desc_Item1.GetComponent<UILabel>().text = string.Empty;
        
        // Jewel
        view = Reward.transform.Find("Reward_Item2");
        Img_Item2 = view.Find("Img_Item").gameObject;
        Desc_Item2 = view.Find("Panel_Desc").Find("Label").gameObject;
        Img_Item2.GetComponent<UISprite>().spriteName = "compen_jewel";
        Desc_Item2.GetComponent<UILabel>().text = string.Empty;
        
        // Larve
        view = Reward.transform.Find("Reward_Item3");
        Img_Item3 = view.Find("Img_Item").gameObject;
        Desc_Item3 = view.Find("Panel_Desc").Find("Label").gameObject;
        Img_Item3.GetComponent<UISprite>().spriteName = "pullout_Larva";
        // The larva slot always reads FULL; no amount is looked up.
        Desc_Item3.GetComponent<UILabel>().text = "FULL";
        
        // Score
        view = Reward.transform.Find("Reward_Item4");
        Img_Item4 = view.Find("Img_Item").gameObject;
        Desc_Item4 = view.Find("Panel_Desc").Find("Label").gameObject;
        Img_Item4.GetComponent<UISprite>().spriteName = "compen_score";
        // static_tbl_level is indexed by level minus one, so level 1 reads row 0. A bonus of 2.5
        // renders as +2.5%.
        Desc_Item4.GetComponent<UILabel>().text = "+" + (BP2Net.Instance.baseData["static_tbl_level"][BP2NetUser.Instance.level - 1]["bonus"].AsFloat).ToString() + "%";

        // Scans the reward entries in order and stops at the first whose type is 7.
        int cnt = BP2Net.Instance.baseData["static_tbl_goods"]["reward"].AsArray.Count;

        for (int i = 0; i < cnt; i++)
        {
            if (BP2Net.Instance.baseData["static_tbl_goods"]["reward"][i]["type"].AsInt == 7)
            {
                rewardTable = BP2Net.Instance.baseData["static_tbl_goods"]["reward"][i]["data"].AsArray;
                break;
            }
        }

        if (rewardTable != null && rewardTable.Count > 0)
        {
            // Amounts are copied as raw strings. If several entries share a type, the last one
            // wins: gold 100 followed by gold 200 shows +200. Entries of other types are ignored.
            foreach (JSONNode node in rewardTable)
            {
                if (node["itemTypeList"].AsInt == Definesure.ITEM_TYPE_GOLD)
                {
                    Desc_Item1.GetComponent<UILabel>().text = "+" + ((string)node["itemListAmount"]);
                }
                else if (node["itemTypeList"].AsInt == Definesure.ITEM_TYPE_JEWEL)
                {
                    Desc_Item2.GetComponent<UILabel>().text = "+" + ((string)node["itemListAmount"]);
                }
            }
        }
        #endregion
        // Uses the same level-minus-one row as the score bonus. Its itemType, itemIdx and amount
        // strings drive the special panel.
        setItemData(BP2Net.Instance.baseData["static_tbl_level"][BP2NetUser.Instance.level - 1], Special);
        CCarrier.Instance.isLevelUp = false;

        StartCoroutine(LevelChange());
        base.OnShow();
        BP2Net.Instance.UpdateAchievement();
    }

    /// <summary>
    /// Waits 1.5 s, switches the counter to the current level, then waits another 0.5 s. It then
    /// compares the level with row 0 of static_play_level: reaching the vs level shows the versus
    /// unlock popup, and otherwise reaching the mania level shows the maniac one. Because of the
    /// else, if both thresholds were equal only the versus popup would appear.
    /// </summary>
    IEnumerator LevelChange()
    {
        yield return new WaitForSeconds(1.5f);
        Count_Level.GetComponent<UILabel>().text = BP2NetUser.Instance.level.ToString();
        yield return new WaitForSeconds(.5f);

        if (BP2NetUser.Instance.level == BP2Net.Instance.baseData["static_play_level"][0]["vs"].AsInt)
        {
            CLevelUpPop alert = new CLevelUpPop();
            alert.Show(Localization.Get("LBL_UNLOCK_VERSUS"));
        }
        else if (BP2NetUser.Instance.level == BP2Net.Instance.baseData["static_play_level"][0]["mania"].AsInt)
        {
            CLevelUpPop alert = new CLevelUpPop();
            alert.Show(Localization.Get("LBL_UNLOCK_MANIAC"));
        }
    }

    /// <summary>
    /// With no popup open, back acts like Confirm and navigates away. Otherwise it only asks
    /// CPopupManager to close the topmost popup. base.OnBackKeyReleased runs in both cases.
    /// </summary>
    public override void OnBackKeyReleased()
    {
        if ( CPopupManager.Instance.popupCount() == 0 )
            onClick_Confirm();
        else
            if ( ! CPopupManager.Instance.HideTop() )
                ;

        base.OnBackKeyReleased();
    }

    public override void OnHide(CBaseScreen nextscreen)
    {
        _particle.SetActive(false);
    }

    /// <summary>
    /// 홈으로 넘어가기
    /// </summary>
    public void onClick_Confirm()
    {
        CUniPlug.DebugLog("");

        // Resets these client play settings before either destination below is chosen.
        BP2NetClient.Instance.m_autoDeny = false;
        BP2NetClient.Instance.SetSinglePlayState(false);
        
        // The route comes from SetBackToMountItem, and nothing here resets these fields, so they
        // keep their values between shows. P1 true opens Mount_Item in SINGLE_START mode; false
        // opens it in DUEL_QUCIK_FRIEND mode.
        if (backtoMountItem == true)
        {
            CUniPlug.DebugLog("========== P1 ============");
            // The mode is set on the screen object before DoNextScreen switches to it. The cast
            // throws if the screen registered as Mount_Item is not a CMount_Item.
            CMount_Item screen = (CMount_Item)CUniPlug.Instance.sceneManager.GetScreen("Mount_Item");        
            if (P1 == true)
            {
                screen.SetMode(CMount_Item.MODE.SINGLE_START);
            }
            else
            {
                screen.SetMode(CMount_Item.MODE.DUEL_QUCIK_FRIEND); 
            }
            CUniPlug.Instance.sceneManager.DoNextScreen("Mount_Item");
        }
        else
        {
            CUniPlug.DebugLog("========== P2 ============");
            CUniPlug.Instance.sceneManager.DoNextScreen("GameMode");
        }
    }

    /// <summary>
    /// These are the navigation flags for onClick_Confirm. Both default to false, which routes to
    /// GameMode.
    /// </summary>
    bool backtoMountItem = false;
    bool P1 = false;
    /// <summary>
    /// Call this before Confirm or back picks the destination. For example, (true, false) sends the
    /// player to Mount_Item in duel mode.
    /// </summary>
    public void SetBackToMountItem(bool backtoMountItem, bool p1)
    {
        this.backtoMountItem = backtoMountItem;
        this.P1 = p1;
    }

    /// <summary>
    /// Fills the special reward panel from one level-table row. itemType, itemIdx and amount are
    /// parallel comma-separated integer lists: itemType "2,5" with itemIdx "3,0" and amount "1,100"
    /// gives the entries (2,3,1) and (5,0,100). idxs and amounts need at least as many parts as
    /// items, and every part must parse as an integer, or the array index or Convert.ToInt32
    /// throws. A null row returns at once.
    /// </summary>
    void setItemData(JSONNode node, GameObject objItem)
    {
        if (node == null) return;
        char[] toknenizer = { ',' };
        string[] items = ((string)node["itemType"]).Split(toknenizer);
        string[] idxs = ((string)node["itemIdx"]).Split(toknenizer);
        string[] amounts = ((string)node["amount"]).Split(toknenizer);

        int cnt = items.Length;
        // Every call re-enables ItemPack and restores KeyPack from the cached position, so a
        // centered single-entry layout from an earlier show does not carry over.
        if (keyPackPos == null) keyPackPos = objItem.transform.FindChild("KeyPack").localPosition;
        objItem.transform.FindChild("ItemPack").gameObject.SetActive(true);
        objItem.transform.FindChild("KeyPack").localPosition = keyPackPos.Value;
        // With exactly one entry, ItemPack is hidden and KeyPack moves to x 0 while keeping its y
        // and z.
        if (cnt == 1)
        {
            objItem.transform.FindChild("ItemPack").gameObject.SetActive(false);
            Vector3 v = objItem.transform.FindChild("KeyPack").localPosition;
            objItem.transform.FindChild("KeyPack").localPosition = new Vector3(0, v.y, v.z);
        }

        for (int i = 0; i < cnt; i++)
        {
            int type = Convert.ToInt32(items[i]);
            int idx = Convert.ToInt32(idxs[i]);
            int amount = Convert.ToInt32(amounts[i]);

            // Every non-key entry writes to this same ItemPack sprite and label, so when several
            // entries do, the last one processed stays visible. Key types write to KeyPack
            // instead.
            UISprite itemImg = objItem.transform.FindChild("ItemPack/ItemImg").GetComponent<UISprite>();
            UILabel itemLabel = objItem.transform.FindChild("ItemPack/LblItem").GetComponent<UILabel>();

            switch (type)
            {
                case Definesure.ITEM_TYPE_CHARACTER:
                case Definesure.ITEM_TYPE_CARD:
                    {
                        // The result is read as a pair: element 0 supplies ename and the localized
                        // name (name plus LanguagePostfix), and element 1 supplies the owned
                        // level. [FFF000]...[-] is an NGUI color tag around the level.
                        JSONArray characters = BP2Net.FindCharacter(idx);
                        JSONNode info = characters[0];
                        JSONNode ownNode = characters[1];
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Char_1");
                        itemImg.spriteName = "L_" + (string)info["ename"];
                        // Large artwork uses the L_ prefix and is sized by name in makeCharSprite.
                        // Names that are not listed keep their current size and position.
                        makeCharSprite(itemImg);
                        string name = (string)info["name" + BP2NetUser.Instance.LanguagePostfix];
                        itemLabel.text = string.Format("{0} [FFF000]{1}Lv[-]", name, ownNode["level"].AsInt);
                        break;
                    }
                case Definesure.ITEM_TYPE_PET:
                case Definesure.ITEM_TYPE_CARD_PET:
                    {
                        JSONArray pets = BP2Net.FindPet(idx);
                        JSONNode info = pets[0];
                        JSONNode ownNode = pets[1];
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
                        itemImg.spriteName = "L_" + (string)info["ename"];
                        // makePetSprite lays out L_ pet artwork the same way, using the
                        // pet-specific table.
                        makePetSprite(itemImg);
                        string name = (string)info["name" + BP2NetUser.Instance.LanguagePostfix];
                        itemLabel.text = string.Format("{0} [FFF000]{1}Lv[-]", name, ownNode["level"].AsInt);
                        break;
                    }
                case Definesure.ITEM_TYPE_MINIPET:
                    {
                        // Minipets use the H_ prefix and are drawn at native size at the origin,
                        // not through a layout table.
                        JSONArray pets = BP2Net.FindMiniPet(idx);
                        JSONNode info = pets[0];
                        JSONNode ownNode = pets[1];
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_Pet_1");
                        itemImg.spriteName = "H_" + (string)info["ename"];
                        itemImg.MakePixelPerfect();
                        itemImg.transform.localPosition = Vector3.zero;
                        string name = (string)info["name" + BP2NetUser.Instance.LanguagePostfix];
                        itemLabel.text = string.Format("{0} [FFF000]{1}Lv[-]", name, ownNode["level"].AsInt);
                        break;
                    }
                // Gold, jewel and larva use fixed gift sprites at native size, each with its own
                // hand-set offset.
                case Definesure.ITEM_TYPE_GOLD:
                    {
                        itemImg.spriteName = "gift_1";
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
                        itemImg.MakePixelPerfect();
                        itemLabel.text = Localization.Get("LBL_GOLD") + " " + amount;
                        itemImg.transform.localPosition = new Vector3(-7, 4, 0);
                        break;
                    }
                case Definesure.ITEM_TYPE_JEWEL:
                    {
                        itemImg.spriteName = "gift_2";
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
                        itemImg.MakePixelPerfect();
                        itemImg.transform.localPosition = new Vector3(0, 14, 0);
                        itemLabel.text = Localization.Get("LBL_JEWEL") + " " + amount;
                        break;
                    }
                case Definesure.ITEM_TYPE_LARVA:
                    {
                        itemImg.spriteName = "item_Larva03";
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
                        itemImg.MakePixelPerfect();
                        itemImg.transform.localPosition = new Vector3(0, 14, 0);
                        itemLabel.text = Localization.Get("LR_LBL_LARVA") + " " + amount;
                        break;
                    }
                case Definesure.ITEM_TYPE_ITEM://BOOST
                    {
                        itemImg.spriteName = "Boost_" + idx;
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_1");
                        itemImg.MakePixelPerfect();
                        // Fixes the size at 92 by 92 after MakePixelPerfect, which sets the
                        // sprite's native size.
                        itemImg.width = 92;
                        itemImg.height = 92;
                        itemImg.transform.localPosition = Vector3.zero;
                        // static_tbl_item is 1-based by idx, so idx 3 reads row 2.
                        itemLabel.text = (string)BP2Net.Instance.baseData["static_tbl_item"][idx - 1]["name" + BP2NetUser.Instance.LanguagePostfix] + " " + amount;
                        break;
                    }
                case Definesure.ITEM_TYPE_GOLDKEY:
                case Definesure.ITEM_TYPE_SILVERKEY:
                    {
                        // Keys are drawn with the five KeyPack sprites and its own label, not with
                        // ItemPack.
                        int keyCount = Convert.ToInt32(amounts[i]);
                        string title = null;
                        string img = null;
                        if (type == Definesure.ITEM_TYPE_GOLDKEY)
                        {
                            title = Localization.Get("LR_LBL_GOLDKEY");
                            img = "pullout_key_gold";
                        }
                        else
                        {
                            title = Localization.Get("LR_LBL_SILVERKEY");
                            img = "pullout_key_silver";
                        }
                        // All five key sprites get the gold or silver image. With fewer than five
                        // keys they are first hidden, then a subset is re-enabled below: 1 key
                        // shows Key3, 2 show Key2 and Key3, 3 show Key2 to Key4, and 4 show Key1
                        // to Key4. Five or more keys leave all five visible. A count of zero or
                        // less leaves none visible.
                        for (int j = 0; j < 5; j++)
                        {
                            string key = "KeyPack/Key" + (j + 1);
                            objItem.transform.FindChild(key).GetComponent<UISprite>().spriteName = img;
                            if (keyCount < 5)
                            {
                                objItem.transform.FindChild(key).gameObject.SetActive(false);
                            }
                        }
                        if (keyCount < 5)
                        {
                            switch (keyCount)
                            {
                                case 1:
                                    objItem.transform.FindChild("KeyPack/Key3").gameObject.SetActive(true);
                                    break;
                                case 2:
                                    objItem.transform.FindChild("KeyPack/Key2").gameObject.SetActive(true);
                                    objItem.transform.FindChild("KeyPack/Key3").gameObject.SetActive(true);
                                    break;
                                case 3:
                                    objItem.transform.FindChild("KeyPack/Key2").gameObject.SetActive(true);
                                    objItem.transform.FindChild("KeyPack/Key3").gameObject.SetActive(true);
                                    objItem.transform.FindChild("KeyPack/Key4").gameObject.SetActive(true);
                                    break;
                                case 4:
                                    objItem.transform.FindChild("KeyPack/Key1").gameObject.SetActive(true);
                                    objItem.transform.FindChild("KeyPack/Key2").gameObject.SetActive(true);
                                    objItem.transform.FindChild("KeyPack/Key3").gameObject.SetActive(true);
                                    objItem.transform.FindChild("KeyPack/Key4").gameObject.SetActive(true);
                                    break;
                            }
                        }

                        // The #,###0 format groups thousands, so 1234 reads "1,234" and 0 reads
                        // "0".
                        objItem.transform.FindChild("KeyPack/LblKey").GetComponent<UILabel>().text = string.Format("{0} {1:#,###0}", title, keyCount);
                        break;
                    }
                case Definesure.ITEM_TYPE_SPECIALMATCH:
                    {
                        // Special match uses a fixed 344 by 220 size and does not call
                        // MakePixelPerfect.
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
                        itemImg.width = 344;
                        itemImg.height = 220;
                        itemImg.spriteName = "gift_special";
                        itemImg.transform.localPosition = Vector3.zero;
                        itemLabel.text = Localization.Get("STORE_LBL_SPECIALMATCH") + " " + amount;
                        break;
                    }
                case Definesure.ITEM_TYPE_PACKAGE:
                    {
                        itemImg.atlas = CUniPlug.Instance.assetBundleManager.LoadObject<UIAtlas>("UI:Atlas/NewAtlas_UI_2");
                        itemImg.spriteName = "gift_6";
                        // Searches static_tbl_settable linearly for the row whose idx matches. If
                        // no row matches, the label keeps its previous text.
                        for (int j = 0; j < BP2Net.Instance.baseData["static_tbl_settable"].Count; j++)
                        {
                            if (BP2Net.Instance.baseData["static_tbl_settable"][j]["idx"].AsInt == idx)
                            {
                                itemLabel.text = (string)BP2Net.Instance.baseData["static_tbl_settable"][j]["name" + BP2NetUser.Instance.LanguagePostfix];
                                break;
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Holds a layout table for each character. Every listed sprite name gets the same 632 by 405
    /// rect and 0.35 scale, plus its own offset and border. At 0.35 scale the 632-unit width
    /// renders about 221 units wide. Names that are not listed are left unchanged.
    /// </summary>
    void makeCharSprite(UISprite target)
    {
        Vector2 defaultSize = new Vector2(632, 405);

        switch (target.spriteName)
        {
            case "L_RECO":
                setSpriteBorder(target, defaultSize, new Vector3(10, -10, 0), new Vector4(0, 87, 0, 16), new Vector3(.35f, .35f, 1f));
                break;
            case "L_RECO BLACK":
                setSpriteBorder(target, defaultSize, new Vector3(-2, -2, 0), new Vector4(0, 66, 63, 37), new Vector3(.35f, .35f, 1f));
                break;
            case "L_RECO GOLD":
                setSpriteBorder(target, defaultSize, new Vector3(9, -11, 0), new Vector4(0, 92, 0, 11), new Vector3(.35f, .35f, 1f));
                break;
            case "L_PALM":
                setSpriteBorder(target, defaultSize, new Vector3(1, -10, 0), new Vector4(0, 89, 0, 14), new Vector3(.35f, .35f, 1f));
                break;
            case "L_PALM BLACK":
                setSpriteBorder(target, defaultSize, new Vector3(-18, -13, 0), new Vector4(36, 94, 0, 9), new Vector3(.35f, .35f, 1f));
                break;
            case "L_PALM GOLD":
                setSpriteBorder(target, defaultSize, new Vector3(-2, 0, 0), new Vector4(0, 60, 0, 43), new Vector3(.35f, .35f, 1f));
                break;
            case "L_MIKI":
                setSpriteBorder(target, defaultSize, new Vector3(-9, -12, 0), new Vector4(0, 93, 0, 10), new Vector3(.35f, .35f, 1f));
                break;
            case "L_YURI":
                setSpriteBorder(target, defaultSize, new Vector3(0, -8, 0), new Vector4(0, 80, 0, 24), new Vector3(.35f, .35f, 1f));
                break;
            case "L_MAI":
                setSpriteBorder(target, defaultSize, new Vector3(9, -4, 0), new Vector4(0, 71, 0, 32), new Vector3(.35f, .35f, 1f));
                break;
            case "L_KYOU":
                setSpriteBorder(target, defaultSize, new Vector3(-16, -11, 0), new Vector4(0, 90, 0, 13), new Vector3(.35f, .35f, 1f));
                break;
        }
    }

    /// <summary>
    /// Uses the same scheme for pets with a 500 by 400 rect. The HIROW variants reuse HIROW's
    /// offset and border. The KINIRO colour variants sit at y 15 rather than 13.
    /// </summary>
    void makePetSprite(UISprite target)
    {
        switch (target.spriteName)
        {
            case "L_ROKI":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(-5, 15, 0), new Vector4(0, 14, 0, 84), new Vector3(.35f, .35f, 1));
                break;
            case "L_BURUSI":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(-7, 5, 0), new Vector4(0, 41, 0, 57), new Vector3(.35f, .35f, 1));
                break;
            case "L_HIROW":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(12, 0, 0), new Vector4(0, 46, 0, 36), new Vector3(.35f, .35f, 1));
                break;
            case "L_KINIRO":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(0, 13, 0), new Vector4(0, 0, 0, 52), new Vector3(.35f, .35f, 1));
                break;
            case "L_HIROW RED":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(12, 0, 0), new Vector4(0, 46, 0, 36), new Vector3(.35f, .35f, 1));
                break;
            case "L_KINIRO GREEN":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(0, 15, 0), new Vector4(0, 0, 0, 52), new Vector3(.35f, .35f, 1));
                break;
            case "L_HIROW GOLD":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(12, 0, 0), new Vector4(0, 46, 0, 36), new Vector3(.35f, .35f, 1));
                break;
            case "L_KINIRO BLUE":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(0, 15, 0), new Vector4(0, 0, 0, 52), new Vector3(.35f, .35f, 1));
                break;
            case "L_PION":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(-10, 6, 0), new Vector4(0, 44, 0, 54), new Vector3(.35f, .35f, 1));
                break;
            case "L_ARI":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(-16, 4, 0), new Vector4(0, 12, 0, 12), new Vector3(.35f, .35f, 1));
                break;
            case "L_MARKI":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(3, -6, 0), new Vector4(0, 64, 0, 24), new Vector3(.35f, .35f, 1));
                break;
            case "L_CHICA":
                setSpriteBorder(target, new Vector2(500, 400), new Vector3(-1, 3, 0), new Vector4(0, 0, 0, 0), new Vector3(.35f, .35f, 1));
                break;
        }
    }

    /// <summary>
    /// MakePixelPerfect runs first because it resets the sprite to native size. SetRect then
    /// imposes the given size. The localPosition and localScale set afterwards take effect
    /// regardless of the position SetRect leaves. The border is assigned last.
    /// </summary>
    void setSpriteBorder(UISprite target, Vector2 size, Vector3 position, Vector4 border, Vector3 scale)
    {
        target.MakePixelPerfect();
        target.SetRect(0, 0, size.x, size.y);
        target.transform.localPosition = position;
        target.transform.localScale = scale;
        target.border = border;
    }
}
