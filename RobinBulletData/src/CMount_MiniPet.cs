/*
 * Lets the player choose which owned minipet goes into one slot and sends that choice to the
 * server. Show(slot, dbIdx) fills MiniPetList with one grid entry per inventory pet, up to four
 * placeholders and possibly an extension-purchase button. It then labels pets already in slots,
 * sorts by name and preselects the given pet. Tapping an entry runs OnClickPet, which keeps at
 * most one real pet toggled and calls mount to refresh the detail panel and the mounted property.
 * onClick_Change writes mounted into currentMiniPet[slotNo] before the request, and
 * OnChangeMiniPetSlot restores the previous value on any failure code.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMount_MiniPet : CPopupManager.CPopupBase
{
    // 버튼/텍스트/
    public GameObject Img_CurrentPet;
    public GameObject Level_CurrentPet;
    public GameObject Name_CurrentPet;
    public GameObject MType_CurrentPet;
    public GameObject Description;
    public GameObject LevelEffect;
    public GameObject CurrentNum;
    public GameObject CurrentMax;

    public GameObject Btn_NameSort;
    public GameObject Btn_LevelSort;
    public GameObject Btn_Change;
    public GameObject Btn_Close;

    GameObject goGrid;

    
    public int MiniPetMax;

    /// <summary>
    /// Zero-based slot being edited, set by Show. Adding 97 turns it into a letter, so slot 0 shows
    /// as a and slot 1 as b.
    /// </summary>
    public int slotNo
    {
        get;
        private set;
    }

    GameObject BtnExtention;

    /// <summary>
    /// DB index that was in the slot when Show was called. OnClickPet uses it to hide that pet's
    /// slot label once another pet is picked.
    /// </summary>
    ulong mountedMiniPetDBIdx;


    /// <summary>
    /// One grid entry, where level also marks the kind: real pets keep their level, the extension
    /// button uses -1 and placeholders use -2. Only real pets get SlotName, sprite and Level set,
    /// which is why OnClickPet tests level &gt;= 0 before touching other entries.
    /// </summary>
    public class Pet
    {
        public GameObject goPet;
        public GameObject SlotName;
        public UISprite sprite;
        public GameObject Use;
        public GameObject Level;
        public int level;
        public string name;
        public string ename;

        public ulong miniPetDBIdx;  // minipet db idx
        public int idx;             // minipet inventory index
        public int type;        
    };

    // 미니펫 리스트
    public List<Pet> MiniPetList = new List<Pet>();


    /// <summary>
    /// Slot value saved by onClick_Change so OnChangeMiniPetSlot can put it back. It is
    /// ulong.MaxValue until the first change.
    /// </summary>
    ulong prevMiniPet = ulong.MaxValue;

    // 생성자
    public CMount_MiniPet() : base()
    {
        Init("BP2UI/Prefabs/Mount_MiniPet");
    }

    /// <summary>
    /// Finds the detail-panel widgets, the count labels and the sort, change and close buttons
    /// once. The count and max labels are filled here; only the max label is refreshed later, by
    /// OnHideBuyExtension.
    /// </summary>
    protected override void onInit()
    {
        GameObject targetPetInfo = (m_goWindow.transform.Find("AnchorTop").Find("PetInfo").Find("Box_ImgPet")).gameObject;
        
        Img_CurrentPet = (targetPetInfo.transform.Find("Img_Pet")).gameObject;
        MType_CurrentPet = (targetPetInfo.transform.Find("MissileType")).gameObject;

        targetPetInfo = (m_goWindow.transform.Find("AnchorTop").Find("PetInfo")).gameObject;

        Level_CurrentPet = (targetPetInfo.transform.Find("Level")).gameObject;
        Name_CurrentPet = (targetPetInfo.transform.Find("Name")).gameObject;
        Description = (targetPetInfo.transform.Find("Desc")).gameObject;
        LevelEffect = (targetPetInfo.transform.Find("LevelEffect")).gameObject;


        GameObject view_title = (m_goWindow.transform.Find("AnchorTop").Find("View_MiniPet").Find("Title")).gameObject;

        CurrentNum = (view_title.transform.Find("CurrentNum")).gameObject;
        CurrentNum.GetComponent<UILabel>().text = BP2NetUser.Instance.miniPetInventory.Count.ToString();

        CurrentMax = (view_title.transform.Find("Max")).gameObject;
        CurrentMax.GetComponent<UILabel>().text = BP2NetUser.Instance.miniPetInventoryCount.ToString();

        GameObject view_minipet = (m_goWindow.transform.Find("AnchorTop").Find("View_MiniPet")).gameObject;
        Btn_NameSort = (view_minipet.transform.Find("Btn_Name")).gameObject;
        Btn_NameSort.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClick_NameSort));

        Btn_LevelSort= (view_minipet.transform.Find("Btn_Level")).gameObject;
        Btn_LevelSort.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClick_LevelSort));

		GameObject AnchorBottom = (m_goWindow.transform.Find("AnchorBottom")).gameObject;
        Btn_Change = (AnchorBottom.transform.Find("BtnChange")).gameObject;
        Btn_Change.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClick_Change));

        Btn_Close = (AnchorBottom.transform.Find("BtnClose")).gameObject;
        Btn_Close.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClickBtnCancel));

        goGrid = (m_goWindow.transform.Find("AnchorTop").Find("View_MiniPet").Find("Scroll").Find("Grid")).gameObject;
		backToClose = true;

        base.onInit();
    }

    /// <summary>
    /// Every entry shares this handler, so it finds the clicked one by comparing each entry's
    /// UIButton with UIButton.current. The loop does not stop at a match, and with no match the
    /// method returns without changes.
    /// </summary>
    void OnClickPet()
    {
        int i = -1;
        for (int j = 0; j < MiniPetList.Count; j++)
        {
            if (MiniPetList[j].goPet.GetComponent<UIButton>() == UIButton.current)
            {
                i = j;
            }
        }

        if (i == -1)
        {
            return;
        }
        
        //  이미 사용중인 슬롯의 미니펫일 경우
        if (MiniPetList[i].SlotName.activeSelf && string.Compare("zone_" + (char)(slotNo + 97), MiniPetList[i].SlotName.GetComponent<UISprite>().spriteName) != 0)
        {
            // A visible slot label whose sprite is not this slot's zone_ name marks a pet placed
            // in another slot (slot 1 expects zone_b). Its toggle is turned back off and an alert
            // is shown instead of mounting it.
            MiniPetList[i].goPet.GetComponent<UIToggle>().value = false;
            CPopupManager.Instance.ShowAlert("알 림", Localization.Get("MM_LBL_ALREADY_MPET"));
            return;
        }

        // Turning a pet on clears every other real pet's toggle and hides the label of any of them
        // that held this slot at opening or is selected now. Turning a pet off hides its label and
        // clears the selection.
        if (MiniPetList[i].goPet.GetComponent<UIToggle>().value)
        {
            for (int j = 0; j < MiniPetList.Count; j++)
            {
                if (j != i && MiniPetList[j].level >= 0)
                {
                    MiniPetList[j].goPet.GetComponent<UIToggle>().value = false;

                    if (mountedMiniPetDBIdx == MiniPetList[j].miniPetDBIdx || mounted == MiniPetList[j].miniPetDBIdx)
                    {
                        MiniPetList[j].SlotName.SetActive(false);
                    }
                }
            }

            mount(i);
        } 
        else 
        {
            MiniPetList[i].SlotName.SetActive(false);

            mount(-1);
        }
    }

    /// <summary>
    /// DB index of the pet chosen in this popup, or ulong.MaxValue for none. This is the value
    /// onClick_Change writes into the slot.
    /// </summary>
    public ulong mounted
    {
        get;
        private set;
    }

    /// <summary>
    /// Fills the detail panel from entry miniPetListIdx, reading missile type and descriptions from
    /// the inventory through the entry's idx. It then labels the entry with this slot's zone_
    /// sprite and records its DB index in mounted. -1 instead blanks the panel, shows the
    /// choose-a-pet text and sets mounted to ulong.MaxValue.
    /// </summary>
    void mount(int miniPetListIdx)
    {
        if (miniPetListIdx == -1)
        {
            Img_CurrentPet.GetComponent<UISprite>().spriteName = null;
            MType_CurrentPet.GetComponent<UISprite>().spriteName = null;

            Level_CurrentPet.GetComponent<UILabel>().text = null;
            Name_CurrentPet.GetComponent<UILabel>().text = null;
            Description.GetComponent<UILabel>().text = Localization.Get ("MM_LBL_CHOICE_MPET");
            LevelEffect.GetComponent<UILabel>().text = null;

            mounted = ulong.MaxValue;
        }
        else
        {
            Img_CurrentPet.GetComponent<UISprite>().spriteName = MiniPetList[miniPetListIdx].ename;
            MType_CurrentPet.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.miniPetInventory[MiniPetList[miniPetListIdx].idx].missileTypeSpriteName;
            Level_CurrentPet.GetComponent<UILabel>().text = MiniPetList[miniPetListIdx].level.ToString();
            Name_CurrentPet.GetComponent<UILabel>().text = MiniPetList[miniPetListIdx].name;
            Description.GetComponent<UILabel>().text = BP2NetUser.Instance.miniPetInventory[MiniPetList[miniPetListIdx].idx].description;
            LevelEffect.GetComponent<UILabel>().text = BP2NetUser.Instance.miniPetInventory[MiniPetList[miniPetListIdx].idx].levelupDescription;
            
            MiniPetList[miniPetListIdx].SlotName.SetActive(true);
            MiniPetList[miniPetListIdx].SlotName.GetComponent<UISprite>().spriteName = "zone_" + (char)(97 + slotNo);

            mounted = MiniPetList[miniPetListIdx].miniPetDBIdx;
        }
        
    }

    /// <summary>
    /// Selects a pet by DB index: sets the matching entry's toggle and calls mount(int) with its
    /// position. ulong.MaxValue does nothing, and an index with no entry ends in mount(-1). Calls
    /// written as mount(-1) bind to the int overload, because -1 cannot convert to ulong.
    /// </summary>
    void mount(ulong miniPetDBIdx)
    {
        int index = -1;
        if (miniPetDBIdx < ulong.MaxValue)
        {
            for (int i = 0; i < MiniPetList.Count; i++)
            {
                if (MiniPetList[i].miniPetDBIdx == miniPetDBIdx)
                {
                    MiniPetList[i].goPet.GetComponent<UIToggle>().value = true;
                    index = i;
                    break;
                }
            }

            mount(index);
        }
    }

    /// <summary>
    /// Builds the grid for one slot. MiniPetList is only appended to here; it is emptied in onHide.
    /// </summary>
    public void Show(int slot, ulong mountedMiniPetDBIdx)
    {
        slotNo = slot;
        this.mountedMiniPetDBIdx = mountedMiniPetDBIdx;

        UniPlug.CUniPlug.DebugLog ("slotNo : " + slot + " minipet = " + mountedMiniPetDBIdx);

        int itemCount = BP2NetUser.Instance.miniPetInventory.Count;
       	float col_x = 0;
       	float col_y = 0;
        float cellWidth = goGrid.GetComponent<UIGrid>().cellWidth;
        float cellHeight = goGrid.GetComponent<UIGrid>().cellHeight;
        int maxPerLine = goGrid.GetComponent<UIGrid>().maxPerLine;

        // Each inventory pet gets its own prefab instance. The positions set in this loop are
        // provisional, since onClick_NameSort lays all entries out again before the popup opens.
        for (int i = 0; i < itemCount; i++)
        {
            Pet p = new Pet();
            p.goPet = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/MiniPet_Prefab"));
            p.miniPetDBIdx = BP2NetUser.Instance.miniPetInventory[i].idx;
            p.idx			   = i;
            p.level = BP2NetUser.Instance.miniPetInventory[i].level;
            p.name = BP2NetUser.Instance.miniPetInventory[i].name;
            p.ename = BP2NetUser.Instance.miniPetInventory[i].ename;
            p.type = BP2NetUser.Instance.miniPetInventory[i].type;
            p.goPet.transform.parent = goGrid.transform;
            p.goPet.transform.localScale = Vector3.one;
            p.goPet.transform.localPosition = new Vector3(col_x, col_y, 0);

			p.SlotName = p.goPet.transform.Find ("Slot_Name").gameObject;
			p.SlotName.SetActive (false);

			p.sprite = (p.goPet.transform.Find ("Img_Pet")).GetComponent<UISprite>(); 
			p.sprite.spriteName = BP2NetUser.Instance.miniPetInventory[i].ename;

			p.Level = (p.goPet.transform.Find("Level")).gameObject;
			p.Level.GetComponent<UILabel>().text = p.level.ToString();
			(p.goPet.transform.Find("Name")).gameObject.GetComponent<UILabel>().text = BP2NetUser.Instance.miniPetInventory[i].name;

			(p.goPet.transform.Find("Checkmark2")).gameObject.SetActive(false);
            p.goPet.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.OnClickPet));
            p.goPet.GetComponent<UIToggle>().value = false;

            // Starts a new row after every maxPerLine entries. With 4 per line, i = 3 ends the
            // first row, so i = 4 starts at x = 0 one cellHeight lower.
            if (i > 0 && (i + 1) % (maxPerLine) == 0)
            {
                col_x = 0;
                col_y += cellHeight;
            }
            else
            {
                col_x += cellWidth;
            }

            MiniPetList.Add(p);
        }

        // 보유한 미니펫 수가 5개 안될 경우 필요하다
        if (itemCount < 5)  
        {
            // With fewer than five pets, four placeholder entries with level -2 are added; they
            // get no click handler and no slot label.
            for (int i = 0; i < 4; i++)
            {
                Pet p = new Pet();
                p.goPet = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/zDummyPet_Prefab"));
		 		p.goPet.transform.parent = goGrid.transform;
                p.goPet.transform.localScale = Vector3.one;
				p.goPet.transform.localPosition = new Vector3(col_x, col_y, 0);
                p.level = -2;
                p.name = "히히";
                if (i > 0 && (i + 1) % (maxPerLine) == 0)
                {
                    col_x = 0;
                    col_y += cellHeight;
                }
                else
                {
                    col_x += cellWidth;
                }
				MiniPetList.Add(p);
            }
        }

        // The extension button is added only while miniPetInventoryCount is below the amount in
        // the last row of static_tbl_minipetstore. Its click opens CBuy_Extension rather than
        // selecting a pet.
        int buyableMaxItemIndex = BP2Net.Instance.baseData["static_tbl_minipetstore"].AsArray.Count;

        if (BP2NetUser.Instance.miniPetInventoryCount < BP2Net.Instance.baseData["static_tbl_minipetstore"][buyableMaxItemIndex - 1]["amount"].AsInt)
        {

            Pet p = new Pet();
            p.goPet = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/zBtn_Extension"));
            p.goPet.GetComponent<UIButton>().AddOnClick(this.OnClick_Extension);
            p.level = -1;
            p.name = "햐";
            p.goPet.transform.parent = goGrid.transform;
            p.goPet.transform.localScale = Vector3.one;
            p.goPet.transform.localPosition = new Vector3(cellWidth * (itemCount % 4), cellHeight * (itemCount / 4), 0);


            MiniPetList.Add(p);
        }

        // 슬롯에 장착된 펫 구분용 이름
        string slotString = "slot_";

        // Labels each pet already in a slot with slot_ plus that slot's letter (slot_a for slot 0)
        // by matching the record's idx against each entry's miniPetDBIdx. A slot value with no
        // inventory record labels nothing. The lookup depends only on i, so every inner pass gets
        // the same record.
        for (int i = 0; i < BP2NetUser.Instance.currentMiniPet.Count; i++)
        {
            string slotName = slotString + (char)(97 + i);
            for (int j = 0; j < MiniPetList.Count; j++)
            {
                BP2NetUser.MiniPet mpInfo = BP2NetUser.Instance.FindMiniPetInInventory(BP2NetUser.Instance.currentMiniPet[i]);                

                if (mpInfo != null)
                {
                    if (mpInfo.idx == MiniPetList[j].miniPetDBIdx)
                    {
                        MiniPetList[j].SlotName.SetActive(true);
                        MiniPetList[j].SlotName.GetComponent<UISprite>().spriteName = slotName;
                        break;
                    }
                }
            }
        }

        // Sorting runs before preselection, so the final order and positions come from
        // onClick_NameSort. Preselection then sets the toggle and panel for the slot's current
        // pet, or clears the panel when the slot is empty.
        onClick_NameSort();

        if (mountedMiniPetDBIdx == ulong.MaxValue)
        {
            mount(-1);
        }
        else
        {
            mount(mountedMiniPetDBIdx);
        }

        Show();
    }

    /// <summary>
    /// Opens the purchase popup and waits for it to close.
    /// </summary>
    void OnClick_Extension()
    {
        CBuy_Extension po = new CBuy_Extension();
        po.OnHide += OnHideBuyExtension;
        po.Show();
    }

    /// <summary>
    /// Unsubscribes itself so the handler runs once per purchase popup, then shows the new
    /// capacity. The entries are not rebuilt, so the extension button stays until the next Show.
    /// </summary>
    void OnHideBuyExtension(CPopupManager.CPopupBase p)
    {
        p.OnHide -= OnHideBuyExtension;
		CurrentMax.GetComponent<UILabel>().text = (p as CBuy_Extension).minipetMaxCount.ToString();
    }

    /// <summary>
    /// Destroys every instantiated entry (pets, placeholders and button) and empties the list, so
    /// the next Show starts fresh.
    /// </summary>
    protected override void onHide()
    {
        for (int i = 0; i < MiniPetList.Count; i++)
        {
			GameObject.Destroy (MiniPetList[i].goPet);
        }
        MiniPetList.Clear();
        base.onHide();
    }

	/// <summary>
	/// Sorts with string.Compare on names, so placeholders and the extension button are ordered
	/// among the pets by their own fixed names. Every entry is detached and reattached in list
	/// order, which leaves the grid's children in sorted order before UIGrid.Reposition does the
	/// final layout.
	/// </summary>
	public void onClick_NameSort()
	{
		Btn_LevelSort.GetComponent<UIToggle>().value = false;
		Btn_NameSort.GetComponent<UIToggle>().value = true;
		MiniPetList.Sort((x, y) => (string.Compare (x.name, y.name)));

		float col_x = 0;
		float col_y = 0;
		
		float cellWidth = goGrid.GetComponent<UIGrid>().cellWidth;
		float cellHeight = goGrid.GetComponent<UIGrid>().cellHeight;
		int maxPerLine = goGrid.GetComponent<UIGrid>().maxPerLine;


		foreach(CMount_MiniPet.Pet p in MiniPetList)
		{
			p.goPet.transform.parent = null;
		}

		for(int i = 0; i < MiniPetList.Count; i++)
		{
			// 아이콘 위치 리포지션
			MiniPetList[i].goPet.transform.localPosition = new Vector3(col_x, col_y,0);				
			
			if (i > 0 && (i + 1) % (maxPerLine) == 0)
			{
				col_x = 0;
				col_y += cellHeight;
			}
			else
			{
				col_x += cellWidth;
			}
			MiniPetList[i].goPet.transform.parent = goGrid.transform;
		}

		goGrid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Sorts by level, highest first, so the extension button (-1) and then the placeholders (-2)
	/// end up last. List.Sort is not stable, so pets of equal level may swap places between sorts.
	/// </summary>
	public void onClick_LevelSort()
	{
		Btn_LevelSort.GetComponent<UIToggle>().value = true;
		Btn_NameSort.GetComponent<UIToggle>().value = false;
		MiniPetList.Sort(delegate (Pet x, Pet y)
		     {
				if(x.level < y.level) return 1;
				else if (x.level > y.level) return -1;
				else return 0;
									      });

		float col_x = 0;
		float col_y = 0;

		float cellWidth = goGrid.GetComponent<UIGrid>().cellWidth;
		float cellHeight = goGrid.GetComponent<UIGrid>().cellHeight;
		int maxPerLine = goGrid.GetComponent<UIGrid>().maxPerLine;

		foreach(CMount_MiniPet.Pet p in MiniPetList)
		{
			p.goPet.transform.parent = null;
		}

		for(int i = 0; i < MiniPetList.Count; i++)
		{
			// 아이콘 위치 리포지션
			MiniPetList[i].goPet.transform.localPosition = new Vector3(col_x, col_y,0);				
			
			if (i > 0 && (i + 1) % (maxPerLine) == 0)
			{
				col_x = 0;
				col_y += cellHeight;
			}
			else
			{
				col_x += cellWidth;
			}
			MiniPetList[i].goPet.transform.parent = goGrid.transform;
		}

		for(int i = 0; i < MiniPetList.Count; i++)
		{
			UniPlug.CUniPlug.DebugLog("4444444 petlist[" + i + "]= " + MiniPetList [i].name);
		}

		goGrid.GetComponent<UIGrid>().Reposition();

	}


	// 장착 버튼 클릭
	public void onClick_Change()
	{
		// preMiniPet 을 기억해 둬서 네트워크 에러시에 이전 상태로 되돌림
		prevMiniPet = BP2NetUser.Instance.currentMiniPet[slotNo];

		// BP2NetUser 의 currentMiniPet을 바꾸지만 서버와 연결에 문제가 생기면 원래의 상태로 되돌린다.
		BP2NetUser.Instance.currentMiniPet[slotNo] = mounted;

		// The result arrives in OnChangeMiniPetSlot. Until then the local slot already holds the
		// new value; a mounted of ulong.MaxValue empties the slot.
		BP2Net.Instance.ChangeMiniPetSlot(OnChangeMiniPetSlot);
	}

	/// <summary>
	/// retCode 1 is success and only shows an alert, worded for an emptied or a filled slot. Every
	/// other code restores the saved slot value and clears the panel with mount(-1). The three
	/// named error codes show an alert; any other code is only logged.
	/// </summary>
	public void OnChangeMiniPetSlot(int retCode)
	{
		if (retCode == 1)
		{
			UniPlug.CUniPlug.DebugLog("success");

            if (mounted == ulong.MaxValue)
            {
                CPopupManager.Instance.ShowAlert("해제 완료", Localization.Get("MM_LBL_DELETE_MPET_SLOT"));
            }
            else
            {
                CPopupManager.Instance.ShowAlert("장착 완료", Localization.Get("MM_LBL_MOUNT_MPET"));
            }
		}
        else if (retCode == (int)BP2Net.ERRORCODE.NOT_OWNED_MINIPET)
        {
            BP2NetUser.Instance.currentMiniPet[slotNo] = prevMiniPet;
            mount(-1);                
            CPopupManager.Instance.ShowAlert("사용 불가", Localization.Get("MM_LBL_CANT_USE_MPET"));
        }
        else if (retCode == (int)BP2Net.ERRORCODE.LOCKED_MINIPET_SLOT)
        {
            BP2NetUser.Instance.currentMiniPet[slotNo] = prevMiniPet;
            mount(-1);                
            CPopupManager.Instance.ShowAlert("사용 불가", Localization.Get("MM_LBL_CANT_USE_SLOT"));
        }
        else if (retCode == (int)BP2Net.ERRORCODE.MOUNTED_MINIPET)
        {
            BP2NetUser.Instance.currentMiniPet[slotNo] = prevMiniPet;
            mount(-1);
            CPopupManager.Instance.ShowAlert("장착 불가", Localization.Get("MM_LBL_DONT_MOUNT_MPET"));
        }
		else
		{
			BP2NetUser.Instance.currentMiniPet[slotNo] = prevMiniPet;
            mount(-1);                
			UniPlug.CUniPlug.DebugLog ("fail : (" + retCode + " : " + BP2Net.Instance.getErrorString (retCode) + ")");
		}
	}


	// 취소버튼 클릭
	public void onClickBtnCancel()
	{
		// Closing runs onHide, which destroys the entries. A selection not sent with the change
		// button never reaches currentMiniPet.
		Hide();
	}

}
