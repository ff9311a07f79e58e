/*
 * Builds and drives a pre-game screen where the player picks boost items before starting a single,
 * special-match or two-player game. SetMode and Mission_idx store the mode and mission values and,
 * once Init has run, call refresh, which destroys and rebuilds the BoostItem rows from the static
 * item table and preselects each listed item the user owns, recording it in
 * BP2NetUser.Instance.currentItem. Click and purchase handlers then keep that shared list and each
 * row's shown amount in step, the shown amount being the owned count minus one while the item is
 * selected. The start, quick-match and friend buttons all go through a memory-info callback, a
 * larva check and ChangeItemSlot before OnChangeItemSlot either starts play or moves to the
 * Double_Play screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMount_Item : UniPlug.CBaseScreen {
    public UIGrid grid;
    /// <summary>
    /// Looked up in Init; ResetPosition is called on it after the rows are rebuilt.
    /// </summary>
    private UIScrollView scrollView;
    public UILabel Item_Desc;
    public UISprite itemImg;
    public UILabel itemName;
    public UILabel Desc_Default;
    public GameObject Scroll;
    public CInvite_pop ch_friendspop;

    public enum MODE {
        SINGLE_START,
        SPECIAL_MATCH_START,
        DUEL_QUCIK_FRIEND,
        INVITED_START
    }

    /// <summary>
    /// Set only by Init; until then SetMode and Mission_idx just store their values and do not
    /// build any rows.
    /// </summary>
    public bool initialized = false;

    public GameObject Btn_QuickMatching;
    public GameObject Btn_Start;
    public GameObject Btn_WithFriends;

    /// <summary>
    /// A value above zero makes RunStartPlay and OnStartPlay treat the game as a special match;
    /// SetMode resets it and missionType to 0.
    /// </summary>
    private int missionIdx;
    private int missionType;
    /// <summary>
    /// Type of the row last selected by a click, or -1 when none; it decides whether the detail
    /// panel or the default description is shown, and which item OnClickButtonItemBuy offers.
    /// </summary>
    private int m_nSelItem;
    private MODE m_Mode;


    /// <summary>
    /// One row of the grid, made from a prefab; a type of -1 marks an empty, locked filler slot.
    /// </summary>
    public class BoostItem {
        public GameObject root { get; private set; }
        public Transform trsRoot { get; private set; }

        public UISprite spriteProduct;
        public UISprite spriteProduct_off;
        public string spriteItemName;
        public UISprite Lock;
        public UILabel lblName;
        public UILabel lblAmount;
        public string description { get; private set; }
        public int type;
        public int amount;

        public GameObject Amount;
        private GameObject btnBuy;
        public int cost;

        /// <summary>
        /// Instantiates the prefab, finds its child parts by name and adds it to the grid. A real
        /// itemIdx picks the sprites by number, e.g. 3 gives "Boost_3" and "Boost_off_3", and sets
        /// the amount. An itemIdx of -1 turns the toggle off, disables the collider so the row
        /// can't be clicked, and hides the amount, buy button and name.
        /// </summary>
        public BoostItem (int index, int itemIdx, string  description, int amount, UIGrid grid) {
            root = (GameObject) GameObject.Instantiate (Resources.Load ("BP2UI/Prefabs/BoostItem"));			
            trsRoot = root.transform;
            lblAmount = trsRoot.Find ("Amount").GetComponent<UILabel> ();
            spriteProduct = trsRoot.Find ("Boost").GetComponent<UISprite> ();
            // The highlighted sprite stays hidden until Select or setItemSelect shows it.
            spriteProduct.gameObject.SetActive (false);
            spriteProduct_off = trsRoot.Find ("Boost_off").GetComponent<UISprite> ();
            Lock = trsRoot.Find ("Lock").GetComponent<UISprite> ();
            Lock.gameObject.SetActive (false);
            Amount = trsRoot.Find ("Amount").gameObject;
            btnBuy = trsRoot.Find("BtnBuy").gameObject;
            lblName = trsRoot.Find ("NameBG").Find ("LblName").GetComponent<UILabel> ();

            trsRoot.localPosition = Vector3.zero;
            grid.AddChild (trsRoot);
            trsRoot.localScale = Vector3.one;
            this.description = description;
            this.amount = amount;
            this.type = itemIdx;

            if (itemIdx != -1) {
                spriteProduct.spriteName = "Boost_" + itemIdx;
                spriteProduct_off.spriteName = "Boost_off_" + itemIdx;
                setAmount (amount);
            }
            else {
                root.GetComponent<UIToggle> ().value = false;
                root.GetComponent<BoxCollider>().enabled = false;
                Lock.gameObject.SetActive (true);
                Amount.SetActive (false);
                btnBuy.SetActive(false);
                lblName.text = string.Empty;
            }
        }

        /// <summary>
        /// Replaces the description given to the constructor with the text for the user's language
        /// suffix, and takes the display name from the same suffixed key; a null node leaves both
        /// unchanged.
        /// </summary>
        public void setName(SimpleJSON.JSONNode node) {
            if(node != null) {
                description = node["description" + BP2NetUser.Instance.LanguagePostfix];
                spriteItemName = (string)node["name" + BP2NetUser.Instance.LanguagePostfix];
                lblName.text = spriteItemName;
            }
        }

        /// <summary>
        /// Formats the count with group separators, e.g. 12345 becomes "12,345" and 0 becomes "0".
        /// A zero count on an unchecked row shows the buy button and disables the toggle component.
        /// A zero count on a checked row only changes the label. Any other count shows the amount
        /// and enables the toggle again.
        /// </summary>
        public int setAmount (int amount) {
            this.amount = amount;

            lblAmount.text = string.Format("{0:#,###0}", amount);
            if (amount == 0) {
                if (root.GetComponent<UIToggle> ().value == false) {
                    Amount.SetActive (false);
                    btnBuy.SetActive (true);

                    // A disabled toggle is the signal OnClickBoostItem reads on an unchecked click
                    // to open the buy popup instead of giving a count back.
                    if (root.GetComponent<UIToggle> ().enabled == true)
                        root.GetComponent<UIToggle> ().enabled = false;
                }
            }
            else {
                Amount.SetActive (true);
                btnBuy.SetActive (false);
                if (root.GetComponent<UIToggle> ().enabled == false)
                    root.GetComponent<UIToggle> ().enabled = true;
            }

            return this.amount;
        }

        /// <summary>
        /// Only shows or hides the highlight; unlike Select and DeSelect it leaves the amount
        /// background as it is.
        /// </summary>
        public void setItemSelect (bool isSelected) {
            spriteProduct.gameObject.SetActive (isSelected);
        }

        public void Select () {
            spriteProduct.gameObject.SetActive (true);
            Amount.transform.Find ("Background").GetComponent<UISprite> ().spriteName = "box_num";
        }

        public void DeSelect () {
            spriteProduct.gameObject.SetActive (false);
            Amount.transform.Find ("Background").GetComponent<UISprite> ().spriteName = "box_num_off";
        }
    }

    /// <summary>
    /// SetMode clears the mission values. It skips refresh for SPECIAL_MATCH_START because
    /// Mission_idx calls it first, then sets the mission values and refreshes itself, so the rows
    /// are built with those values rather than with zeros.
    /// </summary>
    public void SetMode(MODE mode) {
        m_Mode = mode;
        missionType = missionIdx = 0;

        Desc_Default.gameObject.SetActive (true);
        itemImg.gameObject.SetActive (false);
        
        if (initialized && mode != MODE.SPECIAL_MATCH_START)
        {
            refresh();
        }
    }

    /// <summary>
    /// Null until makeBoosterList runs; clearList sets it back to null, which is what lets
    /// makeBoosterList build a new set.
    /// </summary>
    public List<BoostItem> itemList;

	/// <summary>
	/// Finds the scroll view and grid under Window/Scroll, replacing any grid assigned to the
	/// field, and clears the selection; it builds no rows itself.
	/// </summary>
	public override void Init (bool hasBackKey) {
		base.Init (hasBackKey);
        UniPlug.CUniPlug.DebugLog("CMount_Item:Init(" + hasBackKey +")");
		m_nSelItem = -1;
		scrollView = transform.Find ("Window").Find ("Scroll").GetComponent<UIScrollView > ();
		grid = gameObject.transform.Find ("Window").Find ("Scroll").Find ("Grid").GetComponent<UIGrid > ();
        initialized = true;
	}


        /// <summary>
        /// Builds rows only while itemList is null, walking the static item table in order and
        /// creating one row per item with the user's owned count. It then pads with filler rows up
        /// to eight. Example: five table items give five rows and three fillers; with missionType
        /// 1301 only idx 4 is kept, giving one row and seven fillers; eight or more rows add no
        /// filler.
        /// </summary>
        private void makeBoosterList() {
            
                if (itemList == null)
        {


                itemList = new List<BoostItem > ();


                UniPlug.CUniPlug.DebugLog("===상품 데이터 : "+ BP2Net.Instance.baseData ["static_tbl_item"].AsArray.Count);

                BoostItem item;

                //이미 index는 정렬된 상태로 넘어온다. 그중에 아이템 갯수만 세어보면 된다.

                int itemSize = BP2Net.Instance.baseData ["static_tbl_item"].AsArray.Count;
                int count = 0;

                for (int i = 0; i < itemSize; i++)
            {

                    var itemBody = BP2Net.Instance.baseData ["static_tbl_item"] [i];

                    //듀얼에서는 부스터 갯수가 적기때문에 예외처리를 함. 하드코딩이지만,ㅋㅋ
                    if (missionType == 1301 && itemBody ["idx"].AsInt != 4)
                {
                        // Rows other than idx 4 are left out entirely for this mission type.
                        continue;
                }

                    // The owned count becomes the row's amount, so an item the user has none of
                    // starts with its buy button showing.
                    var itemCnt = BP2NetUser.Instance.GetItemCount (itemBody ["idx"].AsInt);
                    item = new BoostItem (i, itemBody ["idx"].AsInt, itemBody ["description" + BP2NetUser.Instance.LanguagePostfix], itemCnt, grid);
                    // Only real rows get the click handler; filler rows are never wired up.
                    item.root.GetComponent<UIButton> ().AddOnClick (OnClickBoostItem);

                    itemList.Add (item);
                                
                    //// This code added as bugfix for scroll bar issue(Scroll bar usage flag & event -> ignore or implement)
                    grid.repositionNow = true;


                    count++;

                }

                //남은 공간을 empty BoostItem으로 채움
                for (int j = 8 - count; j > 0; j--)
            {
                    item = new BoostItem (-1, -1, string.Empty, 0, grid);
                    itemList.Add (item);
                    //// This code added as bugfix for scroll bar issue(Scroll bar usage flag & event -> ignore or implement)
                    grid.repositionNow = true;
                }

                    //// This code added as bugfix for scroll bar issue(Scroll bar usage flag & event -> ignore or implement)
                scrollView.ResetPosition ();

            }
            // The default description is shown again even when the list already existed and
            // nothing was rebuilt.
            Desc_Default.gameObject.SetActive (true);
            itemImg.gameObject.SetActive (false);
        }

        /// <summary>
        /// Removes each row from the grid and destroys its object, then nulls the list so the next
        /// makeBoosterList call builds a fresh set.
        /// </summary>
        private void clearList() {
            if (itemList != null && itemList.Count > 0)
        {
                //아이템삭제
                foreach (BoostItem item in itemList) {
                    grid.RemoveChild (item.trsRoot);
                Destroy (item.root);

            }
            itemList.Clear ();
            itemList = null;
        }
        }

        /// <summary>
        /// Clears the shared selection, rebuilds the rows, then names each real row from its
        /// matching table entry and selects every item the user owns. Example: owned 3 adds the
        /// type to currentItem, checks the row and shows 2; owned 0 leaves it unchecked and shows
        /// the buy button.
        /// </summary>
        public void refresh() {

        UniPlug.CUniPlug.DebugLog("********************* missionType : " + missionType);
            // Cleared first because every owned item is added back below, which keeps currentItem
            // in step with the new rows.
            BP2NetUser.Instance.currentItem.Clear ();
        
			clearList();


        makeBoosterList();



                foreach (BoostItem item in itemList) {

                    // Filler rows have type -1 and need no name or amount.
                    if (item.type < 0)
                        continue;

                    ////// set name
                    foreach (var dataItem in BP2Net.Instance.baseData ["static_tbl_item"].AsArray) {
                        if (dataItem ["idx"].AsInt == item.type) {
                            item.setName (dataItem);
                            break;
                        }
                    }

                    // Matches the filter in makeBoosterList: a row of any other type is unchecked,
                    // shown with zero and has its button disabled.
                    if (missionType == 1301 && item.type != 4) { //듀얼에서는 부스터 갯수가 적기때문에 예외처리를 함. 하드코딩이지만,ㅋㅋ


                        item.trsRoot.GetComponent<UIToggle> ().value = false;
                        item.DeSelect ();
                        item.setAmount (0);

                        item.trsRoot.GetComponent<UIButton> ().enabled = false;
                        continue;
                    } //end.. for 듀얼
                    
                    else {
                        item.trsRoot.GetComponent<UIButton> ().enabled = true;

                        int count = BP2NetUser.Instance.GetItemCount (item.type);

                        if (count > 0) {

                            // One unit is reserved for the selection, so the shown count drops by
                            // one.
                            BP2NetUser.Instance.currentItem.Add (item.type);
                            count--;
                            item.trsRoot.GetComponent<UIToggle> ().value = true;
                            item.Select ();
                        }
                        else {
                            item.trsRoot.GetComponent<UIToggle> ().value = false;
                        }
                        // Called after the toggle is set so that setAmount sees the final state.
                        // Example: owned 1 gives a checked row with count 0, and setAmount(0) then
                        // leaves the amount visible instead of showing the buy button.
                        item.setAmount (count);

                        if (item.trsRoot.GetComponent<UIToggle> ().value == false) {
                            item.DeSelect ();
                        }
                    }

                } //end.. for

                Desc_Default.gameObject.SetActive (true);
                itemImg.gameObject.SetActive (false);
                m_nSelItem = -1;

        }

        /// <summary>
        /// DUEL_QUCIK_FRIEND shows the quick-match and friends buttons and asks for a friend list
        /// reload; every other mode shows only the start button.
        /// </summary>
        public override void OnShow () {
            base.OnShow ();

		switch(m_Mode) {
		case MODE.DUEL_QUCIK_FRIEND :
			Btn_QuickMatching.SetActive (true);
			Btn_WithFriends.SetActive (true);
			Btn_Start.SetActive (false);
            UniPlug.CUniPlug.DebugLog("====== 친구 정보 갱신요청");
            BP2Net.Instance.LoadFriends(null);
		    break;
		case MODE.SINGLE_START :
		case MODE.SPECIAL_MATCH_START :
		case MODE.INVITED_START :
		default :
			Btn_QuickMatching.SetActive (false);
			Btn_WithFriends.SetActive (false);
			Btn_Start.SetActive (true);
			break;
		}

        }

        /// <summary>
        /// With no popups open and no connecting indicator showing, the back key leaves the screen;
        /// otherwise it asks the popup manager to close the top popup. The base handler runs in
        /// both cases.
        /// </summary>
        public override void OnBackKeyReleased () {
            if (CPopupManager.Instance.popupCount () == 0) { //핸들링할 수 있는 팝업이 없다.
                if (!CConnectingIndicator.Instance.bShow) {
                    OnClickBackToMain ();
                }
            }
            else {
                if (!CPopupManager.Instance.HideTop ()) {
                }
            }
            base.OnBackKeyReleased ();
        }

        /// <summary>
        /// SetMode is called first because it zeroes the mission values; setting them afterwards
        /// keeps them for refresh, which filters rows by missionType.
        /// </summary>
        public void Mission_idx(int missionIdx, int missionType) {

            SetMode (MODE.SPECIAL_MATCH_START);
            this.missionIdx = missionIdx;
            this.missionType = missionType;

            if (initialized)
            {
                refresh();
            }

        }

        private bool Friend = false;
        /// <summary>
        /// Picks the next screen by mode; an invited player first removes the invite-cancel handler
        /// and sends a cancel. It then unchecks any selected rows, empties currentItem and calls
        /// ChangeItemSlot with no callback.
        /// </summary>
        public void OnClickBackToMain () {
            /// 그냥 뒤로 나감한다

            if (m_Mode == MODE.SPECIAL_MATCH_START) {

                ((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen ("Mission_Match");

            }
            else if (m_Mode == MODE.INVITED_START) {
                BP2NetClient.Instance.removeOnNTFriendInviteCancel ();
                BP2NetClient.Instance.ReqInviteCancel ();

                ((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen ("GameMode");
            }
            else {
                ((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen ("GameMode");
            }


            // Rows are reset only when something is selected; filler rows are skipped.
            if (BP2NetUser.Instance.currentItem.Count > 0) {
                UniPlug.CUniPlug.DebugLog("BP2NetUser.Instance.currentItem.Count > 0");
                foreach(BoostItem item in itemList)
                {
                    if (item.type != -1)
                    {
                        UniPlug.CUniPlug.DebugLog("item.root.GetComponent<UIToggle>().value : " + item.root.GetComponent<UIToggle>().value);
                        item.setItemSelect(false);
                        item.root.GetComponent<UIToggle>().value = false;
                    }
                }

                BP2NetUser.Instance.currentItem.Clear ();
            }

            BP2Net.Instance.ChangeItemSlot (null);

           
        }

        /// <summary>
        /// Prepares the next screen: Mission_Match is shown on the tab stored in openState, and the
        /// GameMode screen gets nextPageReady and Dual set to false.
        /// </summary>
        public override void OnHide (UniPlug.CBaseScreen nextscreen) {
            UniPlug.CUniPlug.DebugLog("==== OnHide " );
            if (nextscreen.name.StartsWith ("Mission_Match")) {
                ((CMission_Match)nextscreen).Show ((CMission_Match.TAB)BP2Net.Instance.specialMatchInfo ["openState"].AsInt);
                ((CMission_Match)nextscreen).nextPageReady = false;
                CGameMode gameMode = (CGameMode)UniPlug.CUniPlug.Instance.sceneManager.GetScreen ("GameMode");
                gameMode.nextPageReady = false;
                gameMode.Dual = false;
            }else if(nextscreen.name.StartsWith("GameMode")) {
            	CGameMode gameMode = (CGameMode)nextscreen;
				gameMode.nextPageReady = false;
				gameMode.Dual = false;

            }
        }

        /// <summary>
        /// Finds the clicked row by comparing UIButton.current with each row's root, then acts on
        /// the toggle's current value.
        /// </summary>
        public void OnClickBoostItem() {
            UniPlug.CUniPlug.DebugLog("=== OnClickBoostItem");

            BoostItem item = null;
            foreach (BoostItem bst in itemList) {
                if (bst.trsRoot == UIButton.current.gameObject.transform) {
                    item = bst;
                    break;
                }
            }

            if (item == null) { //이런일은 없어야할 거다. 하지만... 혹시.. 그래도 이건 해줌
                item.root.GetComponent<UIToggle> ().value = false;
                UniPlug.CUniPlug.DebugLog("OnClickBoostItem : cannot find item");
                return;
            }
            if (item != null) {

                //듀얼에서는 부스터 갯수가 적기때문에 예외처리를 함. 하드코딩이지만,ㅋㅋ

                if (missionType == 1301 && item.type != 4) {
                    // Clicks on rows other than type 4 do nothing under this mission type.
                    return;
                }




                // A checked row with stock is shown in the detail panel, added to currentItem and
                // shown with one less. A checked row without stock is unselected and offered for
                // sale. An unchecked row gives its unit back if its toggle is enabled; a disabled
                // toggle means an out-of-stock row, which opens the buy popup.
                UIToggle toggle = item.root.gameObject.GetComponent<UIToggle> ();

                //선택했을때
                UniPlug.CUniPlug.DebugLog("====current item toggle value : " + toggle.value);
                if (toggle.value == true) {
                    if (item.amount > 0) {
                        itemImg.spriteName = item.spriteProduct.spriteName;
                        itemName.text = item.spriteItemName;
                        Item_Desc.text = item.description;
                        m_nSelItem = item.type;
                        BP2NetUser.Instance.currentItem.Add (item.type);

                        int cnt = item.amount;

                        // This is true right after the Add above, so the count always drops by one
                        // here. Example: amount 3 shows 2.
                        if(checkSelectedBoostItem(item.type)) {
                            cnt--;
                        }

                        item.setAmount (cnt);
                        item.Select ();

                    }

                    else {
                        item.DeSelect ();
                        new CPopBuyBoostItem (item.type, item.spriteItemName, item.description) { cb = this.OnBuyBoostItemCB }.Show ();
                    }
                }

                //선택해제했을때
                else {
                    item.DeSelect ();
                    if (item.root.GetComponent<UIToggle> ().enabled == true) {
                        var cnt = item.amount;

                        // Gives back the unit taken on selection, e.g. 2 becomes 3.
                        if (checkSelectedBoostItem (item.type)) {
                            cnt++;
                        }

                        item.setAmount (cnt);
                        // List.Remove drops only the first matching entry.
                        BP2NetUser.Instance.currentItem.Remove (item.type);
                        m_nSelItem = -1;
                    }
                    else {
                        new CPopBuyBoostItem (item.type, item.spriteItemName, item.description) { cb = this.OnBuyBoostItemCB }.Show ();

                    }
                }
            }

            // The detail panel replaces the default description only while a selection is
            // remembered.
            if (m_nSelItem == -1) {
                Desc_Default.gameObject.SetActive (true);
            itemImg.gameObject.SetActive (false);
            }
                else {
                    Desc_Default.gameObject.SetActive (false);
                    itemImg.gameObject.SetActive (true);
                }
            }

    /// <summary>
    /// Linear search of currentItem; true if the type appears at least once.
    /// </summary>
    private bool checkSelectedBoostItem(int itemType) {
        bool result = false;
        foreach (int selectedBooster in BP2NetUser.Instance.currentItem) {
            if(selectedBooster == itemType) {
                result = true;
                break;
            }
        }

        return result;
    }

        /// <summary>
        /// Opens the buy popup for the last selected row and does nothing when no row is selected.
        /// </summary>
        public void OnClickButtonItemBuy () {
            if (m_nSelItem != -1) {
                BoostItem item = null;
                foreach (BoostItem bst in itemList) {
                    if (bst.type == m_nSelItem) {
                        item = bst;
                        break;
                    }
                }
                if (item == null) { //이런일은 없어야할 거다. 하지만... 혹시.. 그래도 이건 해줌
                    item.root.GetComponent<UIToggle> ().value = false;
                    return;
                }

                new CPopBuyBoostItem (item.type, item.spriteItemName, item.description) { cb = this.OnBuyBoostItemCB }.Show ();
            }
        }

        /// <summary>
        /// After a purchase, reloads the owned count. A row that is already selected keeps its
        /// selection and shows one less. Otherwise the toggle is checked and the row's click is
        /// replayed through UIButton.current, so OnClickBoostItem runs its select path. Example:
        /// buying up to 5 on an unselected row shows 5, then the replayed click selects it and
        /// shows 4.
        /// </summary>
        public void OnBuyBoostItemCB ( int itemType) {
            BoostItem item = null;
            foreach (BoostItem bst in itemList) {
                if (bst.type == itemType) {
                    item = bst;
                    break;
                }
            }
            if (item != null) {
                int cnt = BP2NetUser.Instance.GetItemCount (item.type);
                item.setAmount (cnt);

                if (checkSelectedBoostItem(item.type)) {
                    cnt--;

                    item.trsRoot.GetComponent<UIToggle>().value = true;
                    item.setAmount(cnt);
                    item.Select();
                }
                else { 
                    item.trsRoot.GetComponent<UIToggle>().value = true;
                    // OnClickBoostItem finds its row through UIButton.current, so it is set for
                    // the replay and cleared afterwards.
                    UIButton.current = item.trsRoot.GetComponent<UIButton>();
                    EventDelegate.Execute (UIButton.current.onClick);
                    UIButton.current = null;
                }

            }
        }

        /// <summary>
        /// Remembers which button started the flow, because the outcome is only decided in the
        /// later memory-info and ChangeItemSlot callbacks.
        /// </summary>
        BTNCLICK m_ButtonClicked;
        enum BTNCLICK
        {
            START = 0,
            QUCIK_MATCHING = 1,
            INVITE_FRIEND = 2,
        }

        public void onClick_Start () {
            m_ButtonClicked = BTNCLICK.START;
            UniPlug.CUniPlug.Instance.getMemoryInfo (GetMemoryInfoCallback);
        }

        /// <summary>
        /// The return code is only logged. Start in special-match mode plays missionIdx; start in
        /// single mode plays the negated difficulty, e.g. mapDifficulty 2 gives -2. Every other
        /// case goes to Double_Play.
        /// </summary>
        private void OnChangeItemSlot (int retCode) {
            UniPlug.CUniPlug.DebugLog (" OnChangeItemSlot : " + retCode);

            if (m_ButtonClicked == BTNCLICK.START) {
            	if(m_Mode == MODE.SPECIAL_MATCH_START) {
					BP2Net.Instance.StartPlay (missionIdx, OnStartPlay);
					return;
				}else if(m_Mode == MODE.SINGLE_START) {
					BP2Net.Instance.StartPlay ((CCarrier.Instance.mapDifficulty) * -1, OnStartPlay);
					return;
				}
            }

            // Start in INVITED_START also reaches here and becomes FRIEND_GUEST, since the invited
            // check comes before the button checks.
            CDouble_Play doublePlay = (CDouble_Play)UniPlug.CUniPlug.Instance.sceneManager.GetScreen ("Double_Play");
            if (m_Mode == MODE.INVITED_START) {
                BP2NetClient.Instance.removeOnNTFriendInviteCancel ();
                doublePlay.SetMode (CDouble_Play.MODE.FRIEND_GUEST);
            }
            else if (m_ButtonClicked == BTNCLICK.QUCIK_MATCHING) {
                doublePlay.SetMode (CDouble_Play.MODE.QUICK_MATCHING);
            }
            else if (m_ButtonClicked == BTNCLICK.INVITE_FRIEND) {
                doublePlay.SetMode (CDouble_Play.MODE.FRIEND_HOST);
            }

            ((CSceneManager)UniPlug.CUniPlug.Instance.sceneManager).DoNextScreen ("Double_Play");
        }



        public void onClick_QuickMatching () {
            m_ButtonClicked = BTNCLICK.QUCIK_MATCHING;
            UniPlug.CUniPlug.Instance.getMemoryInfo (GetMemoryInfoCallback);
        }

        /// <summary>
        /// One login type is sent to a social popup instead; otherwise a friend game is allowed
        /// only when the user has at least one mutual friend.
        /// </summary>
        public void onClick_WithFriends () {

            if(HSPCore.GetInstance().GetLoginType() == HSPCore.HSPLoginType.HSP_LOGIN_TYPE_HEYSTAR) {
                CSocial pop = new CSocial(1);
                pop.Show();
                return;
            }

            if (BP2NetFriends.Instance.mutualFriends.Count > 0) {
                m_ButtonClicked = BTNCLICK.INVITE_FRIEND;
                UniPlug.CUniPlug.Instance.getMemoryInfo (GetMemoryInfoCallback);
            }
            else {
                CPopupManager.Instance.ShowAlert (Localization.Get ("TITLE_NOTIFICATION"), Localization.Get ("FR_LBL_NO_FRIEND"));
            }

        }

        /// <summary>
        /// Looks up the larva cost in the first static_larva entry by button and mode: special, one
        /// key per difficulty 0 to 2, or versus for invited, quick-match and friend games. A case
        /// not matched leaves the cost at 0, which always passes. Enough larva calls ChangeItemSlot
        /// with OnChangeItemSlot; otherwise an alert is shown. Example: cost 5 against 3 larva
        /// shows the alert.
        /// </summary>
        void GetMemoryInfoCallback (int code, uint total, uint free, uint used) {
            int needLarva = 0;

            if (m_ButtonClicked == BTNCLICK.START) {
          	if(m_Mode == MODE.SPECIAL_MATCH_START) {
                needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["special"].AsInt;
            } else if ((m_Mode == MODE.SINGLE_START)) {
                switch (CCarrier.Instance.mapDifficulty) {
                    case 0:
                        needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["original"].AsInt;
                        break;
                    case 1:
                        needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["maniac"].AsInt;
                        break;
                    case 2:
                        needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["god"].AsInt;
                        break;
                   }
                } else if (m_Mode == MODE.INVITED_START) {
                    needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["versus"].AsInt;
                }
            }
            else if (m_ButtonClicked == BTNCLICK.QUCIK_MATCHING) {
                needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["versus"].AsInt;
            }
            else if (m_ButtonClicked == BTNCLICK.INVITE_FRIEND) {
                needLarva = BP2Net.Instance.baseData ["static_larva"] [0] ["versus"].AsInt;
            }
            UniPlug.CUniPlug.DebugLog("need larva : " + needLarva + " my larva : " + BP2NetUser.Instance.larva);

            if (needLarva <= BP2NetUser.Instance.larva) {
                BP2Net.Instance.ChangeItemSlot (OnChangeItemSlot);
            }
            else {
                CPopupManager.Instance.ShowAlert (Localization.Get ("TITLE_NOTIFICATION"), Localization.Get ("DP_LBL_NOTENOUGH_LARVA"));

            }
        }

        /// <summary>
        /// Removes itself from the popup's OnHide before starting play. A positive missionIdx plays
        /// that mission; otherwise the value is the difficulty plus one, negated, e.g.
        /// mapDifficulty 0 gives -1.
        /// </summary>
        public void RunStartPlay (CPopupManager.CPopupBase popup) {
            popup.OnHide -= RunStartPlay;
            if (missionIdx > 0) {
                BP2Net.Instance.StartPlay (missionIdx, OnStartPlay);
            } else {
                BP2Net.Instance.StartPlay ((CCarrier.Instance.mapDifficulty + 1) * -1, OnStartPlay);
            }
        }

        /// <summary>
        /// A return code of 1 sets the game state, using up one special-match ticket locally if the
        /// user has any. It then closes all popups, unloads unused assets, runs a collection and
        /// loads the "loading" scene.
        /// </summary>
        public void OnStartPlay (int retCode) {
            // Load Play Scene
            if (retCode == 1) {
                if (missionIdx > 0) {
                    CCarrier.Instance.SetState (CCarrier.STATE.INGAME_SPECIAL_MATCH);
                    CCarrier.Instance.specialMatchIdx = missionIdx;
                    CCarrier.Instance.specialMatchType = this.missionType;

                    if (BP2NetUser.Instance.specialMatchTicket > 0) {
                        BP2NetUser.Instance.specialMatchTicket--;
                    }
                }
                else {
                    CCarrier.Instance.specialMatchIdx = 0;
                    CCarrier.Instance.SetState (CCarrier.STATE.INGAME_SINGLE_PLAY);
                }

                CPopupManager.Instance.RemoveAll ();

                Resources.UnloadUnusedAssets ();
                System.GC.Collect ();

                Application.LoadLevel ("loading");
            }
            else if (retCode == (int)BP2Net.ERRORCODE.NOT_ENOUGH_LARVA) { // 라바 인자 오류
                //라바가 부족합니다.
                CPopupManager.Instance.ShowAlert (Localization.Get ("TITLE_NOTIFICATION"), Localization.Get ("DP_LBL_NOTENOUGH_LARVA"));
            }
            else {
                // Any other code shows the error text for that code.
                CPopupManager.Instance.ShowAlert ("실행 불가", BP2Net.Instance.getLocalizedErrorString ((BP2Net.ERRORCODE)retCode));
            }
        }

    }
