/*
 * Popup for choosing one of four button layouts, types 0 to 3, shown as toggles A to D. onInit
 * selects the toggle matching BP2NetUser.Instance.btnLayoutType, and any value other than 0, 1 or
 * 2 selects D. Each toggle change goes through OnChangeButtonLayout to setButtonLayout, which
 * moves the Enabled marker and stores the type in m_nType. OK passes m_nType to cb, if one is set,
 * and hides the popup.
 */
using UnityEngine;

public class CPopBtnLayout : CPopupManager.CPopupBase
{

	/// <summary>
	/// Selected layout type, 0 to 3, or -1 before any selection. This is the value cb receives.
	/// </summary>
	private int m_nType;
	private UIToggle m_toggleTypeA;
	private UIToggle m_toggleTypeB;
	private UIToggle m_toggleTypeC;
	private UIToggle m_toggleTypeD;
	
	// return value을 넘겨줄 delegate 함수
	public OnButtonLayoutCB cb;
	public delegate void OnButtonLayoutCB( int nSelValue );

	public CPopBtnLayout()
	{
		UniPlug.CUniPlug.DebugLog("- 생성자 ======");
		Init("BP2UI/Prefabs/PopBtnLayout");
		
		// 팝업창이 열린 상태에서 토글 버튼 체크가 되지 않게 하기 위한 변수 초기화
		m_nType = -1;
	}


	protected override void onInit()
    {
		UniPlug.CUniPlug.DebugLog("function call");
		
		m_toggleTypeA = UniPlug.CUniPlug.FindObject("BtnPanel:BtnTypeA", m_goWindow).GetComponent<UIToggle>();
		EventDelegate.Add(m_toggleTypeA.onChange, OnChangeButtonLayout);

		m_toggleTypeB = UniPlug.CUniPlug.FindObject("BtnPanel:BtnTypeB", m_goWindow).GetComponent<UIToggle>();
		EventDelegate.Add(m_toggleTypeB.onChange, OnChangeButtonLayout);

		m_toggleTypeC = UniPlug.CUniPlug.FindObject("BtnPanel:BtnTypeC", m_goWindow).GetComponent<UIToggle>();
		EventDelegate.Add(m_toggleTypeC.onChange, OnChangeButtonLayout);

		m_toggleTypeD = UniPlug.CUniPlug.FindObject("BtnPanel:BtnTypeD", m_goWindow).GetComponent<UIToggle>();
		EventDelegate.Add(m_toggleTypeD.onChange, OnChangeButtonLayout);

		UniPlug.CUniPlug.FindObject("BtnOK", m_goWindow).GetComponent<UIButton>().AddOnClickOneshot(OnClickOK);

		// Setting a toggle's value raises its onChange, so this preselection already runs
		// setButtonLayout and shows the saved layout's marker.
		if (BP2NetUser.Instance.btnLayoutType == 0)
		{
			m_toggleTypeA.value = true;
		}
		else if (BP2NetUser.Instance.btnLayoutType == 1)
		{
			m_toggleTypeB.value = true;
		}
		else if (BP2NetUser.Instance.btnLayoutType == 2)
		{
			m_toggleTypeC.value = true;
		}
		else
		{
			m_toggleTypeD.value = true;
		}

		base.onInit();
    }


	public override void OnUpdate()
	{
	}


	protected override void onShow()
	{
		UniPlug.CUniPlug.DebugLog("====OnShow()");
		
		base.onShow();
	}

	protected override void onHide()
    {
		base.onHide();
    }


	/*
	* buttonLayout 설정 함수
	* @param : 레이아웃 타입 값
	*/
	private void setButtonLayout(int nSelLayout)
	{
		// Ignores -1 and the type already selected. Otherwise it hides the previous marker and
		// shows the new one: moving from 1 to 3 turns off B's Enabled child, turns on D's and sets
		// m_nType to 3. Any value above 2 is treated as D.
		if (nSelLayout != -1 && m_nType != nSelLayout)
		{
			if (m_nType != -1)
			{
				if (m_nType == 0)
				{
					UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeA.gameObject).SetActive(false);
				}
				else if (m_nType == 1)
				{
					UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeB.gameObject).SetActive(false);
				}
				else if (m_nType == 2)
				{
					UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeC.gameObject).SetActive(false);
				}
				else
				{
					UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeD.gameObject).SetActive(false);
				}
			}
			
			if (nSelLayout == 0)
			{
				UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeA.gameObject).SetActive(true);
			}
			else if (nSelLayout == 1)
			{
				UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeB.gameObject).SetActive(true);
			}
			else if (nSelLayout == 2)
			{
				UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeC.gameObject).SetActive(true);
			}
			else
			{
				UniPlug.CUniPlug.FindObject("Enabled", m_toggleTypeD.gameObject).SetActive(true);
			}
			
			m_nType = nSelLayout;
		}
	}
	
	/*
	* 버튼 레이아웃타입 토글버튼 클릭 이벤트
	*/
	public void OnChangeButtonLayout()
	{
		// Reads all four toggles and keeps the last one that is on, so D wins over C, B and A.
		// With none on, -1 is passed and the marker stays where it was.
		int nSelectedLayout = -1;

		if (m_toggleTypeA.value)
		{
			nSelectedLayout = 0;
		}
		if (m_toggleTypeB.value)
		{
			nSelectedLayout = 1;
		}
		if (m_toggleTypeC.value)
		{
			nSelectedLayout = 2;
		}
		if (m_toggleTypeD.value)
		{
			nSelectedLayout = 3;
		}

		setButtonLayout(nSelectedLayout);
	}

	/*
	* 확인버튼 클릭 이벤트
	*/
	public void OnClickOK()
	{
		// cb is optional; without it OK just closes. The value passed is m_nType as it stands,
		// which is -1 only if no toggle was ever selected.
		if (cb != null)
		{
			cb(m_nType);
		}

		Hide();
	}


}
