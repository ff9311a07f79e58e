using UnityEngine;
using SimpleJSON;
using UniPlug;

/// <summary>
/// Popup that only loads its prefab; its close button closes it.
/// </summary>
public class CInfo_mPet_Slot : CPopupManager.CPopupBase
{
	public CInfo_mPet_Slot()
	{
		Init("BP2UI/Prefabs/Info_mPet_Slot");
	}

	protected override void onInit()
	{
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		base.onInit();
	}
}
