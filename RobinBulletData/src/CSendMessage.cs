using UnityEngine;

/// <summary>
/// Notice that the invitations were sent; it closes on its confirm button or the back key.
/// </summary>
public class CSendMessage : CPopupManager.CPopupBase
{
	public CSendMessage()
	{
		Init("BP2UI/Prefabs/SendMessage");
	}

	protected override void onInit()
	{
		m_goWindow.transform.Find("BtnConfirm").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		backToClose = true;
		base.onInit();
	}
}
