using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Message box with a title, a message and the buttons of its button type. OK (or the priced OK of the
/// buy, lottery and refresh types) runs OnSuccess and closes; Cancel and the close button only close.
/// closeReason tells the OnHide handlers which way it was closed.
/// </summary>
public class CAlert : CPopupManager.CPopupBase
{
	public enum SNSType
	{
		SUCCESS,
		SUCCESS_FIRST,
		FAIL,
		LOGOUT_TO_RELOGIN,
		LOGIN_OTHER_SNS,
	}

	public enum BTN_TYPE
	{
		BTN_TYPE_OK,
		BTN_TYPE_YESNO,
		BTN_TYPE_CANCEL_CLOSE,
		BTN_TYPE_REGISTER,
		BTN_TYPE_BUY,
		BTN_TYPE_LOTTERY,
		BTN_TYPE_REFRESH,
	}

	public static class CLOSE_REASON
	{
		public const int CLOSE_REASON_NONE = 0;
		public const int CLOSE_REASON_CANCEL = 1;
		public const int CLOSE_REASON_OK = 2;
	}

	/// <summary>The alert whose OnHide handlers are running.</summary>
	public static CAlert current;

	public Action<CAlert> OnSuccess;

	/// <summary>Closes the alert delayTime seconds after it is shown.</summary>
	public bool autoclose;
	public float delayTime;

	public int closeReason;

	public GameObject btnClose;
	public GameObject m_goBtnOkIcon;

	private GameObject m_goBtnOk;
	private GameObject m_goBtnCancel;
	private UILabel m_lblTitle;
	private UILabel m_lblMessage;

	private BTN_TYPE m_btnType = BTN_TYPE.BTN_TYPE_OK;
	private string m_strIcon;
	private int m_nPrice;
	private bool m_bHandlerNotDestroy;
	private Dictionary<string, object> m_extra = new Dictionary<string, object>();

	public CAlert()
	{
		Init("BP2UI/Prefabs/Alert");
	}

	protected override void onInit()
	{
		m_lblTitle = m_goWindow.transform.Find("BGPanel/Title/Label").GetComponent<UILabel>();
		m_lblMessage = m_goWindow.transform.Find("LblMessage").GetComponent<UILabel>();

		btnClose = m_goWindow.transform.Find("BGPanel/Title/BtnClose").gameObject;
		btnClose.GetComponent<UIButton>().AddOnClick(onClickBtnCancel);

		m_goBtnOk = m_goWindow.transform.Find("BtnOK").gameObject;
		m_goBtnOk.GetComponent<UIButton>().AddOnClick(onClickBtnOK);

		m_goBtnOkIcon = m_goWindow.transform.Find("BtnOKIcon").gameObject;
		m_goBtnOkIcon.GetComponent<UIButton>().AddOnClick(onClickBtnOK);

		m_goBtnCancel = m_goWindow.transform.Find("BtnCancel").gameObject;
		m_goBtnCancel.GetComponent<UIButton>().AddOnClick(onClickBtnCancel);

		backToClose = true;

		base.onInit();
	}

	public void SetButtonType(BTN_TYPE type)
	{
		m_btnType = type;
	}

	/// <summary>The priced types show the icon and the price on the OK button.</summary>
	public void SetButtonType(BTN_TYPE type, string icon, int price)
	{
		m_btnType = type;
		m_strIcon = icon;
		m_nPrice = price;
	}

	/// <summary>With the handler kept, OK runs OnSuccess and leaves the alert open for the handler to close.</summary>
	public void setHandlerNotDestroy(bool notDestroy)
	{
		m_bHandlerNotDestroy = notDestroy;
	}

	public void setExtra(string key, object value)
	{
		m_extra[key] = value;
	}

	/// <summary>The value stored under key, or null.</summary>
	public object getExtra(string key)
	{
		object value;
		return m_extra.TryGetValue(key, out value) ? value : null;
	}

	public void Show(string title, string message)
	{
		Show(title, message, false);
	}

	public void Show(string title, string message, int fontSize)
	{
		m_lblMessage.fontSize = fontSize;
		Show(title, message, false);
	}

	/// <summary>Without buttons the alert only closes by autoclose or by the code that showed it.</summary>
	public void Show(string title, string message, bool noButton)
	{
		m_lblTitle.text = title;
		m_lblMessage.text = message;
		closeReason = CLOSE_REASON.CLOSE_REASON_NONE;

		bool priced = m_btnType == BTN_TYPE.BTN_TYPE_BUY || m_btnType == BTN_TYPE.BTN_TYPE_LOTTERY || m_btnType == BTN_TYPE.BTN_TYPE_REFRESH;
		m_goBtnOk.SetActive(!noButton && !priced);
		m_goBtnOkIcon.SetActive(!noButton && priced);
		m_goBtnCancel.SetActive(!noButton && m_btnType != BTN_TYPE.BTN_TYPE_OK);
		btnClose.SetActive(!noButton);
		if (priced)
		{
			m_goBtnOkIcon.transform.Find("Icon").GetComponent<UISprite>().spriteName = m_strIcon;
			m_goBtnOkIcon.transform.Find("Price").GetComponent<UILabel>().text = string.Format("{0:#,###0}", m_nPrice);
		}
		backToClose = !noButton;

		Show();

		if (autoclose)
		{
			CPopupManager.Instance.StartCoroutine(AutoClose());
		}
	}

	private IEnumerator AutoClose()
	{
		yield return new WaitForSeconds(delayTime);
		Hide();
	}

	private void onClickBtnOK()
	{
		closeReason = CLOSE_REASON.CLOSE_REASON_OK;
		if (OnSuccess != null)
		{
			OnSuccess(this);
		}
		if (!m_bHandlerNotDestroy)
		{
			Hide();
		}
	}

	private void onClickBtnCancel()
	{
		closeReason = CLOSE_REASON.CLOSE_REASON_CANCEL;
		Hide();
	}

	public override void Hide()
	{
		CAlert previous = current;
		current = this;
		base.Hide();
		current = previous;
	}
}
