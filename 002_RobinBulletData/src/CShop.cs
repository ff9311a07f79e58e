using UnityEngine;

/// <summary>
/// The shop popup. m_Parent, the object that opened it (none from the main menu), is told what a
/// lucky draw made in the shop gave.
/// </summary>
public class CShop : CPopupManager.CPopupBase
{
	public static CShop current;

	public GameObject m_Parent;

	private UILabel m_lblSilverKey;
	private UILabel m_lblGoldKey;

	public CShop(GameObject parent)
	{
		m_Parent = parent;
		Init("BP2UI/Prefabs/Shop");
	}

	protected override void onInit()
	{
		m_lblSilverKey = FindObject("SilverKey/Count").GetComponent<UILabel>();
		m_lblGoldKey = FindObject("GoldKey/Count").GetComponent<UILabel>();
		FindObject("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		base.onInit();
	}

	protected override void onShow()
	{
		current = this;
		UpdateTicketCount();
		base.onShow();
	}

	protected override void onHide()
	{
		current = null;
		base.onHide();
	}

	/// <summary>
	/// Shows the keys the lucky draws take.
	/// </summary>
	public void UpdateTicketCount()
	{
		m_lblSilverKey.text = BP2NetUser.Instance.silverKey.ToString();
		m_lblGoldKey.text = BP2NetUser.Instance.goldKey.ToString();
	}
}
