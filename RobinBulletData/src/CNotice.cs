/*
 * Shows a notice popup from the Notice prefab next to a web view passed in by the caller. Show
 * must run before Hide, which reads the stored web view and index. On Android, iPhone and the
 * macOS editor, Hide hides the view and loads a blank page, and a ticked toggle calls hideNotice
 * for the index. Ticking the toggle closes the popup at once.
 */
using UnityEngine;

public class CNotice : CPopupManager.CPopupBase
{
	private UIToggle donotshowToday;
	private int noticeIdx;
	private WebViewObject webViewObject;

	public CNotice()
	{
		Init("BP2UI/Prefabs/Notice");
		donotshowToday = m_goWindow.transform.Find("Toggle").gameObject.GetComponent<UIToggle>();
	}

	public void Show(int idx, WebViewObject wvo)
	{
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").gameObject.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);
		UIToggle toggle = m_goWindow.transform.Find("Toggle").gameObject.GetComponent<UIToggle>();

		EventDelegate.Add(toggle.onChange, OnChangeToggleValue);

		noticeIdx = idx;
		webViewObject = wvo;

		base.Show();
	}


	public override void Hide()
	{
		if (Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXEditor)
		{
			webViewObject.SetVisibility(false);
			webViewObject.LoadURL("about:blank");
		}

		if (donotshowToday.value)
		{
			BP2NetUser.Instance.hideNotice(noticeIdx);
		}

		base.Hide();
	}

	public void OnChangeToggleValue()
	{
		if (UIToggle.current.value)
		{
			Hide();
		}
	}

}
