/*
 * Builds a popup that lists ranking groups. The constructor loads the popup prefab, and onInit
 * wires the close button, finds the scroll view and grid, and fills the grid with a header row
 * plus one row per entry of the network ranking group JSON. Each row shows a description chosen by
 * the user's language postfix, along with the group name. Closing destroys every grid row before
 * the base close runs.
 */
using BP2Net;
using SimpleJSON;
using UnityEngine;
using UniPlug;


public class CPopGroupInfo : CPopupManager.CPopupBase
{
	private GameObject btnClose;
	private UIScrollView mScroll;
	private UIGrid mGrid;

	private UILabel labelCash;
	
	public int m_nPackageIdx;
	

	public CPopGroupInfo()
	{
		CUniPlug.DebugLog("생성자 ======");
	    Init("BP2UI/Prefabs/PopGroupInfo");
	}
	
	protected override void onInit()
	{
	    CUniPlug.DebugLog("onInit() - function call");
		btnClose = ((Transform)thisTransform.Find("BGPanel/Title/BtnClose")).gameObject;
		btnClose.GetComponent<UIButton>().AddOnClickOneshot(onClickBtnClose);
		
		mScroll = ((Transform)thisTransform.Find("Scroll View")).GetComponent<UIScrollView>();
		mGrid = ((Transform)thisTransform.Find("Scroll View/Grid")).GetComponent<UIGrid>();
	    
	    appendInfoItem();
		
	    base.onInit();
	}

	public override void OnUpdate()
	{
	}
    
	protected override void onShow()
	{
		
		
		base.onShow();
	}

	protected override void onHide()
	{
		
		base.onHide();
	}
	
	private void appendInfoItem()
	{
		GameObject item = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/GroupInfoTableHeader"));
		mGrid.AddChild(item.transform);
		item.transform.localScale = Vector3.one;

//{ "groupName":"Gorup3","description":"", "rankFactor":2, "groupIdx":3 }
		if(mNetworkUtil.rankingGroupInfo != null)
		{
			// When the ranking data is null, only the header row is added.
			var jsonArray1 = mNetworkUtil.rankingGroupInfo.AsArray;

			foreach(JSONNode arr in jsonArray1)
		    {
				CUniPlug.DebugLog("groupIdx" + (string)arr["groupIdx"] );
				CUniPlug.DebugLog("ranking" + (string)arr["rankFactor"] );
				CUniPlug.DebugLog("groupName" + (string)arr["groupName"] );

				item = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/GroupInfoTableItem"));
				( (Transform)item.transform.Find("Group") ).GetComponent<UILabel>().text = (string)arr["description" + BP2NetUser.Instance.LanguagePostfix];
				( (Transform)item.transform.Find("Level") ).GetComponent<UILabel>().text = (string)arr["groupName"];
				mGrid.AddChild(item.transform);
				item.transform.localScale = Vector3.one;
				
				item = null;
		    }
		}

		// The grid is laid out only after all rows are added, then the scroll view moves back to
		// its start.
		mGrid.Reposition();
		mScroll.ResetPosition();
	}
	
	
	public override void onClickBtnClose()
	{
		foreach(Transform t in mGrid.GetChildList())
		{
			GameObject.Destroy(t.gameObject);
		}

		// Destroy takes effect at the end of the frame, so detaching drops the rows from the grid
		// right away.
		mGrid.transform.DetachChildren();
		
		base.onClickBtnClose();
	}

	private class RewardItem
	{
		public string name;
		public int iconIdx;
		public int uiY;
		public int uiX;
		public int amount;
		public int grade;
		
		/// <summary>
		/// Defaults are an empty name, zero counts and -1 for both UI coordinates.
		/// </summary>
		public RewardItem()
		{
			name = string.Empty;
			iconIdx = 0;
			uiY = -1;
			uiX = -1;
			amount = 0;
			grade = 0;
		}
	}
}
