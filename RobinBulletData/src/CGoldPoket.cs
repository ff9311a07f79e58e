/*
 * Popup whose button label shows the count passed to Show(count); the static current holds the
 * most recently constructed instance. When the pouch tween finishes, OnEndEggAnimation sets the
 * "Poket" animation clip's time to 1 while done_Animation is false, and enables the button's
 * collider once it is true.
 */
using UnityEngine;
using SimpleJSON;
using UniPlug;

public class CGoldPoket : CPopupManager.CPopupBase
{
	public static CGoldPoket current = null;
	
	GameObject Btn_Lucky;
	
	GameObject PoketCount;
	
	GameObject poketAni;
	bool done_Animation;
	int Count;
	
	public CGoldPoket()
	{
		current = this;
		Init( "BP2UI/Prefabs/GoldPoket" );
	}
	
	protected override void onInit()
	{
		Btn_Lucky  = m_goWindow.transform.Find("Btn_Lucky").gameObject;
		Btn_Lucky.GetComponent<UIButton>().onClick.Add( new EventDelegate( new EventDelegate.Callback( onClick_Lucky ) ) );	
		
		poketAni  = m_goWindow.transform.Find("Before/Img_Poket").gameObject;
		poketAni.GetComponent<UITweener>().AddOnFinished(OnEndEggAnimation);
		
		
		backToClose = true;
		
		base.onInit();
	}

	public void Show(int count)
	{
		Count = count;
		
		PoketCount = m_goWindow.transform.Find("Btn_Lucky/Count").gameObject;
		PoketCount.GetComponent<UILabel>().text = Count.ToString();	
		Show ();
	}
	
	void onClick_Lucky()
	{
	}
	
	public void OnEndEggAnimation()
	{
		if (!done_Animation)
		{
			poketAni.GetComponent<Animation>()["Poket"].time = 1;
		}
		else
		{
			Btn_Lucky.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	protected override void onHide()
	{
		base.onHide();
	}
	
}
