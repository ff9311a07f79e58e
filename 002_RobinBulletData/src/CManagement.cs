using UnityEngine;
using UniPlug;

/// <summary>
/// The screen for managing characters, pets and mini-pets, one tab each. Popups opened over it
/// hide its fighter and show it again when they close.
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
	}

	public override void OnHide(CBaseScreen nextscreen)
	{
		base.OnHide(nextscreen);
		current = null;
	}

	public void Show(TAB tab)
	{
		GameObject[] tabs = { CharacterTab, PetTab, MPetTab };
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].GetComponent<UIToggle>().value = (i == (int)tab);
		}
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
	/// Shows the lock on each mini-pet slot still locked, after a slot was bought.
	/// </summary>
	public void refreshMiniPetSlot()
	{
		for (int i = 0; i < MiniPetSlotLocks.Length; i++)
		{
			MiniPetSlotLocks[i].SetActive(!BP2NetUser.Instance.minipetslotunlock[i]);
		}
	}
}
