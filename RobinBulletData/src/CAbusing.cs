/*
 * A popup loaded from the Abusing prefab. onInit finds the confirm and cancel buttons under the
 * window and registers click handlers, and both handlers only hide the popup.
 */
using UnityEngine;

public class CAbusing : CPopupManager.CPopupBase
{
    GameObject Btn_Confirm;    

    public CAbusing()
    {		
		Init("BP2UI/Prefabs/Abusing");
	}
 
	protected override void onInit()
	{
        // Only the confirm button is kept in a field; the cancel button is wired without being
        // stored.
        Btn_Confirm = m_goWindow.transform.Find("BtnConfirm").gameObject;
        Btn_Confirm.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClickBtnOk));
        m_goWindow.transform.Find("BtnCancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClickBtnCancel));
        base.onInit();
	}

    public void onClickBtnOk()
    {
        Hide();
    }

    public void onClickBtnCancel()
    {
        Hide();
    }

	protected override void onHide()
	{		
		base.onHide();
	}
}
