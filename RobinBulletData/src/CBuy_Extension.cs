/*
 * Shows a popup where the player expands mini-pet inventory in two tiers, taken from rows 1 and 2
 * of the mini-pet store table. onInit finds the two slot objects, paints them with setButtonUI and
 * wires the OK and cancel buttons. onClick_Buy picks a tier from the current inventory count,
 * checks the player's assets and asks CBuyManager to expand, with OnExpandMiniPetInventory as the
 * callback. minipetMaxCount holds the count from before a purchase, so the success message can
 * show the old and new counts; the slots are then repainted.
 */
using UnityEngine;

using BP2UI;
using UniPlug;

public class CBuy_Extension : CPopupManager.CPopupBase
{
	/// <summary>
	/// Count from before the last expansion; after each success it is updated to the new count.
	/// </summary>
	public int minipetMaxCount{ get; private set; }

	private GameObject m_btnSlot01;
	private GameObject m_btnSlot02;

	public CBuy_Extension()
	{
		Init("BP2UI/Prefabs/PopMpetBoxUpgrade");
	}

	protected override void onInit()
	{
		// setButtonUI tells the slots apart by comparing with m_btnSlot01, so this field must be
		// assigned before the first call.
		m_btnSlot01 = CUniPlug.FindObject("ContentPanel:Slot01", m_goWindow);
		setButtonUI(m_btnSlot01);

		m_btnSlot02 = CUniPlug.FindObject("ContentPanel:Slot02", m_goWindow);
		setButtonUI(m_btnSlot02);

		CUniPlug.FindObject("BtnOK", m_goWindow).GetComponent<UIButton>().AddOnClick(onClick_Buy);
		CUniPlug.FindObject("BtnCancel", m_goWindow).GetComponent<UIButton>().AddOnClick(onClickBtnCancel);

		// Once the count equals the tier 2 amount, OK reads Close, and onClick_Buy falls through
		// to Hide.
		if(BP2NetUser.Instance.miniPetInventoryCount == BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["amount"].AsInt)
		{
			CUniPlug.FindObject("BtnOK:Title", m_goWindow).GetComponent<UILabel>().text = Localization.Get("BTN_CLOSE");
		}

		backToClose = true;

		minipetMaxCount = BP2NetUser.Instance.miniPetInventoryCount;

		base.onInit();
	}

	/// <summary>
	/// Fills one slot's amount, cost, currency icon and state from its store row. Sprites and the
	/// complete marker are only ever switched on here, never reset.
	/// </summary>
	void setButtonUI(GameObject button)
	{
		UILabel count = CUniPlug.FindObject("LblSlotCount", button).GetComponent<UILabel>();
		UISprite btnStateSprite = CUniPlug.FindObject("ImgActive", button).GetComponent<UISprite>();
		GameObject complete = CUniPlug.FindObject("ImgComplete", button);
		UILabel cost = CUniPlug.FindObject("BGCost:LblCost", button).GetComponent<UILabel>();
		UISprite buyTypeSprite = CUniPlug.FindObject("BGCost:Icon", button).GetComponent<UISprite>();

		int buyType;
		if(button == m_btnSlot01)
		{
			buyType = BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["buyType"].AsInt;

			count.text = (string)BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"];
			cost.text = (string)BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["cost"];

			// The icon is replaced only for non-credit tiers; credit tiers keep the prefab's icon.
			if(buyType != (int)CBuyManager.BUYTYPE.CREDIT)
			{
				buyTypeSprite.spriteName = "icon_gold";
			}

			if(BP2NetUser.Instance.miniPetInventoryCount >= BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"].AsInt)
			{
				btnStateSprite.spriteName = "slot_complete";
				complete.SetActive(true);
			}
		}
		else
		{
			buyType = BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["buyType"].AsInt;
		
			count.text = (string)BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["amount"];
			cost.text = (string)BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["cost"];

			if(buyType != (int)CBuyManager.BUYTYPE.CREDIT)
			{
				buyTypeSprite.spriteName = "icon_gold";
			}
			
			if(BP2NetUser.Instance.miniPetInventoryCount < BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"].AsInt)
			{
				btnStateSprite.spriteName = "slot_complete";
			}
			else if(BP2NetUser.Instance.miniPetInventoryCount == BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"].AsInt)
			{
				btnStateSprite.spriteName = "slot_active";
			}
			
			// This check runs last, so it overrides the sprite chosen above once tier 2 is
			// reached.
			if(BP2NetUser.Instance.miniPetInventoryCount == BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["amount"].AsInt)
			{
				btnStateSprite.spriteName = "slot_complete";
				complete.SetActive(true);
			}
		}
	}

	/// <summary>
	/// With example amounts of 20 and 30: a count of 15 buys row 1, a count of 20 buys row 2, and
	/// any other count, such as 25 or 30, closes the popup.
	/// </summary>
	public void onClick_Buy()
	{
		int price;
		int buyType;
		int storeIdx;

		if(BP2NetUser.Instance.miniPetInventoryCount < BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"].AsInt)
		{
			price = BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["cost"].AsInt;
			buyType = BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["buyType"].AsInt;
			storeIdx = BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["idx"].AsInt;

			// If the asset check fails, no expand request is sent from here.
			if(CBuyManager.Instance.checkEnoughAsset((CBuyManager.BUYTYPE)buyType, price))
			{
				CBuyManager.Instance.ExpandMiniPetInventory(storeIdx, OnExpandMiniPetInventory);
			}
		}
		else if(BP2NetUser.Instance.miniPetInventoryCount == BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"].AsInt
		        && BP2NetUser.Instance.miniPetInventoryCount < BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["amount"].AsInt)
		{
			price = BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["cost"].AsInt;
			buyType = BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["buyType"].AsInt;
			storeIdx = BP2Net.Instance.baseData["static_tbl_minipetstore"][2]["idx"].AsInt;

			if(CBuyManager.Instance.checkEnoughAsset((CBuyManager.BUYTYPE)buyType, price))
			{
				CBuyManager.Instance.ExpandMiniPetInventory(storeIdx, OnExpandMiniPetInventory);
			}
		}
		else
		{
			Hide();
		}
	}

	public void OnExpandMiniPetInventory(int retCode)
	{
		if(retCode == (int)BP2Net.ERRORCODE.NONE)
		{
			CAlert alert = new CAlert();

			// Formats the stored pre-purchase count with the current count read after the request.
			string message = string.Format(Localization.Get("MPET_EXPAND_SUCCESS"), minipetMaxCount, BP2NetUser.Instance.miniPetInventoryCount);
			alert.Show(Localization.Get("TITLE_NOTIFICATION"), message);

			alert = null;

			minipetMaxCount = BP2NetUser.Instance.miniPetInventoryCount;

			// Reaching the tier 1 amount completes slot 1 and activates slot 2, so both are
			// repainted. Otherwise tier 2 is done: only slot 2 changes and OK becomes Close.
			if(minipetMaxCount == BP2Net.Instance.baseData["static_tbl_minipetstore"][1]["amount"].AsInt)
			{
				setButtonUI(m_btnSlot01);
				setButtonUI(m_btnSlot02);
			}
			else
			{
				setButtonUI(m_btnSlot02);
				CUniPlug.FindObject("BtnOK:Title", m_goWindow).GetComponent<UILabel>().text = Localization.Get("BTN_CLOSE");
			}
		}
		else
		{
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
		}
	}
	
	public void onClickBtnCancel()
	{
		Hide();
	}

	public void OnHideExtension_Result(CPopupManager.CPopupBase p)
	{
	}
}
