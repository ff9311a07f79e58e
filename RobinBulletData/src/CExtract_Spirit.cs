/*
 * A spirit-extraction popup whose price label is set to "10" at init. The extract button only
 * logs, and confirm and cancel both just hide the popup.
 */
using UnityEngine;

public class CExtract_Spirit : CPopupManager.CPopupBase
{
	public GameObject Btn_Extract;

	public GameObject Price;

	public CExtract_Spirit()
	{
		this.Init("BP2UI/Prefabs/Extract_Spirit");
	}

	protected override void onInit()
	{
		// The price label is a child of the extract button, so it is looked up through that
		// button's path.
		this.Price = this.m_goWindow.transform.Find("Btn_Extract").Find("Price").gameObject;
		this.Price.GetComponent<UILabel>().text = "10";
		this.Btn_Extract = this.m_goWindow.transform.Find("Btn_Extract").gameObject;
		this.Btn_Extract.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.OnClick_Extract)));
		this.m_goWindow.transform.Find("BtnConfirm").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnConfirm)));
		this.m_goWindow.transform.Find("BtnCancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnCancel)));
		this.backToClose = true;
		base.onInit();
	}

	private void OnClick_Extract()
	{
		UniPlug.CUniPlug.DebugLog("OnClick_Extract");
	}

	public void onClickBtnConfirm()
	{
		this.Hide();
	}

	public void onClickBtnCancel()
	{
		this.Hide();
	}
}
