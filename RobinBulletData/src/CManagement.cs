using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UniPlug;

/// <summary>
/// The screen for managing characters, pets and mini-pets, one tab each. The character and the pet
/// that fly are chosen among the owned ones (the server keeps the choice for the next play), a
/// mini-pet goes into an unlocked slot and a locked slot is bought; the tabs open the popups that
/// upgrade, feed, extract and explain, and the shop whose lucky draws report back here. The
/// fighter shows what flies; a draw's result hides it while it shows.
/// </summary>
public class CManagement : CBaseScreen
{
	public enum TAB
	{
		CHARACTER,
		PET,
		MPET,
	};

	public static CManagement current;

	// Set in the scene.
	public GameObject CharacterTab;
	public GameObject PetTab;
	public GameObject MPetTab;
	public GameObject CharacterPage;
	public GameObject PetPage;
	public GameObject MPetPage;
	public GameObject Fighter;
	public GameObject[] MiniPetSlotLocks;

	/// <summary>
	/// Set while a lucky draw is repeated: the fighter stays hidden when the draw's result closes.
	/// </summary>
	public bool again;

	public override void OnShow()
	{
		base.OnShow();
		current = this;
		Refresh();
	}

	public override void OnHide(CBaseScreen nextscreen)
	{
		base.OnHide(nextscreen);
		current = null;
	}

	public override void OnBackKeyReleased()
	{
		if (CPopupManager.Instance.popupCount() == 0)
		{
			OnClick_Back();
		}
		else
		{
			CPopupManager.Instance.HideTop();
		}
	}

