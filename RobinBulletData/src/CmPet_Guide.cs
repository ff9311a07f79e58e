/*
 * Builds the mini pet guide popup from the static_tbl_minipet table. onInit creates one row per
 * table entry, except the last four, with a sprite, a localized name and description, and a slot
 * frame. onShow scrolls the list back to the top each time the popup opens.
 */
using System;
using UnityEngine;
using UniPlug;

public class CmPet_Guide: CPopupManager.CPopupBase
{
	GameObject mPet;
	UIGrid Grid;
	UIScrollView Scroll;
	string name; string Desc;

	// Initializing the class
	public CmPet_Guide ()
	{
		Init ("BP2UI/Prefabs/mPet_Guide");
	}

	protected override void onInit()
	{
		Scroll = m_goWindow.transform.Find("Scroll").gameObject.GetComponent<UIScrollView>();
		Grid = m_goWindow.transform.Find("Scroll").Find("Grid").gameObject.GetComponent<UIGrid>();
        // Column keys are built from the user's language postfix, so the name and description text
        // come from the columns for that language.
        name = "name" + BP2NetUser.Instance.LanguagePostfix;
        Desc = "minipetBook" + BP2NetUser.Instance.LanguagePostfix;
        
        m_goWindow.transform.Find("BGPanel").Find("Title").Find("BtnClose").gameObject.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);

        int tot = BP2Net.Instance.baseData["static_tbl_minipet"].Count;
		// Skips the last four table rows. A table of 10 rows gives rows 0 to 5, and a table of
		// four rows or fewer gives no rows.
		for(int num=0; num<tot-4; num++)
		{
			mPet = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/mPetGuide_Prefab"));

			Grid.AddChild(mPet.transform);
			mPet.transform.localScale = Vector3.one;
			mPet.transform.Find("mPet_Img").gameObject.GetComponent<UISprite>().spriteName = (string)BP2Net.Instance.baseData["static_tbl_minipet"][num]["ename"];

			mPet.transform.Find("Desc").gameObject.GetComponent<UILabel>().text = (string)BP2Net.Instance.baseData["static_tbl_minipet"][num][Desc];
			mPet.transform.Find("Name").gameObject.GetComponent<UILabel>().text = (string)BP2Net.Instance.baseData["static_tbl_minipet"][num][name];

            var ename = (string)BP2Net.Instance.baseData["static_tbl_minipet"][num]["ename"];
            // The slot frame comes from the first of HICON, KIO, ROBIN and BURI found in ename,
            // checked in that order. An ename containing none of them keeps the prefab's slot
            // sprite.
            if(ename.IndexOf("HICON") >= 0) {
                mPet.transform.Find("Slot").gameObject.GetComponent<UISprite>().spriteName = "slot_HICON";
            }
            else if(ename.IndexOf("KIO") >= 0) {
                mPet.transform.Find("Slot").gameObject.GetComponent<UISprite>().spriteName = "slot_KIO";
            }
            else if(ename.IndexOf("ROBIN") >= 0) {
                mPet.transform.Find("Slot").gameObject.GetComponent<UISprite>().spriteName = "slot_ROBIN";
            }
            else if(ename.IndexOf("BURI") >= 0) {
                mPet.transform.Find("Slot").gameObject.GetComponent<UISprite>().spriteName = "slot_BURI";
            }

			// Asks the grid to lay out its children again after each row is added.
			Grid.repositionNow = true;
		}

		// Set before base initialisation, so it is already in place when the base class finishes
		// setting up the popup.
		this.backToClose = true;
		base.onInit();
	}

	protected override void onShow()
	{
		Scroll.ResetPosition();
		base.onShow();
	}
	
	protected override void onHide()
	{
		base.onHide();
	}
}
