/*
 * Fills the friend challenge popup with rows built from prefabs. It creates five sample friend
 * rows and then eight filler rows, all parented to the scroll grid and kept in the friends list.
 * Each sample row's send button calls send_Challenge, which finds the pressed row by comparing
 * buttons. OK and Close both just hide the popup.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UniPlug;

public class CVS_Friends : CPopupManager.CPopupBase
{
	/// <summary>
	/// One grid row: its root object, a counter compared against 5 in send_Challenge, and the row's
	/// send button.
	/// </summary>
	public struct FRIEND{
		public GameObject root;
		public int abuse;
		public GameObject Btn_Challenge;
	}
	List<FRIEND> friends = new List<FRIEND>();

	GameObject Grid;
	GameObject Btn_Close;

	// Initializing the class
	public CVS_Friends ()
	{
		Init ("BP2UI/Prefabs/VS_Friends");
	}

	protected override void onInit()
	{
		Grid = m_goWindow.transform.Find("Scroll").Find("Grid").gameObject;
		Btn_Close = m_goWindow.transform.Find("BG").Find("BtnClose").gameObject;
		Btn_Close.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClickBtnCancel));
		m_goWindow.transform.Find("BtnOK").GetComponent<UIButton>().onClick.Add(new EventDelegate(onClickBtnOk));

		float cellHeight = Grid.GetComponent<UIGrid>().cellHeight;
		Vector3 t;

		GameObject goPrefab = (GameObject)Resources.Load("BP2UI/Prefabs/VS_Friends_Prefab");
		// Five sample rows with placeholder nickname and exp text. Row i is placed at y =
		// cellHeight * (i + 1), so row 0 sits one cell height up and row 4 five cell heights up.
		for(int i=0;i<5;++i)
		{
			FRIEND f = new FRIEND();

			f.root = (GameObject)GameObject.Instantiate(goPrefab);
			f.root.transform.Find("Window").Find("UserNick").GetComponent<UILabel>().text = "친구 " + i;
			f.Btn_Challenge = f.root.transform.Find("Window").Find("Btn_Send").gameObject;
			f.Btn_Challenge.GetComponent<UIButton>().onClick.Add(new EventDelegate(send_Challenge));

			f.root.transform.parent = Grid.transform;
			f.root.transform.Find("Window").Find("UserExp").gameObject.GetComponent<UILabel>().text = "123,456";
			t.x = 0;
			t.y = cellHeight * (i+1);
			t.z = 0;
			f.root.transform.localPosition = t;
			f.root.transform.localScale = Vector3.one;

			friends.Add(f);
		}

		// After the loop above the list holds five entries, so this branch always adds eight
		// filler rows. Their y positions restart at one cell height.
		if(friends.Count < 8)
		{
			goPrefab = (GameObject)Resources.Load("BP2UI/Prefabs/zDummy_Friends_Prefab");
			for(int i=0;i<8;++i)
			{
				FRIEND f = new FRIEND();
				f.root = (GameObject)GameObject.Instantiate(goPrefab);

				// Filler rows get their button reference but no click handler, so only the five
				// sample rows call send_Challenge.
				f.Btn_Challenge = f.root.transform.Find("Window").Find("Btn_Send").gameObject;

				f.root.transform.parent = Grid.transform;
				t.x = 0;
				t.y = cellHeight * (i+1);
				t.z = 0;
				f.root.transform.localPosition = t;
				f.root.transform.localScale = Vector3.one;

				friends.Add(f);
			}
		}

		base.onInit();
	}

	/// <summary>
	/// Compares every row's button with UIButton.current. On the matching row it opens the CAbusing
	/// popup when abuse is 5 or more, or else logs the row's nickname. Rows made in onInit keep
	/// abuse at its default of 0.
	/// </summary>
	void send_Challenge()
	{
		int num = -1;
		for(int i=0;i<friends.Count;++i){
			if(friends[i].Btn_Challenge.GetComponent<UIButton>() == UIButton.current){
				num = i;

				if(friends[num].abuse >= 5){
					CAbusing Abusing = new CAbusing ();
					Abusing.Show ();
				} else {
					CUniPlug.DebugLog(friends[num].root.transform.Find("Window").Find("UserNick").GetComponent<UILabel>().text);
				}
			}
		}
	}

	public void onClickBtnOk(){
		Hide ();
	}

	public void onClickBtnCancel(){
		Hide ();
	}
}
