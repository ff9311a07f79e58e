using UnityEngine;
using SimpleJSON;
using UniPlug;

/// <summary>
/// Popup that only loads its prefab and has no behaviour of its own.
/// </summary>
public class CInfo_mPet_Slot : CPopupManager.CPopupBase
{
	public CInfo_mPet_Slot()
	{
		Init("BP2UI/Prefabs/Info_mPet_Slot");
	}
}
