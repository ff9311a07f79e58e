/*
 * Shows a popup for a minipet that has just been upgraded: its image, name, description, level-up
 * text, current level and progress toward the next level. onInit looks up the widgets once and
 * wires both buttons to Hide. Show(dbIdx) fills those widgets from the inventory record and the
 * static_tbl_minipet table, then opens the popup. Hiding always calls CBoxPos.current.Pull_New_End
 * before the base hide.
 */
using UnityEngine;

public class CMiniPet_Upgrade_Success : CPopupManager.CPopupBase
{


	UISprite Title;

	GameObject Img_mPet;
	UILabel Name_mPet;
	UILabel Desc_mPet;

	UILabel	Upgrade;

	GameObject current_Level;
	GameObject Progress;
	GameObject Per_Num;

	GameObject Btn_Confirm;
	

	// 생성자
	public CMiniPet_Upgrade_Success():base()
	{
		Init("BP2UI/Prefabs/MiniPet_Upgrade_Success");		
	}

	/// <summary>
	/// Looks up each widget once by its path under the prefab window, so Show only fills in values.
	/// If a child is renamed in the prefab, Find returns null and the following .gameObject access
	/// throws. The title sprite name comes from a localization key.
	/// </summary>
	protected override void onInit()
	{
		GameObject target =  m_goWindow.transform.Find("mPetBox").gameObject;

		Img_mPet = (target.transform.Find("Slot").Find("Img")).gameObject;
		Name_mPet = (target.transform.Find("Slot").Find("Name")).gameObject.GetComponent<UILabel>();
		Desc_mPet =  (target.transform.Find("Desc")).gameObject.GetComponent<UILabel>();
		Upgrade = (target.transform.Find("Upgrade")).gameObject.GetComponent<UILabel>();

		current_Level= (m_goWindow.transform.Find("Center").Find("Level")).gameObject;
		Progress = (m_goWindow.transform.Find("Center").Find("Progress")).gameObject;
		Per_Num = (Progress.transform.Find("Num")).gameObject;



		Btn_Confirm = (m_goWindow.transform.Find("BtnConfirm")).gameObject;

		Btn_Confirm.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClick_Confirm));
		m_goWindow.transform.Find("BtnCancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(this.onClickBtnCancel));

		Title = (m_goWindow.transform.Find("Title")).gameObject.GetComponent<UISprite>();

		Title.spriteName = Localization.Get ("txt_upgrade_success_");

		backToClose = true;

		base.onInit ();
	}

	public void onClick_Confirm()
	{
		Hide ();
	}

	/// <summary>
	/// Finds the pet in the inventory by DB index. Its texts come from its static_tbl_minipet row,
	/// and the localized column is chosen by appending LanguagePostfix to the key.
	/// </summary>
	public void Show(ulong updatedMiniPetDBIdx)
	{
		BP2NetUser.MiniPet minipet = BP2NetUser.Instance.FindMiniPetInInventory(updatedMiniPetDBIdx);
		
		UniPlug.CUniPlug.DebugLog ("minipet.ename = " + minipet.ename);
		Img_mPet.GetComponent<UISprite>().spriteName = minipet.ename;
		Name_mPet.text 	= BP2Net.Instance.baseData ["static_tbl_minipet"] [minipet.type] ["name" + BP2NetUser.Instance.LanguagePostfix];
		Desc_mPet.text 	= BP2Net.Instance.baseData ["static_tbl_minipet"] [minipet.type] ["description" + BP2NetUser.Instance.LanguagePostfix];
		
		UniPlug.CUniPlug.DebugLog ("@@@@@@@@@@@ idx = " + minipet.idx);

		// The data array is zero-based and levels start at 1, so entry level - 1 holds the text
		// for the pet's current level.
		Upgrade.text =BP2Net.Instance.baseData ["static_tbl_minipet"] [minipet.type] ["data"] [minipet.level - 1] ["levelupdesc" + BP2NetUser.Instance.LanguagePostfix];
		current_Level.GetComponent<UILabel> ().text = minipet.level.ToString ();

		float nextLevelPoint = 0f;
		float currentLevelPoint = 0f;
		SimpleJSON.JSONArray levelData = BP2Net.Instance.baseData ["static_tbl_minipet"] [minipet.type] ["data"].AsArray;
		// Scans the thresholds from index level onward for the first one above the pet's points;
		// that entry and the one before it bound the bar. Example: thresholds 0, 100, 250, level 2
		// and 160 points; i = 2 finds 250, so the bounds are 100 and 250.
		for (int i = minipet.level; i < levelData.Count; i++)
		{
			if (levelData[i]["levelPoint"].AsInt > minipet.point)
			{
				currentLevelPoint = levelData[i - 1]["levelPoint"].AsInt;
				nextLevelPoint = levelData[i]["levelPoint"].AsInt;
				break;
			}
		}

		UniPlug.CUniPlug.DebugLog ("currentlevelpoint : " + minipet.point + " nextlevelpoint: " + nextLevelPoint);

		// If no threshold is above the points, both bounds stay 0 and the bar is shown as full.
		float ratio = (nextLevelPoint > currentLevelPoint) ? (minipet.point - currentLevelPoint) / (nextLevelPoint - currentLevelPoint) : 1f;
		// Continuing the example, ratio = (160 - 100) / 150 = 0.4, shown as 40. The cast
		// truncates, so 0.999 shows as 99.
		int percent = (int)(ratio * 100f);
		Per_Num.GetComponent<UILabel>().text = percent.ToString();
		Progress.GetComponent<UIProgressBar> ().value = ratio;

		Show ();
	}

	//취소버튼 클릭
	public void onClickBtnCancel()
	{
		Hide();
	}

	/// <summary>
	/// Runs whichever button closed the popup, including back, since backToClose is set.
	/// </summary>
	protected override void onHide()
	{
		CBoxPos.current.Pull_New_End();



        base.onHide();
	}
}
