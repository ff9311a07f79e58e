/*
 * A result popup with a Success panel and a Fail panel. Show(TAB) activates one panel, hides the
 * other, then opens the popup. Each button records its choice in closeBy and hides the popup: the
 * Fail panel's No gives 0, its Yes gives 1, and the Success panel's Confirm gives 2.
 */
using UnityEngine;

public class CExtension_Result : CPopupManager.CPopupBase
{
	public enum TAB
	{
		SUCCESS,
		FAIL
	}

	private GameObject Success;

	private GameObject Fail;

	private GameObject BtnConfirm;

	private GameObject Btn_No;

	private GameObject Btn_Yes;

	public int closeBy;

	public CExtension_Result()
	{
		this.Init("BP2UI/Prefabs/Extension_Result");
	}

	protected override void onInit()
	{
		this.Success = this.m_goWindow.transform.Find("Success").gameObject;
		this.Fail = this.m_goWindow.transform.Find("Fail").gameObject;
		this.BtnConfirm = this.Success.transform.Find("BtnConfirm").gameObject;
		this.Btn_No = this.Fail.transform.Find("BtnNo").gameObject;
		this.Btn_Yes = this.Fail.transform.Find("BtnYes").gameObject;
		this.BtnConfirm.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClick_Confirm)));
		this.Btn_No.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClick_No)));
		this.Btn_Yes.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClick_Yes)));
		this.backToClose = true;
		base.onInit();
	}

	public void onClick_Confirm()
	{
		this.closeBy = 2;
		this.Hide();
	}

	public void onClick_Yes()
	{
		this.closeBy = 1;
		this.Hide();
	}

	/// <summary>
	/// Declared with new, so the tab choice applies only when the call is made through this type.
	/// </summary>
	public new void Show(CExtension_Result.TAB t)
	{
		if (t == CExtension_Result.TAB.SUCCESS)
		{
			this.Success.SetActive(true);
			this.Fail.SetActive(false);
		}
		else
		{
			this.Success.SetActive(false);
			this.Fail.SetActive(true);
		}
		base.Show();
	}

	public void onClick_No()
	{
		this.closeBy = 0;
		this.Hide();
	}
}
