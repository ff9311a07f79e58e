using UnityEngine;

/// <summary>
/// The shop popup: the keys and the two lucky draws they open, the lucky offers of character and
/// pet cards, and the store of larva, gold and jewels. m_Parent, the object that opened it (none
/// from the main menu), is told what a lucky draw made in the shop gave.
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
		FindObject("BtnNormalLucky").GetComponent<UIButton>().AddOnClick(onClickNormalLucky);
		FindObject("BtnPremiumLucky").GetComponent<UIButton>().AddOnClick(onClickPremiumLucky);
		FindObject("BtnBuyLucky").GetComponent<UIButton>().AddOnClick(onClickBuyLucky);
		FindObject("BtnBuyLuckyPet").GetComponent<UIButton>().AddOnClick(onClickBuyLuckyPet);
		FindObject("BtnStore").GetComponent<UIButton>().AddOnClick(onClickStore);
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

	private void onClickNormalLucky()
	{
		new CLucky_Pannel().Show(CLucky_Pannel.TAB.NORMAL);
	}

	private void onClickPremiumLucky()
	{
		new CLucky_Pannel().Show(CLucky_Pannel.TAB.PREMIUM);
	}

	/// <summary>
	/// The lucky offers tell the main menu, whatever opened the shop, to show the levels a card
	/// raised.
	/// </summary>
	private void onClickBuyLucky()
	{
		new CPopBuyLucky(CMainMenu.instance.gameObject, 0).Show();
	}

	private void onClickBuyLuckyPet()
	{
		new CPopBuyLucky(CMainMenu.instance.gameObject, 1).Show();
	}

	private void onClickStore()
	{
		new CBuy_pop().Show(CBuy_pop.TAB_TYPE.LARBA);
	}
}
