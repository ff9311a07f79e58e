/*
 * Runs the mini pet upgrade popup. It lists the player's mini pets, lets one be picked as the
 * upgrade target and others as materials, previews the resulting level and progress, sends the
 * request and animates the result. RefreshMinipetList builds PetList from BP2NetUser's inventory,
 * and every item's click goes to OnClickPet, which either picks the target or toggles a material
 * into SlotList and the second grid. Material toggles, slot Close buttons and Top_mPetClear all
 * change the same shared point, cost, level and list fields. onClick_Upgrade sends that state
 * through CBuyManager. On success OnUpdateMiniPet starts an animation that OnUpdate plays frame by
 * frame before the success popup appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UniPlug;
using UnityEngine;

public class CUpgrade_mPet : CPopupManager.CPopupBase {
	public GameObject	CurrentNum;
	public GameObject	CurrentMax;
	public GameObject	Btn_NameSort;
	public GameObject	Btn_LevelSort;
	public GameObject	UpgradePrice;
	public GameObject	Btn_Upgrade;
	public GameObject	Btn_Close;
	public int	MiniPetMax     = 0;

	public GameObject	Upgrade_Img;
	public GameObject	Upgrade_Level;
	public GameObject	Upgrade_Lv;
	public GameObject	Upgrade_MissileType;
	public GameObject	Upgrade_Name;

	private GameObject	Wall;
	private GameObject 	Particle_1;
	private GameObject 	Particle_2;
	private UIButton	Box_ImgPet;
	private UISprite	Close_Img;

	public GameObject	currentLv;	
	public GameObject	nextLv;	
	public GameObject	Per;
	public GameObject	Progress;

	private UIDragScrollView Container1 = null;
	private UIDragScrollView Container2 = null;
	private UIScrollView Scroll	= null;
	private UIGrid		goGrid = null;

	private UIScrollView Scroll2	= null;
	private UIGrid		goGrid2 = null;

	/// <summary>
	/// Progress fraction of the previewed level after the chosen materials are counted; it becomes
	/// the end fraction of the upgrade animation, and is set to 0 when the slider reads 0 or less.
	/// </summary>
	private float AddPoint;
	/// <summary>
	/// Progress fraction of the target before any material is added, captured at target selection;
	/// the upgrade animation starts the slider here. Methods that declare a local basePoint hide
	/// this field, so it is only written through this.basePoint.
	/// </summary>
	private float basePoint;
	/// <summary>
	/// Target's level as text, taken at target selection. OnUpdate raises it by one each time the
	/// animation passes a level.
	/// </summary>
	private string cLevel;

	public GameObject ProgressBox;
	public GameObject DescBox;
	public GameObject Glow;
	
	/// <summary>
	/// Position of the target in PetList's current order, or -1 when no target is chosen. Material
	/// code indexes PetList with it, so it must be set before any material is toggled.
	/// </summary>
	private int upgradeTargetMiniPetIdx		= -1;
	/// <summary>
	/// Target's own points plus the points of every selected material; removing a material
	/// subtracts the same amount.
	/// </summary>
	private float currentminipetlevelpoint	= 0;
	/// <summary>
	/// levelPoint threshold of the level after the previewed one; it is the upper bound of the
	/// progress bar.
	/// </summary>
	private float nextminipetlevelpoint		= 0;
	/// <summary>
	/// Level the target would reach with the current materials; it is sent with the upgrade
	/// request.
	/// </summary>
	private int upgradeTargetMiniPetLevel	= 0;
	/// <summary>
	/// Sum of the lpCost of every selected material, shown on the upgrade button.
	/// </summary>
	private int upgradeCost					= 0;
	/// <summary>
	/// Number of selected materials; the progress glow is hidden when it drops to 0.
	/// </summary>
	private int GlowNum;
	private int PetIdx;
	/// <summary>
	/// Animation end value: whole levels gained plus AddPoint, so 1.0 stands for one full bar.
	/// </summary>
	private float Next;
	/// <summary>
	/// Animation position in the same units as Next, raised by 0.02 each frame.
	/// </summary>
	private float _base;
	private delegateMpet dele;
	/// <summary>
	/// True while OnUpdate plays the upgrade animation.
	/// </summary>
	bool ani = false;
	private ulong updatedMiniPetDBIdx;
	/// <summary>
	/// Set on the first OnUpdate so the pet list's scroll position is reset only once.
	/// </summary>
	bool keep = false;
	/// <summary>
	/// Counted up every frame; after the animation reaches Next, the success popup opens on a frame
	/// where this count modulo 90 is 89.
	/// </summary>
	private int m_nFrameCount;
	private int PerCent;

	/// <summary>
	/// One entry per inventory mini pet in display order; sorting reorders it, and inventoryIdx
	/// keeps the link back to the inventory.
	/// </summary>
	private List<Pet> PetList			= new List<Pet>();
	/// <summary>
	/// Material slots shown in the second grid, in the order they were added.
	/// </summary>
	private List<Pet> SlotList			= new List<Pet>();
	/// <summary>
	/// Inventory indices sent with the upgrade request: the target's first, then each material as
	/// it is added.
	/// </summary>
	private List<int> updateMiniPetList	= new List<int>();
	
	/// <summary>
	/// One list item or material slot. inventoryIdx links it to BP2NetUser's inventory; petlistIdx,
	/// used only by slots, is the position in PetList of the pet the slot stands for.
	/// </summary>
	public class Pet {
		public GameObject goPet;
		public GameObject SlotName;

		public UISprite BoxBG;

		public UISprite sprite;
		public GameObject Use;
		public GameObject CheckMark;
		public GameObject CheckMark2;
		public int level;
		public string name;
		public string ename;
		public int inventoryIdx;
		public int petlistIdx;
	}
	
	/// <summary>
	/// Gives the popup base the prefab path it builds the window from.
	/// </summary>
	public CUpgrade_mPet() {
		Init("BP2UI/Prefabs/Upgrade_mPet");
	}
	
	protected override void onInit() {
		CUniPlug.DebugLog("On CUpgrade_mPet Inited!!");
        //number setting 
		GameObject goTop = FindObject("AnchorTop:View_MiniPet");

		// Wall is shown while an upgrade animation runs and hidden again when the success popup
		// closes.
		Wall =FindObject("Window:Wall");

		GameObject goTitle = FindObject("Title", goTop);
		CurrentNum = FindObject("CurrentNum", goTitle);
		CurrentMax = FindObject("MaxNum", goTitle);
		
		// Header shows owned mini pets against the inventory capacity; OnHideUpdateMiniPet
		// refreshes both after an upgrade.
		CurrentNum.GetComponent<UILabel>().text 	= BP2NetUser.Instance.miniPetInventory.Count.ToString();
		CurrentMax.GetComponent<UILabel>().text 	= BP2NetUser.Instance.miniPetInventoryCount.ToString();

        //PetScrollView & PetSlotScrollView
		Btn_NameSort = FindObject("Btn_Name", goTop);
		Btn_NameSort.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_NameSort));
		Btn_LevelSort = FindObject("Btn_Level", goTop);
		Btn_LevelSort.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_LevelSort));
	
		Scroll = FindObject("Scroll").GetComponent<UIScrollView>();
		goGrid = FindObject("Grid", Scroll.gameObject).GetComponent<UIGrid>();

		Scroll2 = FindObject("Scroll2").GetComponent<UIScrollView>();
		goGrid2 = FindObject("Grid", Scroll2.gameObject).GetComponent<UIGrid>();
		
		// goTop is reused as a cursor: from here it points at AnchorTop, and later at
		// MiniPetUpgrade, Box_ImgPet and ProgressBox in turn.
		goTop			= m_goWindow.transform.Find("AnchorTop").gameObject;
		Container1	= goTop.transform.Find("Container1").gameObject.GetComponent<UIDragScrollView>();
		Container2 	= goTop.transform.Find("Container2").gameObject.GetComponent<UIDragScrollView>();
		
		// Each drag container forwards its drags to one scroll view: Container1 to the pet list
		// and Container2 to the material slots.
		Container1.scrollView = Scroll;
		Container2.scrollView = Scroll2;


		Btn_Upgrade 	= goTop.transform.Find("Btn_Upgrade").gameObject;
		UpgradePrice	= Btn_Upgrade.transform.Find("Box").Find("Price").gameObject;
		Btn_Upgrade.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick_Upgrade));

		Btn_Close 		= goTop.transform.Find("BtnClose").gameObject;
		Btn_Close.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClickBtnCancel));


		// destination setting
		goTop				= m_goWindow.transform.Find("AnchorTop").Find("MiniPetUpgrade").gameObject;
		DescBox 			= goTop.transform.Find("DescBox").gameObject;
		ProgressBox			= goTop.transform.Find("ProgressBox").gameObject;
		// The progress panel stays hidden until a target is picked; DescBox is shown in its place.
		ProgressBox.SetActive(false);

		goTop = m_goWindow.transform.Find("AnchorTop").Find("MiniPetUpgrade").Find("Box_ImgPet").gameObject;
		Box_ImgPet = goTop.GetComponent<UIButton>();
		// Clicking the big target image clears the whole selection. The button stays disabled
		// until OnClickPet picks a target.
		Box_ImgPet.onClick.Add(new EventDelegate(Top_mPetClear));
		Box_ImgPet.enabled = false;

		Close_Img = goTop.transform.Find("Close").gameObject.GetComponent<UISprite>();
		Close_Img.gameObject.SetActive(false);
		
		Upgrade_Img 		= goTop.transform.Find("Img_Pet").gameObject;
		Upgrade_Level 		= goTop.transform.Find("Level").gameObject;
		Upgrade_Lv 			= goTop.transform.Find("Lv").gameObject;
		Upgrade_MissileType = goTop.transform.Find("MissileType").gameObject;
		Upgrade_Name 		= goTop.transform.Find("Name").gameObject;
	
		Particle_1			= goTop.transform.Find("Pull").gameObject;
		Particle_1.SetActive(false);
		
		Particle_2			= m_goWindow.transform.Find("Thumb").gameObject;
		Particle_2.SetActive(false);
		
		goTop				= m_goWindow.transform.Find("AnchorTop").Find("MiniPetUpgrade").Find("ProgressBox").gameObject;
		currentLv			= goTop.transform.Find("CurrentLv").gameObject;
		currentLv.SetActive(false);
		
		nextLv 				= goTop.transform.Find("NextLv").gameObject;
		Per 				= goTop.transform.Find("Per").gameObject;
		Per.SetActive(false);
		
		Progress 			= goTop.transform.Find("Progress Bar").gameObject;
		Progress.GetComponent<UIProgressBar>().value  = 0f;
		
		Glow 				= Progress.transform.Find("Glow").gameObject;
		Glow.SetActive(false);

		Per.GetComponent<UILabel>().text		= "0%";
		currentLv.GetComponent<UILabel>().text	= "0";
		nextLv.GetComponent<UILabel>().text		= "0";
		
		Upgrade_Img.SetActive(false);
		Upgrade_Level.SetActive(false);
		Upgrade_Lv.SetActive(false);
		Upgrade_MissileType.SetActive(false);
		Upgrade_Name.SetActive(false);
		
		UpgradePrice.GetComponent<UILabel>().text	= "0";
		
		// Centering on a child is kept off and only switched on briefly when a slot has to be
		// brought into view.
		goGrid2.GetComponent<UICenterOnChild>().enabled = false;

		backToClose = true;
		
		base.onInit();
	}
	
	private void		OnClickPet() {
		CUniPlug.DebugLog("***** Click Pet");
		// Finds the clicked item by matching its UIButton against UIButton.current; idx stays -1
		// if nothing matches.
		int idx = -1;
		for (int i=0; i<PetList.Count; i++) {
			if (PetList[i].goPet.GetComponent<UIButton>() == UIButton.current) {
				idx = i;
				PetIdx = idx;
			}
		}
		
		// The target image being visible means a target is chosen, so this click is about
		// materials; otherwise the clicked pet becomes the target.
		if (Upgrade_Img.activeSelf) {
			CUniPlug.DebugLog("==== activeSelf is TRUE");
			// check if selected mini pet is already selected for upgrade
			if (PetList[idx].CheckMark.activeSelf) {
				CUniPlug.DebugLog("======= 이미 선택한 펫인지 아닌지 체크");
				Top_mPetClear();
			}
			else {
				// using other mini pet as materials of upgrading mini pet
                CUniPlug.DebugLog("====선택되지 않은 펫!");
				// SlotName is shown for pets placed in a zone (currentMiniPet), and such pets are
				// refused as materials.
				if (PetList[idx].SlotName.activeSelf) {
					CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("MU_LBL_ANOTHER_MPET"));
					return;
				}

				// A material adds its inventory points to the target's total. If its type differs
				// from the target's, only the whole part is used, so 12.7 adds 12.
				float deltaPoint = BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].point;

				if (BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type !=
					BP2NetUser.Instance.miniPetInventory[PetList[upgradeTargetMiniPetIdx].inventoryIdx].type) {
					deltaPoint = (int)deltaPoint;
				}

				// The item's toggle gives the new state: true adds the pet as a material, false
				// removes it again.
				if (PetList[idx].goPet.GetComponent<UIToggle>().value == true) {
					// add selected mini pet in slot list
					if (SlotList.Count == 0) {
						// Before the first slot is added, whatever the slot grid still holds is
						// detached so only real slots remain.
						goGrid2.transform.DetachChildren();
					}

					CUniPlug.DebugLog ("재료 선택시 ==== " + idx + " : " + PetList[idx].inventoryIdx);

					GlowNum ++;
					Glow.SetActive(true);
					PetList[idx].CheckMark2.SetActive(true);
					PetList[idx].sprite.alpha = 0.5f;

					updateMiniPetList.Add(PetList[idx].inventoryIdx);
						
					// create slot
					Pet pet = new Pet();
					// Builds the slot from its prefab, copying the background, image, name and
					// level of the list item; its Close button calls Top_SelectCancel.
					pet.goPet = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BP2UI/Prefabs/Upgrade_Slot"));
					pet.BoxBG = pet.goPet.transform.Find("Background").gameObject.GetComponent<UISprite>();
					pet.BoxBG.spriteName = PetList[idx].BoxBG.spriteName;
					
					pet.goPet.transform.Find("Close").gameObject.GetComponent<UIButton>().onClick.Add(new EventDelegate(Top_SelectCancel));
					pet.goPet.transform.Find("Img_Pet").gameObject.GetComponent<UISprite>().spriteName = PetList[idx].sprite.spriteName;
					pet.goPet.transform.Find("Name").gameObject.GetComponent<UILabel>().text = PetList[idx].name;
					pet.goPet.transform.Find("Level").gameObject.GetComponent<UILabel>().text = PetList[idx].level.ToString();
					pet.petlistIdx = idx;
					
					goGrid2.AddChild(pet.goPet.transform);
					pet.goPet.transform.localScale = Vector3.one;
	
					goGrid2.repositionNow = true;
					
					SlotList.Add(pet);
					
					// From five slots on, the grid centers on the child at size minus 3 and then
					// switches centering off again. With 5 slots that is child 2; with 8 it is
					// child 5, keeping the newest slots in view.
					if (SlotList.Count >= 5) {
						if (!goGrid2.GetComponent<UICenterOnChild>().enabled) {
							goGrid2.GetComponent<UICenterOnChild>().enabled = true;
						}

						Transform targetTrans = goGrid2.GetChild(goGrid2.GetChildList().size - 3);
						goGrid2.GetComponent<UICenterOnChild>().CenterOn(targetTrans);
						goGrid2.GetComponent<UICenterOnChild>().enabled = false;
					}
					else {
						Scroll2.ResetPosition();
					}

					// lpCost is read from the material's own type table at row level minus 1, so a
					// level 3 material uses row 2. The removal branch subtracts the same value.
					upgradeCost += BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"][PetList[idx].level - 1]["lpCost"].AsInt;

                    CUniPlug.DebugLog("upgradeCost = " + upgradeCost + " " + BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type);
				}
				else {
					GlowNum --;
					
					if (GlowNum == 0) {
						CUniPlug.DebugLog ("glowNum = 0");
						Glow.SetActive(false);
					}
					
					PetList[idx].sprite.alpha = 1.0f;
					PetList[idx].CheckMark2.SetActive(false);

					int deletedElementIdx = -1;

					// remove selected mini pet from slot list
					foreach (Pet pet in SlotList) {
						if (pet.petlistIdx == idx) {
							deletedElementIdx = SlotList.IndexOf(pet);

							goGrid2.RemoveChild(pet.goPet.transform);
							SlotList.Remove(pet);
							UnityEngine.Object.Destroy(pet.goPet);
							break;
						}
					}

					// With five or fewer slots left, the strip is simply reset. Otherwise bounds
					// are recomputed, and the view is re-centered only when the removed slot was
					// among the last five. For example, with 7 left and the removed slot at 3, 3 >
					// 2 re-centers.
					if (SlotList.Count <= 5) {
						if (goGrid2.GetComponent<UICenterOnChild>().enabled) {
							goGrid2.GetComponent<UICenterOnChild>().enabled = false;
						}

						goGrid2.repositionNow = true;
						Scroll2.ResetPosition();
					}
					else {
						goGrid2.repositionNow = true;
						Scroll2.InvalidateBounds();

						if (deletedElementIdx != -1 && deletedElementIdx > SlotList.Count - 5) {
	                        CPopupManager.Instance.StartCoroutine(grid2ReCalcPosition());
						}
					}
	
					// Negated so the shared point update below subtracts the removed material's
					// contribution.
					deltaPoint *= -1;
					updateMiniPetList.Remove(PetList[idx].inventoryIdx);
					
					upgradeCost -= BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"][PetList[idx].level - 1]["lpCost"].AsInt;
				}

				// current level point setting
				currentminipetlevelpoint += deltaPoint;
				
				int tempLevel = PetList[upgradeTargetMiniPetIdx].level;
				float basePoint = 0;
				JSONArray levelPointData = BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[upgradeTargetMiniPetIdx].inventoryIdx].type]["data"].AsArray;
				// Walks the target's level table from its current level and stops at the first
				// levelPoint above the whole points. Example: rows 0, 100, 250, 450, level 1, 120
				// points. Row 1 (100) is not above 120, but row 2 (250) is, so the level becomes
				// 2, the bar spans 100 to 250 and shows (120-100)/150, about 13%. If no row is
				// above, the level stays the target's own, nextminipetlevelpoint keeps its earlier
				// value and basePoint stays 0.
				for (int i=tempLevel; i<levelPointData.Count; i++) {
					if (levelPointData[i]["levelPoint"].AsInt > (int)currentminipetlevelpoint) {
						tempLevel = i - 1;
						nextminipetlevelpoint = levelPointData[i]["levelPoint"].AsInt;
						
						if (i - 1 > 0) {
							basePoint = levelPointData[i - 1]["levelPoint"].AsInt;
						}
						
						break;
					}
				}
				
				upgradeTargetMiniPetLevel = tempLevel + 1;
				
				nextLv.GetComponent<UILabel>().text = String.Format ("{0:#,###0}", upgradeTargetMiniPetLevel);
				
				CUniPlug.DebugLog ("currentlevelpoint : " + currentminipetlevelpoint + " nextlevelpoint: " + String.Format ("{0:#,###0}", nextminipetlevelpoint));
				
				Progress.GetComponent<UISlider>().value = ( currentminipetlevelpoint - basePoint ) / ( nextminipetlevelpoint - basePoint );
				CUniPlug.DebugLog ("(" + currentminipetlevelpoint + " - " + basePoint +
					") / ( " + nextminipetlevelpoint + " - " + basePoint + ")");
				
				// A bar at 0 or below hides the foreground sprite and stores 0 in AddPoint;
				// otherwise AddPoint keeps the bar value as the animation's end fraction.
				if (Progress.GetComponent<UISlider>().value <= 0) {
					AddPoint = 0f;
					CUniPlug.DebugLog("12341234123412 AddPoint = "+AddPoint);
					Progress.transform.Find("Foreground").gameObject.SetActive(false);
				}
				else {
					AddPoint = Progress.GetComponent<UISlider>().value;
					CUniPlug.DebugLog("22222222222222 AddPoint = "+AddPoint);
					Progress.transform.Find("Foreground").gameObject.SetActive(true);
				}

				// The percent is truncated, not rounded: 0.456 shows "45%".
				Per.GetComponent<UILabel>().text		= (int)(Progress.GetComponent<UISlider>().value * 100) + "%";
				UpgradePrice.GetComponent<UILabel>().text	= String.Format ("{0:#,###0}", upgradeCost);
			}
			
		}
		else {
			CUniPlug.DebugLog("==== activeSelf is FALSE");

			Box_ImgPet.enabled = true;

			// The big slot frame follows the first matching name part in the order HICON, KIO,
			// ROBIN, BURI; if none matches, the sprite is left as it was.
			if (PetList[idx].ename.IndexOf("HICON") >= 0) {
				Box_ImgPet.GetComponent<UIButton>().normalSprite = "slot_big_HICON";
			}
			else if (PetList[idx].ename.IndexOf("KIO") >= 0) {
				Box_ImgPet.GetComponent<UIButton>().normalSprite = "slot_big_KIO";
			}
			else if (PetList[idx].ename.IndexOf("ROBIN") >= 0) {
				Box_ImgPet.GetComponent<UIButton>().normalSprite = "slot_big_ROBIN";
			}
			else if (PetList[idx].ename.IndexOf ("BURI") >= 0) {
				Box_ImgPet.GetComponent<UIButton>().normalSprite = "slot_big_BURI";
			}

			Close_Img.gameObject.SetActive(true);
			ProgressBox.SetActive(true);
			DescBox.SetActive(false);

			// Index of the last row of the pet's type table; that row's level is the maximum
			// level.
			int rarityArrayIdx = BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"].AsArray.Count - 1;

			// A pet already at the maximum level cannot be a target. The selection is undone and
			// an alert is shown.
			if (PetList[idx].level == BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"][rarityArrayIdx]["level"].AsInt) {
				upgradeTargetMiniPetIdx = -1;
				
				PetList[idx].CheckMark.SetActive(false);
				Glow.SetActive(false);
				
				Upgrade_Img.SetActive(false);
				Upgrade_Level.SetActive(false);
				Upgrade_Lv.SetActive(false);
				Upgrade_MissileType.SetActive(false);
				Upgrade_Name.SetActive(false);
				
				CPopupManager.Instance.ShowAlert("레벨업 실패", Localization.Get("MU_LBL_MAX_LEVEL"));
			}
			else {
				Upgrade_Img.SetActive(true);
				Upgrade_Level.SetActive(true);
				Upgrade_Lv.SetActive(true);
				Upgrade_Name.SetActive(true);

				Upgrade_Img.GetComponent<UISprite>().spriteName = PetList[idx].ename;
				Upgrade_Level.GetComponent<UILabel>().text = PetList[idx].level.ToString();
				currentLv.GetComponent<UILabel>().text = Upgrade_Level.GetComponent<UILabel>().text;
				Upgrade_Name.GetComponent<UILabel>().text = PetList[idx].name;

				Upgrade_MissileType.GetComponent<UISprite>().spriteName = BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].missileTypeSpriteName;

				PetList[idx].CheckMark.SetActive(true);
				
				// The target is recorded before any material can be added, since material handling
				// reads PetList at this index.
				upgradeTargetMiniPetIdx = idx;
				
				float basePoint = 0;

				upgradeTargetMiniPetLevel = PetList[idx].level;
				nextLv.GetComponent<UILabel>().text = cLevel = PetList[idx].level.ToString();
				
				// The bar for level L runs from row L-1 to row L of the table (from 0 when L is
				// 1). Example: level 2, rows 100 and 250, 175 points gives (175-100)/150 = 0.5,
				// shown as "50%".
				nextminipetlevelpoint = 
					BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"][PetList[idx].level]["levelPoint"].AsInt;

				if (PetList[idx].level - 1 > 0) {
					basePoint = BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"][PetList[idx].level - 1]["levelPoint"].AsInt;
				}

				currentminipetlevelpoint = BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].point;

				Progress.GetComponent<UISlider>().value = (currentminipetlevelpoint - basePoint) / (nextminipetlevelpoint - basePoint);
				CUniPlug.DebugLog ("(" + currentminipetlevelpoint + " - " + basePoint +
					") / ( " + nextminipetlevelpoint + " - " + basePoint + ")");
				
				Per.GetComponent<UILabel>().text		= (int)(Progress.GetComponent<UISlider>().value * 100) + "%";

				// The starting bar value is kept in the field so the upgrade animation can begin
				// here.
				this.basePoint = Progress.GetComponent<UISlider>().value;
				CUniPlug.DebugLog("111111111111111 basePoint = "+this.basePoint);

				if (Progress.GetComponent<UISlider>().value <= 0) {
					Progress.transform.Find("Foreground").gameObject.SetActive(false);
				}
				else {
					Progress.transform.Find("Foreground").gameObject.SetActive(true);
				}
				
				// A new target starts with no materials, so cost and its label go back to 0.
				upgradeCost = 0;
				UpgradePrice.GetComponent<UILabel>().text	= "0";

				CUniPlug.DebugLog ("Target 선택시 ==== " + idx + " : " + PetList[idx].inventoryIdx);

				// The target's inventory index goes first in the request list; materials are
				// appended after it.
				updateMiniPetList.Add(PetList[idx].inventoryIdx);
			}
		}
	}

	/// <summary>
	/// Runs on the popup manager's coroutine host. It waits 0.1 s so the grid can reposition after
	/// a removal, centers on the child at size minus 3, and keeps centering on for another 0.1 s
	/// before switching it off.
	/// </summary>
	private IEnumerator grid2ReCalcPosition() {
		yield return new WaitForSeconds(0.1f);
		
		if (!goGrid2.GetComponent<UICenterOnChild>().enabled) {
			goGrid2.GetComponent<UICenterOnChild>().enabled = true;
		}
		
		Transform targetTrans = goGrid2.GetChild(goGrid2.GetChildList().size - 3);
		goGrid2.GetComponent<UICenterOnChild>().CenterOn(targetTrans);
		
		yield return new WaitForSeconds(0.1f);
		
		goGrid2.GetComponent<UICenterOnChild>().enabled = false;
	}
	
	
	/// <summary>
	/// Handles a slot's Close button. It finds the slot whose button is UIButton.current, undoes
	/// that material's selection on the list item, and repeats the point, level and cost
	/// recalculation of OnClickPet with the material's contribution removed.
	/// </summary>
	private void		Top_SelectCancel() {
		int idx = -1;
		for (int i = 0; i < SlotList.Count; i ++) {
			if (SlotList[i].goPet.transform.Find ("Close").gameObject.GetComponent<UIButton> () == UIButton.current) {
				idx = SlotList[i].petlistIdx;
			}
		}
		GlowNum --;
		
		if (GlowNum == 0) {
			CUniPlug.DebugLog ("glowNum = 0");
			Glow.SetActive(false);
		}
		CUniPlug.DebugLog("idx = "+idx);
		PetList[idx].sprite.alpha = 1.0f;
		PetList[idx].CheckMark2.SetActive (false);
		PetList[idx].goPet.GetComponent<UIToggle>().value = false;
		
		float deltaPoint = BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].point;

		if (BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type !=
			BP2NetUser.Instance.miniPetInventory[PetList[upgradeTargetMiniPetIdx].inventoryIdx].type) {
			// A material of a different type than the target added only the whole part of its points.
			deltaPoint = (int)deltaPoint;
		}

		int deletedElementIdx = -1;

		foreach (Pet pet in SlotList) {
			if (pet.petlistIdx == idx) {
				deletedElementIdx = SlotList.IndexOf(pet);

				goGrid2.RemoveChild(pet.goPet.transform);
				SlotList.Remove(pet);
				UnityEngine.Object.Destroy(pet.goPet);
				break;
			}
		}
		
		if (SlotList.Count <= 5) {
			if (goGrid2.GetComponent<UICenterOnChild>().enabled) {
				goGrid2.GetComponent<UICenterOnChild>().enabled = false;
			}

			goGrid2.repositionNow = true;
			Scroll2.ResetPosition();
		}
		else {
			goGrid2.repositionNow = true;
			Scroll2.InvalidateBounds();
			
			if (deletedElementIdx != -1 && deletedElementIdx > SlotList.Count - 5) {
				CPopupManager.Instance.StartCoroutine(grid2ReCalcPosition());
			}
		}
		
		deltaPoint *= -1;
		updateMiniPetList.Remove(PetList[idx].inventoryIdx);
		
		upgradeCost -= BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[idx].inventoryIdx].type]["data"][PetList[idx].level - 1]["lpCost"].AsInt;
		
		// current level point setting
		currentminipetlevelpoint += deltaPoint;
		
		int tempLevel = PetList[upgradeTargetMiniPetIdx].level;
		float basePoint = 0;
		JSONArray levelPointData = BP2Net.Instance.baseData["static_tbl_minipet"][BP2NetUser.Instance.miniPetInventory[PetList[upgradeTargetMiniPetIdx].inventoryIdx].type]["data"].AsArray;
		for (int i=tempLevel; i<levelPointData.Count; i++) {
			if (levelPointData[i]["levelPoint"].AsInt > (int)currentminipetlevelpoint) {
				tempLevel = i - 1;
				nextminipetlevelpoint = levelPointData[i]["levelPoint"].AsInt;
				
				if (i - 1 > 0) {
					basePoint = levelPointData[i - 1]["levelPoint"].AsInt;
				}
				
				break;
			}
		}
		
		upgradeTargetMiniPetLevel = tempLevel + 1;
		
		nextLv.GetComponent<UILabel>().text = String.Format ("{0:#,###0}", upgradeTargetMiniPetLevel);
		
		CUniPlug.DebugLog ("currentlevelpoint : " + currentminipetlevelpoint + " nextlevelpoint: " + String.Format ("{0:#,###0}", nextminipetlevelpoint));
		
		Progress.GetComponent<UISlider>().value = ( currentminipetlevelpoint - basePoint ) / ( nextminipetlevelpoint - basePoint );
		CUniPlug.DebugLog ("(" + currentminipetlevelpoint + " - " + basePoint +
			") / ( " + nextminipetlevelpoint + " - " + basePoint + ")");
		
		// This check hides the foreground only when the bar is exactly 0.
		if (Progress.GetComponent<UISlider>().value == 0) {
			Progress.transform.Find("Foreground").gameObject.SetActive(false);
		}
		else {
			Progress.transform.Find("Foreground").gameObject.SetActive(true);
		}
		Per.GetComponent<UILabel>().text = (int)(Progress.GetComponent<UISlider>().value * 100) + "%";
		UpgradePrice.GetComponent<UILabel>().text	= String.Format ("{0:#,###0}", upgradeCost);
	}
	
	/// <summary>
	/// Drops the target and every material and puts all labels and the bar back to zero. It is also
	/// called after a finished upgrade and when the popup hides.
	/// </summary>
	private void		Top_mPetClear() {
		Close_Img.gameObject.SetActive(false);
		int targetIdx = upgradeTargetMiniPetIdx;

		upgradeTargetMiniPetIdx = -1;
		
		// This clears the check mark of the selected target, if there is one.
		if (targetIdx >= 0) {
			PetList[targetIdx].CheckMark.SetActive(false);
		}
		Glow.SetActive(false);
		
		Upgrade_Img.SetActive(false);
		Upgrade_Level.SetActive(false);
		Upgrade_Lv.SetActive(false);
		Upgrade_MissileType.SetActive(false);
		Upgrade_Name.SetActive(false);
			
		DescBox.SetActive(true);
		ProgressBox.SetActive(false);
		
		currentLv.GetComponent<UILabel>().text		= "0";
		nextLv.GetComponent<UILabel>().text			= "0";

		Progress.GetComponent<UISlider>().value		= 0.0f;

		Progress.transform.Find("Foreground").gameObject.SetActive(false);
		UpgradePrice.GetComponent<UILabel>().text	= "0";
		Per.GetComponent<UILabel>().text			= "0%";

		int petCount = BP2NetUser.Instance.miniPetInventory.Count;

		// Loops over the inventory count and indexes PetList, so PetList must hold one entry per
		// inventory pet.
		for (int i = 0; i < petCount; i ++) {
			PetList[i].goPet.GetComponent<UIToggle>().value = false;
			PetList[i].CheckMark2.SetActive(false);
			PetList[i].sprite.alpha = 1.0f;
		}

		upgradeCost = 0;

		// Slot objects are destroyed before the list is cleared; the grid's children are then
		// detached so the grid holds none of them.
		foreach (Pet pet in SlotList) {
			UnityEngine.Object.Destroy(pet.goPet);
		}

		SlotList.Clear();

		goGrid2.transform.DetachChildren();
		goGrid2.repositionNow = true;
		Scroll2.ResetPosition();

		updateMiniPetList.Clear();
	}
	
	/// <summary>
	/// Destroys every list item and builds one item per inventory mini pet in inventory order,
	/// wiring each click to OnClickPet. The selection list is cleared first, since old PetList
	/// positions no longer apply.
	/// </summary>
	public void		RefreshMinipetList() {
		updateMiniPetList.Clear();

		foreach (Pet pet in PetList) {
			pet.goPet.transform.parent = null;
			UnityEngine.Object.Destroy(pet.goPet);
		}
		
		PetList.Clear();
		
		int petCount = BP2NetUser.Instance.miniPetInventory.Count;
		
		for (int i = 0; i < petCount; i ++) {
			Pet pet = new Pet();
			pet.goPet = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BP2UI/Prefabs/MiniPet_Prefab"));
			
			pet.sprite = pet.goPet.transform.Find("Img_Pet").GetComponent<UISprite>();
			// The list image uses the pet's ename with an "H_" prefix, while the target image uses
			// ename alone.
			pet.sprite.spriteName = "H_" + BP2NetUser.Instance.miniPetInventory[i].ename;
			
			pet.level = BP2NetUser.Instance.miniPetInventory[i].level;

			pet.goPet.transform.Find("Level").GetComponent<UILabel>().text = pet.level.ToString();
			pet.SlotName = pet.goPet.transform.Find ("Slot_Name").gameObject;
			pet.SlotName.SetActive(false);

			pet.name = BP2NetUser.Instance.miniPetInventory[i].name;
			pet.ename = BP2NetUser.Instance.miniPetInventory[i].ename;

			pet.BoxBG = pet.goPet.transform.Find("Background").gameObject.GetComponent<UISprite>();

			if (pet.ename.IndexOf("HICON") >= 0) {
				pet.goPet.transform.Find("Background").gameObject.GetComponent<UISprite>().spriteName = "slot_HICON";
			}
			else if (pet.ename.IndexOf("KIO") >= 0) {
				pet.goPet.transform.Find("Background").gameObject.GetComponent<UISprite>().spriteName = "slot_KIO";
			}
			else if (pet.ename.IndexOf("ROBIN") >= 0) {
				pet.goPet.transform.Find("Background").gameObject.GetComponent<UISprite>().spriteName = "slot_ROBIN";
			}
			else if (pet.ename.IndexOf ("BURI") >= 0) {
				pet.goPet.transform.Find("Background").gameObject.GetComponent<UISprite>().spriteName = "slot_BURI";
			}

			pet.goPet.transform.Find("Name").GetComponent<UILabel>().text = pet.name;
			
			pet.CheckMark = pet.goPet.transform.Find("Checkmark").gameObject;
			pet.CheckMark.SetActive(false);
			
			pet.goPet.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClickPet));

			pet.CheckMark2 = pet.goPet.transform.Find("Checkmark2").gameObject;
			pet.CheckMark2.SetActive(false);

			pet.inventoryIdx = i;
			pet.SlotName.SetActive(false);

			// A pet placed in a zone shows its zone letter: 97 is 'a', so zone index 0 gives
			// "zone_a" and index 2 gives "zone_c".
			for (int j = 0; j < BP2NetUser.Instance.currentMiniPet.Count; j ++) {
				if (BP2NetUser.Instance.currentMiniPet[j] == BP2NetUser.Instance.miniPetInventory[pet.inventoryIdx].idx) {
					pet.SlotName.SetActive(true);
					pet.SlotName.GetComponent<UISprite>().spriteName = "zone_" + (char)(97+j);
				}
			}
			
			PetList.Add(pet);
			
			goGrid.AddChild(pet.goPet.transform);
			pet.goPet.transform.localScale = Vector3.one;
		}
		
		goGrid.Reposition();
		Scroll.ResetPosition();
	}
	
	/// <summary>
	/// Sorts PetList by name and re-adds each item to the grid in that order, since setting a
	/// parent appends the child last. Items are also placed by hand in rows of maxPerLine: with 4
	/// per line, i = 3 starts a new row. Reposition then lays out the grid.
	/// </summary>
	public void			onClick_NameSort() {
		Btn_LevelSort.GetComponent<UIToggle>().value = false;
		Btn_NameSort.GetComponent<UIToggle>().value = true;
		
		PetList.Sort(delegate(Pet x, Pet y){
			return string.Compare(x.name, y.name);
		});
		
		float posX = 0.0f;
		float posY = 0.0f;
		float cellWidth = goGrid.GetComponent<UIGrid>().cellWidth;
		float cellHeight = goGrid.GetComponent<UIGrid>().cellHeight;
		int maxPerLine = goGrid.GetComponent<UIGrid>().maxPerLine;
		
		foreach (Pet pet in PetList) {
			pet.goPet.transform.parent = null;
		}
		
		for (int i = 0; i < PetList.Count; i++) {
			PetList[i].goPet.transform.localPosition = new Vector3(posX, posY, 0.0f);
			
			if (i > 0 && (i + 1) % maxPerLine == 0) {
				posX = 0.0f;
				posY += cellHeight;
			}
			else {
				posX += cellWidth;
			}
			
			PetList[i].goPet.transform.parent = goGrid.transform;
		}
		
		goGrid.Reposition();
	}
	
	public void			onClick_LevelSort() {
		Btn_LevelSort.GetComponent<UIToggle>().value = true;
		Btn_NameSort.GetComponent<UIToggle>().value = false;
		
		// Higher levels come first. List.Sort is not stable, so pets with equal levels may change
		// order between sorts.
		PetList.Sort(delegate(Pet x, Pet y){
			if (x.level < y.level) {
				return 1;
			}
			else if (x.level > y.level) {
				return -1;
			}
			
			return 0;
		});
		
		float posX = 0.0f;
		float posY = 0.0f;
		float cellWidth = goGrid.GetComponent<UIGrid>().cellWidth;
		float cellHeight = goGrid.GetComponent<UIGrid>().cellHeight;
		int maxPerLine = goGrid.GetComponent<UIGrid>().maxPerLine;
		
		foreach (Pet pet in PetList) {
			pet.goPet.transform.parent = null;
		}
		
		for (int i = 0; i < PetList.Count; i++) {
			PetList[i].goPet.transform.localPosition = new Vector3(posX, posY, 0.0f);
			
			if (i > 0 && (i + 1) % maxPerLine == 0) {
				posX = 0.0f;
				posY += cellHeight;
			}
			else {
				posX += cellWidth;
			}
			
			PetList[i].goPet.transform.parent = goGrid.transform;
		}
		
		goGrid.Reposition();
	}
	
	/// <summary>
	/// Handles an upgrade result code, where 1 means success. On success it zeroes the progress
	/// display, rebuilds and re-sorts the list with the active sort, and shows the success popup.
	/// Any other code is shown as a BP2Net error alert.
	/// </summary>
	public void		OnUpdatePet(int retCode) {
		if (retCode == 1) {//success
			currentLv.GetComponent<UILabel>().text		= "0";
			nextLv.GetComponent<UILabel>().text			= "0";
	
			Progress.GetComponent<UISlider>().value 	= 0.0f;
			Progress.transform.Find("Foreground").gameObject.SetActive(false);
			Per.GetComponent<UILabel>().text			= "0%";

			UpgradePrice.GetComponent<UILabel>().text	= "0";

			RefreshMinipetList();
			
			if (Btn_LevelSort.GetComponent<UIToggle>().value == true) {
				onClick_LevelSort();
			}
			else {
				onClick_NameSort();
			}

			CMiniPet_Upgrade_Success popup = new CMiniPet_Upgrade_Success();
			popup.OnHide += OnHideUpdatePet;
			popup.Show();	
		}
		else {
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
		}
	}
	
	public void		OnHideUpdatePet(CPopupManager.CPopupBase p){
		p.OnHide -= OnHideUpdatePet;
	}
	
	/// <summary>
	/// Does nothing without a target. Otherwise it sends the selected inventory indices, the
	/// previewed level, the whole points and the total cost, and the reply arrives in
	/// OnUpdateMiniPet.
	/// </summary>
	public void		onClick_Upgrade() {
		if (Upgrade_Img.activeSelf == false) {
			return;
		}
		
		CBuyManager.Instance.UpdateMiniPet(updateMiniPetList, upgradeTargetMiniPetLevel, (int)currentminipetlevelpoint, upgradeCost, OnUpdateMiniPet);
	}
	
	public void		OnUpdateMiniPet(int retCode, ulong updatedMiniPetDBIdx) {
		if (retCode == 1) {//success
			Wall.SetActive(true);
			Btn_Upgrade.GetComponent<UIButton>().enabled = false;
			Btn_Close.GetComponent<UIButton>().enabled = false;
			
			// The animation starts from the target's original bar value and level label. Example:
			// level 3 at 0.4 ending at level 5 with AddPoint 0.25 gives Next = 0.25 + 2 + 0.0001 =
			// 2.2501, so _base climbs from 0.4 by 0.02 per frame.
			Progress.GetComponent<UISlider>().value = basePoint;
			Progress.transform.Find("Foreground").gameObject.SetActive(true);
			Per.GetComponent<UILabel>().text		= (int)(Progress.GetComponent<UISlider>().value * 100) + "%";
			
			nextLv.GetComponent<UILabel>().text = cLevel;	
			CUniPlug.DebugLog("33333 basepoint = "+basePoint+" , cLevel = "+cLevel+" final level = "+upgradeTargetMiniPetLevel);
			
			if(upgradeTargetMiniPetLevel == int.Parse(cLevel))
				Next = AddPoint;
			else {
				int levelsGained = upgradeTargetMiniPetLevel - int.Parse(cLevel);
				Next = AddPoint + levelsGained * 1f + 0.0001f;
			}
			_base = basePoint;
			ani = true;
			
			if (!Particle_1.activeSelf) {
				Particle_1.SetActive(true);
			}
			
			// Kept so the success popup opened by OnUpdate can be given the upgraded pet's
			// database index.
			this.updatedMiniPetDBIdx = updatedMiniPetDBIdx;
		}
		else {
			// On failure an alert is shown, the buttons are enabled again and all animation state
			// is reset.
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
			
			Btn_Upgrade.GetComponent<UIButton>().enabled = true;
			Btn_Close.GetComponent<UIButton>().enabled = true;
			Particle_1.SetActive(false);
			Particle_2.SetActive(false);
			m_nFrameCount = 0;
			ani = false;
		}
	}
	
	/// <summary>
	/// Runs when the post-animation success popup closes. It unsubscribes itself, hides the Wall,
	/// rebuilds the list from the updated inventory, refreshes the count labels and re-sorts with
	/// the active sort.
	/// </summary>
	public void		OnHideUpdateMiniPet(CPopupManager.CPopupBase p) {
		p.OnHide -= OnHideUpdateMiniPet;
		Wall.SetActive(false);
		RefreshMinipetList();
		
		Glow.SetActive(false);
		
		Upgrade_Img.SetActive(false);
		Upgrade_Level.SetActive(false);
		Upgrade_Lv.SetActive(false);
		Upgrade_MissileType.SetActive(false);
		Upgrade_Name.SetActive(false);

		CurrentNum.GetComponent<UILabel>().text 	= BP2NetUser.Instance.miniPetInventory.Count.ToString();
		CurrentMax.GetComponent<UILabel>().text 	= BP2NetUser.Instance.miniPetInventoryCount.ToString();
			
		if (Btn_LevelSort.GetComponent<UIToggle>().value == true) {
			onClick_LevelSort();
		}
		else {
			onClick_NameSort();
		}
	}
	
	/// <summary>
	/// Clears the toggles of the current items, then rebuilds the list and sorts it by name; onShow
	/// runs this every time the popup opens.
	/// </summary>
	public void		onClick_MiniPetTab() {
		CUniPlug.DebugLog ("==== Click MiniPetTab");
		
		for (int i=0; i<PetList.Count; i++) {
			PetList[i].goPet.GetComponent<UIToggle>().value = false;
		}
		
		RefreshMinipetList();
		onClick_NameSort();
	}
	
	public override void Show()
	{
		CUniPlug.DebugLog ("==== POPUP Show");

		goGrid.GetComponent<UIGrid>().Reposition();
		
		base.Show();
	}
	
	public void		onClickBtnCancel() {
		Hide();
	}
	
	/// <summary>
	/// Repositions the pet grid every frame, and on the first frame also resets its scroll
	/// position.
	/// </summary>
	public override void OnUpdate()
	{
		goGrid.GetComponent<UIGrid>().Reposition();
		if(keep){
		}
		else{
			keep =true;
			goGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		}
		m_nFrameCount ++;
		
		if (ani == true)
		{
			// Integer parts of _base count levels gained and the fractional part is the bar. For
			// example, _base 2.3 draws 0.3 and shows "30%".
			_base+=0.02f;
			
			if (_base <= Next)
			{
				if (!Particle_2.gameObject.activeSelf) {
					Particle_2.gameObject.SetActive(true);
					Particle_2.transform.Find("bar_lv").renderer.sortingOrder = 10;
					Particle_2.transform.Find("bar_lv_1").renderer.sortingOrder = 10;
					Particle_2.transform.Find("bar_lv_2").renderer.sortingOrder = 10;
				}
				
				float realValue = _base;

				// At exactly 1 the bar is drawn full; only values above 1 drop their whole part.
				if (realValue > 1) {
					realValue -= (int)_base;
				}
				
				Progress.GetComponent<UISlider>().value	= realValue;
				PerCent = (int)(_base*100%100);
				Per.GetComponent<UILabel>().text		= (int)(_base*100%100) + "%";
				
				// On a frame where the whole percent reads 99, the level labels and cLevel go up
				// by one and the bar restarts at 0. This does not happen while the level label
				// reads "10".
				if (Upgrade_Level.GetComponent<UILabel>().text != "10") {
					if (PerCent == 99) {
						Upgrade_Level.GetComponent<UILabel>().text = (int.Parse(cLevel) + 1).ToString();
						nextLv.GetComponent<UILabel>().text = (int.Parse(cLevel) + 1).ToString();
						
						cLevel = nextLv.GetComponent<UILabel>().text;
						
						Progress.GetComponent<UISlider>().value = 0;
					}
				}
		
			}
			else {
				// Once _base passes Next, the success popup opens on the next frame whose count
				// modulo 90 is 89, so the wait can be up to 90 frames. The selection is then
				// cleared and the buttons, particles and counters are reset.
				if (m_nFrameCount % 90 == 89) {

		            CMiniPet_Upgrade_Success popup = new CMiniPet_Upgrade_Success();
					popup.OnHide += OnHideUpdateMiniPet;
					popup.Show(updatedMiniPetDBIdx);
				
					DescBox.SetActive(true);
					ProgressBox.SetActive(false);

					Top_mPetClear();

					Btn_Upgrade.GetComponent<UIButton>().enabled = true;
					Btn_Close.GetComponent<UIButton>().enabled = true;
					Particle_1.SetActive(false);
					Particle_2.SetActive(false);
					m_nFrameCount = 0;
					ani = false;
					CBoxPos.current.Pull_New_Start();
				}
			}
		}
		
	}
	
	protected override void onShow() {
		onClick_MiniPetTab();
		
		base.onShow();
	}
	
	protected override void onHide()
	{
		// The selection is reset while the items still exist, so the next show starts empty.
		if (PetList.Count > 0) {
			Top_mPetClear();
		}
		// Every list item is destroyed after the clear, so the next onShow rebuilds PetList from
		// the inventory.
		updateMiniPetList.Clear();
		
		foreach (Pet pet in PetList) {
			pet.goPet.transform.parent = null;
			UnityEngine.Object.Destroy(pet.goPet);
		}
		
		PetList.Clear();
		
		base.onHide();
	}
	
	/// <summary>
	/// Callback shape that receives the database index of an upgraded mini pet.
	/// </summary>
	public delegate void delegateMpet(ulong updatedMiniPetDBIdx);
}
