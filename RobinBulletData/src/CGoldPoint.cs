/*
 * Popup with a progress bar and a count label, closed by its confirm button or by back.
 * Show(point, count) scales point by 0.01 before setting the bar, so 45 gives 0.45 and 100 a full
 * bar, then writes the count and opens the window.
 */
using UnityEngine;
using SimpleJSON;
using UniPlug;

public class CGoldPoint : CPopupManager.CPopupBase 
{
	GameObject Btn_Confirm;	
	
	GameObject GoldPoint;
	GameObject PoketCount;
	
	
	public CGoldPoint()
	{
		Init("BP2UI/Prefabs/GoldPoint");
	}
	
	protected override void onInit()
	{
		Btn_Confirm  = m_goWindow.transform.Find("BtnConfirm").gameObject;
		Btn_Confirm.GetComponent<UIButton>().onClick.Add( new EventDelegate( new EventDelegate.Callback( onClick_Confirm ) ) );	
		
		backToClose = true;
		
		base.onInit();
	}
	
	public void Show(int point, int count)
	{
		GoldPoint = m_goWindow.transform.Find("GoldTable/Progress").gameObject;
		GoldPoint.GetComponent<UIProgressBar>().value = ((float) point * 0.01f);
		
		PoketCount = m_goWindow.transform.Find("GoldTable/PoketBox/Num").gameObject;
		PoketCount.GetComponent<UILabel>().text = count.ToString();
		Show ();
	}
	
	void onClick_Confirm()
	{
		CUniPlug.DebugLog("onClick_Boast");
		Hide();
	}
	protected override void onHide()
	{
		base.onHide();
	}
}