	/// <summary>
	/// Called while the screen is still hidden: it is shown first, since the tab toggles of a group turn each
	/// other off only while active.
	/// </summary>
	public void Show(TAB tab)
	{
		gameObject.SetActive(true);
		GameObject[] tabs = { CharacterTab, PetTab, MPetTab };
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].GetComponent<UIToggle>().value = (i == (int)tab);
		}
		OnChangeTab();
	}

	/// <summary>
	/// Shows the page of the tab that is on.
	/// </summary>
	public void OnChangeTab()
	{
		CharacterPage.SetActive(CharacterTab.GetComponent<UIToggle>().value);
		PetPage.SetActive(PetTab.GetComponent<UIToggle>().value);
		MPetPage.SetActive(MPetTab.GetComponent<UIToggle>().value);
	}

	public void HideFighter()
	{
		Fighter.SetActive(false);
	}

	public void ShowFighter()
	{
		if (!again)
		{
			Fighter.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the player as the server last told: the owned characters and pets, the fighter and the
	/// mini-pet slots.
	/// </summary>
	private void Refresh()
	{
		BP2NetUser user = BP2NetUser.Instance;
		Transform grid = ClearList(CharacterPage);
		foreach (BP2NetUser.Character character in user.characterInventory)
		{
			AddItem(CharacterPage, grid, character.idx, character.ename, character.level, character.idx == user.currentCharacter, OnClickCharacter);
		}
		grid = ClearList(PetPage);
		foreach (BP2NetUser.Pet pet in user.petInventory)
		{
			AddItem(PetPage, grid, pet.idx, pet.ename, pet.level, pet.idx == user.currentPet, OnClickPet);
		}

		Fighter.transform.Find("Character").GetComponent<UISprite>().spriteName = "L_" + (string)BP2Net.Instance.baseData["static_tbl_character"][user.currentCharacter]["ename"];
		Fighter.transform.Find("Pet").GetComponent<UISprite>().spriteName = "L_" + (string)BP2Net.Instance.baseData["static_tbl_pet"][user.currentPet]["ename"];
		refreshMiniPetSlot();
	}

	private static Transform ClearList(GameObject page)
	{
		Transform grid = page.transform.Find("Grid");
		while (grid.childCount > 0)
		{
			GameObject item = grid.GetChild(0).gameObject;
			item.transform.parent = null;
			Destroy(item);
		}
		return grid;
	}

	/// <summary>
	/// A copy of the page's Item, named after the character's or pet's index; Use marks the one
	/// that flies.
	/// </summary>
	private static void AddItem(GameObject page, Transform grid, int idx, string ename, int level, bool flies, EventDelegate.Callback onClick)
	{
		GameObject item = (GameObject)Instantiate(page.transform.Find("Item").gameObject);
		item.name = idx.ToString();
		item.SetActive(true);
		grid.GetComponent<UIGrid>().AddChild(item.transform);
		item.transform.localScale = Vector3.one;
		item.transform.Find("Img").GetComponent<UISprite>().spriteName = "S_" + ename;
		item.transform.Find("Level").GetComponent<UILabel>().text = level.ToString();
		item.transform.Find("Use").gameObject.SetActive(flies);
		item.GetComponent<UIButton>().AddOnClick(onClick);
	}

	private void OnClickCharacter()
	{
		BP2Net.Instance.ChangeCharacterSlot(int.Parse(UIButton.current.name), OnChangeSlot);
	}

	private void OnClickPet()
	{
		BP2Net.Instance.ChangePetSlot(int.Parse(UIButton.current.name), OnChangeSlot);
	}

	private void OnChangeSlot(int retCode)
	{
		if (retCode == (int)BP2Net.ERRORCODE.NONE)
		{
			Refresh();
		}
		else
		{
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
		}
	}

	/// <summary>
	/// Shows each mini-pet slot: the lock on one still locked (also after a slot was bought), else
	/// the mini-pet in it and its level.
	/// </summary>
	public void refreshMiniPetSlot()
	{
		for (int i = 0; i < MiniPetSlotLocks.Length; i++)
		{
			BP2NetUser.MiniPet minipet = BP2NetUser.Instance.FindMiniPetInInventory(BP2NetUser.Instance.currentMiniPet[i]);
			Transform slot = MiniPetSlotLocks[i].transform.parent;
			MiniPetSlotLocks[i].SetActive(!BP2NetUser.Instance.minipetslotunlock[i]);
			slot.Find("Img_mPet").gameObject.SetActive(minipet != null);
			slot.Find("Level").gameObject.SetActive(minipet != null);
			if (minipet != null)
			{
				slot.Find("Img_mPet").GetComponent<UISprite>().spriteName = minipet.ename;
				slot.Find("Level").GetComponent<UILabel>().text = minipet.level.ToString();
			}
		}
	}

	/// <summary>
	/// An unlocked slot opens the choice of its mini-pet; a locked one offers to buy it.
	/// </summary>
	public void OnClick_MiniPetSlot()
	{
		for (int slot = 0; slot < MiniPetSlotLocks.Length; slot++)
		{
			if (MiniPetSlotLocks[slot].transform.parent.gameObject != UIButton.current.gameObject)
			{
				continue;
			}
			if (BP2NetUser.Instance.minipetslotunlock[slot])
			{
				CMount_MiniPet popup = new CMount_MiniPet();
				popup.OnHide += OnHidePopup;
				popup.Show(slot, BP2NetUser.Instance.currentMiniPet[slot]);
			}
			else
			{
				new CBuy_mPetSlot().Show(this, slot);
			}
		}
	}

	public void OnClick_UpgradeCharacter()
	{
		new CUpgrade_Char(BP2NetUser.Instance.currentCharacter).Show();
	}

	public void OnClick_UpgradePet()
	{
		new CUpgrade_Pet(BP2NetUser.Instance.currentPet).Show();
	}

	public void OnClick_ExtractSpirit()
	{
		new CExtract_Spirit().Show();
	}

	public void OnClick_UpgradeMiniPet()
	{
		CUpgrade_mPet popup = new CUpgrade_mPet();
		popup.OnHide += OnHidePopup;
		popup.Show();
	}

	public void OnClick_Guide()
	{
		new CmPet_Guide().Show();
	}

	public void OnClick_SlotInfo()
	{
		new CInfo_mPet_Slot().Show();
	}

	/// <summary>
	/// The shop, told that it was opened here: its lucky draws report to UpdateManager.
	/// </summary>
	public void OnClick_Shop()
	{
		CShop popup = new CShop(gameObject);
		popup.OnHide += OnHidePopup;
		popup.Show();
	}

	private void OnHidePopup(CPopupManager.CPopupBase popup)
	{
		popup.OnHide -= OnHidePopup;
		Refresh();
	}

	public void OnClick_Back()
	{
		((CSceneManager)CUniPlug.Instance.sceneManager).DoNextScreen("MainMenu");
	}

	/// <summary>
	/// What a lucky draw of the shop opened here gave, a character, a pet or a mini-pet (the fields
	/// of the draw's result, as CLucky_Pannel sends them): the tabs show it at once, and the draw's
	/// result shows once the draw's box has opened.
	/// </summary>
	public void UpdateManager(Dictionary<string, int> map)
	{
		Refresh();
		StartCoroutine(ShowLuckyResult(map));
	}

	private IEnumerator ShowLuckyResult(Dictionary<string, int> map)
	{
		while (CLucky_Pannel.current != null && CLucky_Pannel.current.Lucky)
		{
			yield return null;
		}
		JSONClass result = new JSONClass();
		foreach (KeyValuePair<string, int> field in map)
		{
			result[field.Key].AsInt = field.Value;
		}
		bool isNew = map["isNew"] == 0;
		CLucky_Result.TAB tab;
		switch (map["itemType"])
		{
		case Definesure.ITEM_TYPE_MINIPET:
			tab = CLucky_Result.TAB.MPET;
			break;
		case Definesure.ITEM_TYPE_PET:
		case Definesure.ITEM_TYPE_CARD_PET:
			tab = isNew ? CLucky_Result.TAB.PET_NEW : CLucky_Result.TAB.PET_UPGRADE;
			break;
		default:
			tab = isNew ? CLucky_Result.TAB.CAHR_NEW : CLucky_Result.TAB.CHAR_UPGRADE;
			break;
		}
		new CLucky_Result().Show(tab, result, this);
	}
}
