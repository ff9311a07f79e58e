/*
 * A gift popup whose buttons sit under Anchor_Center. The Get button logs and then hides the
 * popup, and Back simply hides it. Img_Item is cached here but not changed in this class.
 */
using UnityEngine;

public class CGetPresent : CPopupManager.CPopupBase
{
	public GameObject Btn_Get;

	public GameObject Img_Item;

	public GameObject root;

	public CGetPresent()
	{
		this.Init("BP2UI/Prefabs/GetPresent");
	}

	protected override void onInit()
	{
		this.root = this.m_goWindow.transform.Find("Anchor_Center").gameObject;
		this.Btn_Get = this.root.transform.Find("Btn_Get").gameObject;
		this.Btn_Get.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClick_Get)));
		this.root.transform.Find("BtnBack").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnBack)));
		this.Img_Item = this.root.transform.Find("Img_Item").gameObject;
		base.onInit();
	}

	private void onClick_Get()
	{
		UniPlug.CUniPlug.DebugLog("선물 받기");
		this.Hide();
	}

	/// <summary>
	/// Both arguments are ignored; this only forwards to the parameterless Show.
	/// </summary>
	public void Show(string title, string message)
	{
		this.Show();
	}

	public void onClickBtnBack()
	{
		this.Hide();
	}

	protected override void onHide()
	{
		base.onHide();
	}
}
