/*
 * Builds and shows a scrollable list of nations, then reports the one centered in the grid to a
 * game-settings object. The constructor loads the prefab and sets the default code; onInit finds
 * the loading indicator, panel, buttons, scroll view and grid. onShow starts showNationList on
 * CPopupManager.Instance, which waits for appendNationList to fill the grid, swaps the loading
 * indicator for the panel, and scrolls to m_strCode. OnClickBtnOK passes the centered item's code
 * and factor to CGameSetting on m_goGameSetting, clears the grid and hides the popup. Callers
 * should set m_strCode before showing and must assign m_goGameSetting before the player confirms.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

using UniPlug;
using MU;

public class CPopNationSelect : CPopupManager.CPopupBase
{
	//버튼 오브젝트
	private GameObject m_btnOK;
	//스크롤 뷰
	private UIScrollView m_ScrollView;
	//그리드
	private UIGrid m_Grid;
	//환경설정 오브젝트
	public GameObject m_goGameSetting;
	
	//초기 선택된 국가 코드
	public string m_strCode;

	/// <summary>
	/// m_Loading stays visible and m_Panel stays hidden until showNationList has filled the grid,
	/// so the player sees the indicator instead of a half-built list.
	/// </summary>
	private GameObject m_Loading;
	private GameObject m_Panel;

	/// <summary>
	/// The prefab path goes to Init here, before onInit looks up child objects inside m_goWindow by
	/// name.
	/// </summary>
	public CPopNationSelect ()
	{
		CUniPlug.DebugLog("생성자 ======");
		Init("BP2UI/Prefabs/PopNationSelect");
		// "KR" is only the default for centering; a caller may overwrite m_strCode before the
		// popup is shown.
		m_strCode = "KR";
	}

	protected override void onInit()
	{
		CUniPlug.DebugLog( "onInit() - function call" );

		// These object paths must match the prefab's hierarchy, because later steps use each
		// result directly.
		m_Loading = CUniPlug.FindObject("Loading",m_goWindow);
		// The panel starts hidden and the loading indicator starts shown; showNationList reverses
		// both once the list is ready.
		m_Loading.SetActive(true);
		m_Panel = CUniPlug.FindObject("Panel",m_goWindow);
		m_Panel.SetActive(false);


		//닫기 버튼 이벤트
		CUniPlug.FindObject("BGPanel:Title:BtnClose",m_goWindow)
			.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);

		//"선택하기" 버튼 참조
		m_btnOK = CUniPlug.FindObject("BtnOK",m_goWindow);

		//"선택하기" 버튼에 클릭에 대한 이벤트 핸들러 추가 (C# Script에 구현)
		m_btnOK.GetComponent<UIButton>().AddOnClick(OnClickBtnOK);

		//스크롤 뷰 참조
		m_ScrollView = CUniPlug.FindObject("Scroll View",m_goWindow)
			.GetComponent<UIScrollView>();

		//그리드 참조
		m_Grid = CUniPlug.FindObject("Scroll View:Grid",m_goWindow)
			.GetComponent<UIGrid>();


		// The base class runs its own init only after every reference above has been stored.
		base.onInit();


	}

	// Method: Show this window:
	protected override void onShow()
	{
		CUniPlug.DebugLog( "====OnShow()" );

		// The coroutine runs on the popup manager's instance. base.onShow runs straight after it
		// starts, while the list is still empty, because appendNationList yields for a fixed
		// update before it adds anything.
		CPopupManager.Instance.StartCoroutine(showNationList());

		base.onShow ();
	}

	/// <summary>
	/// The grid's children are walked in order, and UICenterOnClick is triggered on the first item
	/// whose NationData code equals m_strCode, which scrolls that item to the center. If no item
	/// matches, the scroll position stays where Recenter left it.
	/// </summary>
	public void moveScrollView(){

		//국가 중앙 선택 위치로 이동
		int nIndex = 0;
		foreach (Transform child in m_Grid.GetChildList()) {
			if(child.gameObject.GetComponent<NationData>().m_strCode == m_strCode){
				child.gameObject.GetComponent<UICenterOnClick>().Click();
				break;
			}
			
			nIndex++;
		}

	}

	//선택하기 버튼 이벤트 핸들러
	public void OnClickBtnOK()
	{
		//현재 가운데 놓인 국가값을 얻어서 환경설정 창에 국가코드와 인덱스를 새팅
		GameObject currentObj = m_Grid.GetComponent<UICenterOnChild>().centeredObject;
		// When no item is centered, for example on an empty grid, the method returns without
		// changing the setting or closing the popup.
		if(currentObj == null) {
			CUniPlug.DebugLog("=== 가운데 아이템이 널임!!");
			return;
		}
		string strCode = currentObj.GetComponent<NationData>().m_strCode;
		int nFactor = currentObj.GetComponent<NationData>().m_nFactor;
		// The setting is updated before the items are destroyed, because currentObj is one of
		// those items.
		m_goGameSetting.GetComponent<CGameSetting>().OnChangedNation(strCode, nFactor);

		//그리드 오브젝트의 자식 오브젝트를 제거 한다.
		foreach (Transform child in m_Grid.GetChildList())
		{
			// Unity's Destroy takes effect at the end of the frame, so the items still exist while
			// this loop runs.
			UnityEngine.Object.Destroy(child.gameObject);
		}
		// DetachChildren unparents the items at once, so the grid holds no stale children while
		// their destruction is pending.
		m_Grid.transform.DetachChildren();

		// Hide runs only after a nation has been passed on, so closing this way always reports a
		// choice; the close button goes through onClickBtnClose instead.
		Hide();
	}
 
	//국가 목록을 보여주는 코루틴
	IEnumerator showNationList()
	{
		// The whole list must be built, repositioned and recentered before the panel is revealed
		// and moveScrollView looks for m_strCode among the children.
		yield return CPopupManager.Instance.StartCoroutine (appendNationList());
		m_Loading.SetActive(false);
		m_Panel.SetActive(true);
		moveScrollView();
	}

	/// <summary>
	/// Creates one grid item per nation entry, and yields once before adding anything.
	/// </summary>
	private IEnumerator appendNationList()
	{
		//물리처리완료를 기다림(1프레임쉼)
		yield return new WaitForFixedUpdate();
		
		//그리드 오브젝트의 자식 오브젝트를 제거 한다.
		m_Grid.transform.DetachChildren();
		
		//국가 목록을 추가함.
		List<Nations> items = new List<Nations>();
		// Each entry holds a code, the localization key "NATION_" plus that code, and a factor.
		// The code is also used as the flag sprite name, and the code and factor are handed to
		// CGameSetting when that entry is chosen.
		items.Add(new Nations("AL", Localization.Get("NATION_AL"), 8));
		items.Add(new Nations("DZ", Localization.Get("NATION_DZ"), 12));
		items.Add(new Nations("AO", Localization.Get("NATION_AO"), 24));
		items.Add(new Nations("AG", Localization.Get("NATION_AG"), 28));
		items.Add(new Nations("AZ", Localization.Get("NATION_AZ"), 31));
		items.Add(new Nations("AR", Localization.Get("NATION_AR"), 32));
		items.Add(new Nations("AU", Localization.Get("NATION_AU"), 36));
		items.Add(new Nations("AT", Localization.Get("NATION_AT"), 40));
		items.Add(new Nations("BS", Localization.Get("NATION_BS"), 44));
		items.Add(new Nations("BH", Localization.Get("NATION_BH"), 48));
		items.Add(new Nations("AM", Localization.Get("NATION_AM"), 51));
		items.Add(new Nations("BB", Localization.Get("NATION_BB"), 52));
		items.Add(new Nations("BE", Localization.Get("NATION_BE"), 56));
		items.Add(new Nations("BM", Localization.Get("NATION_BM"), 60));
		items.Add(new Nations("BT", Localization.Get("NATION_BT"), 64));
		items.Add(new Nations("BO", Localization.Get("NATION_BO"), 68));
		items.Add(new Nations("BW", Localization.Get("NATION_BW"), 72));
		items.Add(new Nations("BR", Localization.Get("NATION_BR"), 76));
		items.Add(new Nations("BZ", Localization.Get("NATION_BZ"), 84));
		items.Add(new Nations("SB", Localization.Get("NATION_SB"), 90));
		items.Add(new Nations("VG", Localization.Get("NATION_VG"), 92));
		items.Add(new Nations("BN", Localization.Get("NATION_BN"), 96));
		items.Add(new Nations("BG", Localization.Get("NATION_BG"), 100));
		items.Add(new Nations("BY", Localization.Get("NATION_BY"), 112));
		items.Add(new Nations("KH", Localization.Get("NATION_KH"), 116));
		items.Add(new Nations("CA", Localization.Get("NATION_CA"), 124));
		items.Add(new Nations("CV", Localization.Get("NATION_CV"), 132));
		items.Add(new Nations("KY", Localization.Get("NATION_KY"), 136));
		items.Add(new Nations("LK", Localization.Get("NATION_LK"), 144));
		items.Add(new Nations("TD", Localization.Get("NATION_TD"), 148));
		items.Add(new Nations("CL", Localization.Get("NATION_CL"), 152));
		items.Add(new Nations("CN", Localization.Get("NATION_CN"), 156));
		items.Add(new Nations("TW", Localization.Get("NATION_TW"), 158));
		items.Add(new Nations("CO", Localization.Get("NATION_CO"), 170));
		items.Add(new Nations("CG", Localization.Get("NATION_CG"), 178));
		items.Add(new Nations("CR", Localization.Get("NATION_CR"), 188));
		items.Add(new Nations("HR", Localization.Get("NATION_HR"), 191));
		items.Add(new Nations("CY", Localization.Get("NATION_CY"), 196));
		items.Add(new Nations("CZ", Localization.Get("NATION_CZ"), 203));
		items.Add(new Nations("BJ", Localization.Get("NATION_BJ"), 204));
		items.Add(new Nations("DK", Localization.Get("NATION_DK"), 208));
		items.Add(new Nations("DM", Localization.Get("NATION_DM"), 212));
		items.Add(new Nations("DO", Localization.Get("NATION_DO"), 214));
		items.Add(new Nations("EC", Localization.Get("NATION_EC"), 218));
		items.Add(new Nations("SV", Localization.Get("NATION_SV"), 222));
		items.Add(new Nations("EE", Localization.Get("NATION_EE"), 233));
		items.Add(new Nations("FJ", Localization.Get("NATION_FJ"), 242));
		items.Add(new Nations("FI", Localization.Get("NATION_FI"), 246));
		items.Add(new Nations("FR", Localization.Get("NATION_FR"), 250));
		items.Add(new Nations("GM", Localization.Get("NATION_GM"), 270));
		items.Add(new Nations("DE", Localization.Get("NATION_DE"), 276));
		items.Add(new Nations("GH", Localization.Get("NATION_GH"), 288));
		items.Add(new Nations("GR", Localization.Get("NATION_GR"), 300));
		items.Add(new Nations("GD", Localization.Get("NATION_GD"), 308));
		items.Add(new Nations("GT", Localization.Get("NATION_GT"), 320));
		items.Add(new Nations("GY", Localization.Get("NATION_GY"), 328));
		items.Add(new Nations("HN", Localization.Get("NATION_HN"), 340));
		items.Add(new Nations("HK", Localization.Get("NATION_HK"), 344));
		items.Add(new Nations("HU", Localization.Get("NATION_HU"), 348));
		items.Add(new Nations("IS", Localization.Get("NATION_IS"), 352));
		items.Add(new Nations("IN", Localization.Get("NATION_IN"), 356));
		items.Add(new Nations("ID", Localization.Get("NATION_ID"), 360));
		items.Add(new Nations("IE", Localization.Get("NATION_IE"), 372));
		items.Add(new Nations("IL", Localization.Get("NATION_IL"), 376));
		items.Add(new Nations("IT", Localization.Get("NATION_IT"), 380));
		items.Add(new Nations("JM", Localization.Get("NATION_JM"), 388));
		items.Add(new Nations("JP", Localization.Get("NATION_JP"), 392));
		items.Add(new Nations("KZ", Localization.Get("NATION_KZ"), 398));
		items.Add(new Nations("JO", Localization.Get("NATION_JO"), 400));
		items.Add(new Nations("KE", Localization.Get("NATION_KE"), 404));
		items.Add(new Nations("KR", Localization.Get("NATION_KR"), 410));
		items.Add(new Nations("KW", Localization.Get("NATION_KW"), 414));
		items.Add(new Nations("KG", Localization.Get("NATION_KG"), 417));
		items.Add(new Nations("LA", Localization.Get("NATION_LA"), 418));
		items.Add(new Nations("LB", Localization.Get("NATION_LB"), 422));
		items.Add(new Nations("LV", Localization.Get("NATION_LV"), 428));
		items.Add(new Nations("LR", Localization.Get("NATION_LR"), 430));
		items.Add(new Nations("LT", Localization.Get("NATION_LT"), 440));
		items.Add(new Nations("LU", Localization.Get("NATION_LU"), 442));
		items.Add(new Nations("MO", Localization.Get("NATION_MO"), 446));
		items.Add(new Nations("MG", Localization.Get("NATION_MG"), 450));
		items.Add(new Nations("MW", Localization.Get("NATION_MW"), 454));
		items.Add(new Nations("MY", Localization.Get("NATION_MY"), 458));
		items.Add(new Nations("ML", Localization.Get("NATION_ML"), 466));
		items.Add(new Nations("MT", Localization.Get("NATION_MT"), 470));
		items.Add(new Nations("MR", Localization.Get("NATION_MR"), 478));
		items.Add(new Nations("MU", Localization.Get("NATION_MU"), 480));
		items.Add(new Nations("MX", Localization.Get("NATION_MX"), 484));
		items.Add(new Nations("MN", Localization.Get("NATION_MN"), 496));
		items.Add(new Nations("MD", Localization.Get("NATION_MD"), 498));
		items.Add(new Nations("MS", Localization.Get("NATION_MS"), 500));
		items.Add(new Nations("MZ", Localization.Get("NATION_MZ"), 508));
		items.Add(new Nations("OM", Localization.Get("NATION_OM"), 512));
		items.Add(new Nations("NA", Localization.Get("NATION_NA"), 516));
		items.Add(new Nations("NP", Localization.Get("NATION_NP"), 524));
		items.Add(new Nations("NL", Localization.Get("NATION_NL"), 528));
		items.Add(new Nations("NZ", Localization.Get("NATION_NZ"), 554));
		items.Add(new Nations("NI", Localization.Get("NATION_NI"), 558));
		items.Add(new Nations("NE", Localization.Get("NATION_NE"), 562));
		items.Add(new Nations("NG", Localization.Get("NATION_NG"), 566));
		items.Add(new Nations("NO", Localization.Get("NATION_NO"), 578));
		items.Add(new Nations("FM", Localization.Get("NATION_FM"), 583));
		items.Add(new Nations("PW", Localization.Get("NATION_PW"), 585));
		items.Add(new Nations("PK", Localization.Get("NATION_PK"), 586));
		items.Add(new Nations("PA", Localization.Get("NATION_PA"), 591));
		items.Add(new Nations("PG", Localization.Get("NATION_PG"), 598));
		items.Add(new Nations("PY", Localization.Get("NATION_PY"), 600));
		items.Add(new Nations("PE", Localization.Get("NATION_PE"), 604));
		items.Add(new Nations("PH", Localization.Get("NATION_PH"), 608));
		items.Add(new Nations("PL", Localization.Get("NATION_PL"), 616));
		items.Add(new Nations("PT", Localization.Get("NATION_PT"), 620));
		items.Add(new Nations("GW", Localization.Get("NATION_GW"), 624));
		items.Add(new Nations("QA", Localization.Get("NATION_QA"), 634));
		items.Add(new Nations("RO", Localization.Get("NATION_RO"), 642));
		items.Add(new Nations("RU", Localization.Get("NATION_RU"), 643));
		items.Add(new Nations("KN", Localization.Get("NATION_KN"), 659));
		items.Add(new Nations("AI", Localization.Get("NATION_AI"), 660));
		items.Add(new Nations("LC", Localization.Get("NATION_LC"), 662));
		items.Add(new Nations("VC", Localization.Get("NATION_VC"), 670));
		items.Add(new Nations("ST", Localization.Get("NATION_ST"), 678));
		items.Add(new Nations("SA", Localization.Get("NATION_SA"), 682));
		items.Add(new Nations("SN", Localization.Get("NATION_SN"), 686));
		items.Add(new Nations("SC", Localization.Get("NATION_SC"), 690));
		items.Add(new Nations("SL", Localization.Get("NATION_SL"), 694));
		items.Add(new Nations("SG", Localization.Get("NATION_SG"), 702));
		items.Add(new Nations("SK", Localization.Get("NATION_SK"), 703));
		items.Add(new Nations("VN", Localization.Get("NATION_VN"), 704));
		items.Add(new Nations("SI", Localization.Get("NATION_SI"), 705));
		items.Add(new Nations("ZA", Localization.Get("NATION_ZA"), 710));
		items.Add(new Nations("ZW", Localization.Get("NATION_ZW"), 716));
		items.Add(new Nations("ES", Localization.Get("NATION_ES"), 724));
		items.Add(new Nations("SR", Localization.Get("NATION_SR"), 740));
		items.Add(new Nations("SZ", Localization.Get("NATION_SZ"), 748));
		items.Add(new Nations("SE", Localization.Get("NATION_SE"), 752));
		items.Add(new Nations("CH", Localization.Get("NATION_CH"), 756));
		items.Add(new Nations("TJ", Localization.Get("NATION_TJ"), 762));
		items.Add(new Nations("TH", Localization.Get("NATION_TH"), 764));
		items.Add(new Nations("TT", Localization.Get("NATION_TT"), 780));
		items.Add(new Nations("AE", Localization.Get("NATION_AE"), 784));
		items.Add(new Nations("TN", Localization.Get("NATION_TN"), 788));
		items.Add(new Nations("TR", Localization.Get("NATION_TR"), 792));
		items.Add(new Nations("TM", Localization.Get("NATION_TM"), 795));
		items.Add(new Nations("TC", Localization.Get("NATION_TC"), 796));
		items.Add(new Nations("UG", Localization.Get("NATION_UG"), 800));
		items.Add(new Nations("UA", Localization.Get("NATION_UA"), 804));
		items.Add(new Nations("MK", Localization.Get("NATION_MK"), 807));
		items.Add(new Nations("EG", Localization.Get("NATION_EG"), 818));
		items.Add(new Nations("GB", Localization.Get("NATION_GB"), 826));
		items.Add(new Nations("TZ", Localization.Get("NATION_TZ"), 834));
		items.Add(new Nations("US", Localization.Get("NATION_US"), 840));
		items.Add(new Nations("BF", Localization.Get("NATION_BF"), 854));
		items.Add(new Nations("UY", Localization.Get("NATION_UY"), 858));
		items.Add(new Nations("UZ", Localization.Get("NATION_UZ"), 860));
		items.Add(new Nations("VE", Localization.Get("NATION_VE"), 862));
		items.Add(new Nations("YE", Localization.Get("NATION_YE"), 887));

		//국가명을 오름차순 정렬한다
		items.Sort(compare);
		// The list above is sorted by localized name before this entry is added. Adding "ZZ" after
		// the sort keeps it at the end of the grid whatever its translated name is.
		items.Add (new Nations("ZZ", Localization.Get("NATION_ZZ"), 9999));

		// Each pass instantiates a fresh NationItem prefab and copies the entry's code and factor
		// into its NationData, which moveScrollView and OnClickBtnOK later read back.
		for (int i=0; i < items.Count; i++)
		{
			GameObject objNationItem = (GameObject)UnityEngine.Object.Instantiate (Resources.Load ("BP2UI/Prefabs/NationItem"));
			objNationItem.SetActive(true);
			objNationItem.GetComponent<NationData>().m_strCode = items[i].code;
			objNationItem.GetComponent<NationData>().m_nFactor = items[i].factor;
			// The flag sprite is looked up by the nation code, so the atlas needs a sprite with
			// each code's name.
			objNationItem.transform.Find("Flag").GetComponent<UISprite>().spriteName = items[i].code;
			objNationItem.transform.Find("LblName").GetComponent<UILabel>().text = items[i].name;
			// The item starts at the local origin, and UIGrid.Reposition later places it in its
			// cell.
			objNationItem.transform.localPosition = Vector3.zero;
			m_Grid.AddChild(objNationItem.transform);
			// The scale is set to one after the grid has parented the item, so the item keeps unit
			// scale under the grid.
			objNationItem.transform.localScale = Vector3.one;
		}
		// The layout is done once, after all items are added, rather than per item.
		m_Grid.Reposition();
		// The scroll view returns to its start, so a previous scroll offset does not carry over.
		m_ScrollView.ResetPosition();
		// Recenter snaps the nearest child to the center, which sets centeredObject, the value
		// OnClickBtnOK reads.
		m_Grid.GetComponent<UICenterOnChild>().Recenter();
		// The temporary list is released; the grid items keep their own copies of the code, factor
		// and name.
		items.Clear();
		items = null;
	}


	//국가명을 비교하는 메서드
	private int compare(Nations x, Nations y){
		// String.Compare gives a culture-sensitive order of the localized names and returns a
		// negative number when x comes first. For example, "Brazil" against "Chile" gives a
		// negative value, so Brazil sorts first.
		return String.Compare(x.name, y.name);
	}

	/// <summary>
	/// Holds one list entry only while appendNationList builds the grid.
	/// </summary>
	private class Nations
	{
		/// <summary>
		/// Also used as the flag sprite name and, after confirmation, handed to
		/// CGameSetting.OnChangedNation.
		/// </summary>
		public string code; //국가코드
		/// <summary>
		/// The localized display name is both the label text and the sort key.
		/// </summary>
		public string name; //국가명
		/// <summary>
		/// The factor is copied into NationData.m_nFactor and passed on unchanged with the code.
		/// </summary>
		public int factor; //국가계수

		public Nations(string _code, string _name, int _factor)
		{
			code = _code;
			name = _name;
			factor = _factor;
		}
	}
}
