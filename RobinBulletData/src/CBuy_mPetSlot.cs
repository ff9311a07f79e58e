/*
 * Shows a popup that buys the opening of one mini-pet slot. Show stores the calling management
 * screen and the slot index, then fills the price from the unlock-slot table. Buy sends
 * openMiniPetSlot. On success the popup hides, and onHide then alerts and tells the management
 * screen to refresh its slots.
 */
using UnityEngine;

using BP2UI;

public class CBuy_mPetSlot : CPopupManager.CPopupBase
{
	UIButton Btn_Buy;
	UILabel Price;

	CManagement m_pManagement;
	int openSlotIdx;

	/// <summary>
	/// Set only after a successful purchase, so closing by cancel or back skips the refresh.
	/// </summary>
	bool isRefresh = false;
	public CBuy_mPetSlot()
	{
		Init("BP2UI/Prefabs/Buy_mPetSlot");
	}

	protected override void onInit()
	{
		Btn_Buy = m_goWindow.transform.Find("Btn_Buy").gameObject.GetComponent<UIButton>();
		Btn_Buy.onClick.Add(new EventDelegate(OnClick_Buy));
		m_goWindow.transform.Find("BtnCancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(onClickBtnCancel));

		Price = Btn_Buy.transform.Find("Price").gameObject.GetComponent<UILabel>();

		backToClose = true;

		base.onInit();
	}

	void OnClick_Buy()
	{
		CBuyManager.Instance.openMiniPetSlot(openSlotIdx, onOpenMiniPetSlot);
	}

	void onOpenMiniPetSlot(int retCode)
	{
		if(retCode == (int)BP2Net.ERRORCODE.NONE)
		{
			isRefresh = true;
			Hide();
		}
		else
		{
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
		}
	}

	//미니펫슬롯 구매 팝업 열기.
	public void Show(CManagement pManagement, int openSlotIdx)
	{
		// Cleared on each open, so an earlier success does not refresh again.
		isRefresh = false;

		m_pManagement = pManagement;
		this.openSlotIdx = openSlotIdx;

		this.Show();
		// The format adds thousands separators, e.g. 12500 becomes "12,500".
		Price.text = string.Format("{0:#,###0}", BP2Net.Instance.baseData["static_tbl_minipet_unlockslotdata"][openSlotIdx]["buyValue"].AsInt);
	}

	public void onClickBtnCancel()
	{
		this.Hide();
	}

	protected override void onHide()
	{
		base.onHide();

		if(isRefresh)
		{
			CPopupManager.Instance.ShowAlert(string.Empty, Localization.Get("BS_LBL_OPEN_SLOT"));
			m_pManagement.refreshMiniPetSlot();
		}
	}
}
