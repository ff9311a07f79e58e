/*
 * An attendance popup showing seven daily reward marks. onInit first finds the goods list in the
 * static_tbl_goods reward entry whose type is 2. For each day it then reads comma-separated good
 * indexes from static_tbl_attendance_reward and looks each one up in that list. The first good
 * fills the mark's main label and icon, and later goods fill a second label; only day seven also
 * shows a plus sign and a second icon. The Effect coroutine then lights the marks up to the
 * current day. The OK and Cancel buttons record closeReason before hiding.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;

public class CDayCheck : CPopupManager.CPopupBase
{
	private UISprite Title;

	private UIButton Btn_Confirm;

	public int closeReason;

	private GameObject[] Mark = new GameObject[7];

	public CDayCheck()
	{
		this.Init("BP2UI/Prefabs/DayCheck");
	}

	protected override void onInit()
	{
		Transform transform = this.m_goWindow.transform.Find("01_Mark");
		JSONArray arr = null;
		// Only the first reward entry with type 2 is used. Its data array is the source for every
		// findNodeByIdx lookup below.
		int count = BP2Net.Instance.baseData["static_tbl_goods"]["reward"].AsArray.Count;
		for (int i = 0; i < count; i++)
		{
			if (BP2Net.Instance.baseData["static_tbl_goods"]["reward"][i]["type"].AsInt == 2)
			{
				arr = BP2Net.Instance.baseData["static_tbl_goods"]["reward"][i]["data"].AsArray;
				break;
			}
		}
		char[] separator = new char[]
		{
			','
		};
		string[] goodIdxs = null;
		// The loop covers marks Mark_1 to Mark_7 and row j of the attendance table. BG_on, Plus
		// and Desc2 start hidden so that only the parts a day uses get shown.
		for (int j = 0; j < 7; j++)
		{
			this.Mark[j] = transform.Find("Mark_" + (j + 1).ToString()).gameObject;
			this.Mark[j].transform.Find("BG_on").gameObject.SetActive(false);
			this.Mark[j].transform.Find("Plus").gameObject.SetActive(false);
			this.Mark[j].transform.Find("Desc2").gameObject.SetActive(false);
			goodIdxs = ((string)BP2Net.Instance.baseData["static_tbl_attendance_reward"][j]["goodIdx"]).Split(separator);
			for (int k = 0; k < goodIdxs.Length; k++)
			{
				JSONNode good = this.findNodeByIdx(int.Parse(goodIdxs[k]), arr);
				// The first good of a day drives Desc1 and Item_Img. Each later good overwrites
				// Desc2, so with three goods the third one's name is the one shown.
				if (k == 0)
				{
					this.Mark[j].transform.Find("Desc1").gameObject.GetComponent<UILabel>().text = (string)good["name" + BP2NetUser.Instance.LanguagePostfix];
					// Types with no case here, such as spirit or item, leave Item_Img with the
					// sprite the prefab already has.
					switch (good["itemTypeList"].AsInt)
					{
					case Definesure.ITEM_TYPE_GOLD:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_gold";
						break;
					case Definesure.ITEM_TYPE_JEWEL:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_jewel";
						break;
					case Definesure.ITEM_TYPE_LARVA:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_larva";
						break;
					case Definesure.ITEM_TYPE_GOLDKEY:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_key_gold";
						break;
					case Definesure.ITEM_TYPE_SILVERKEY:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_key_silver";
						break;
					case Definesure.ITEM_TYPE_SPECIALMATCH:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_special";
						break;
					case Definesure.ITEM_TYPE_PACKAGE:
						this.Mark[j].transform.Find("Item_Img").gameObject.GetComponent<UISprite>().spriteName = "gift_6";
						break;
					}
				}
				else
				{
					this.Mark[j].transform.Find("Desc2").gameObject.SetActive(true);
					this.Mark[j].transform.Find("Desc2").gameObject.GetComponent<UILabel>().text = (string)good["name" + BP2NetUser.Instance.LanguagePostfix];
					// Only the seventh day shows the plus sign and a second icon for its extra
					// good.
					if (j == 6)
					{
						this.Mark[j].transform.Find("Plus").gameObject.SetActive(true);
						UniPlug.CUniPlug.DebugLog("7일차");
						switch (good["itemTypeList"].AsInt)
						{
						case Definesure.ITEM_TYPE_GOLD:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_gold";
							break;
						case Definesure.ITEM_TYPE_JEWEL:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_jewel";
							break;
						case Definesure.ITEM_TYPE_LARVA:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_larva";
							break;
						case Definesure.ITEM_TYPE_GOLDKEY:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_key_gold";
							break;
						case Definesure.ITEM_TYPE_SILVERKEY:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_key_silver";
							break;
						case Definesure.ITEM_TYPE_SPECIALMATCH:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_special";
							break;
						case Definesure.ITEM_TYPE_PACKAGE:
							this.Mark[j].transform.Find("Item_Img2").gameObject.GetComponent<UISprite>().spriteName = "gift_6";
							break;
						}
					}
				}
			}
		}
		this.Btn_Confirm = this.m_goWindow.transform.Find("Btn_Confirm").gameObject.GetComponent<UIButton>();
		this.Btn_Confirm.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClick_Confirm)));
		this.m_goWindow.transform.Find("BtnOK").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnOk)));
		this.m_goWindow.transform.Find("BtnCancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnCancel)));
		// The coroutine starts during onInit, so the one-second wait counts from initialization.
		CPopupManager.Instance.StartCoroutine(this.Effect());
		this.backToClose = true;
		base.onInit();
	}

	private IEnumerator Effect()
	{
		yield return new WaitForSeconds(1f);
		// This maps the total attendance onto a position 1 to 7 in the weekly cycle and expects
		// attendanceCnt to be at least 1. For example, 9 gives (8 % 7) + 1 = 2, 7 gives 7, and 8
		// gives 1.
		int count = (BP2NetUser.Instance.attendanceCnt - 1) % 7 + 1;
		int i = 0;
		// Earlier days are lit with their check tween turned off, so only the current day's check
		// animates.
		while (i < count - 1)
		{
			this.Mark[i].transform.Find("BG_on").gameObject.SetActive(true);
			this.Mark[i].transform.Find("BG_on").Find("Check").gameObject.GetComponent<UITweener>().enabled = false;
			i++;
		}
		this.Mark[count - 1].transform.Find("BG_on").gameObject.SetActive(true);
		yield break;
	}

	/// <summary>
	/// A linear scan that returns the first node whose idx matches, or null if none does.
	/// </summary>
	private JSONNode findNodeByIdx(int idx, JSONArray arr)
	{
		JSONNode result = null;
		foreach (JSONNode value in arr)
		{
			if (value["idx"].AsInt == idx)
			{
				result = value;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike OK and Cancel, this leaves closeReason at its previous value.
	/// </summary>
	public void onClick_Confirm()
	{
		this.Hide();
	}

	public void onClickBtnOk()
	{
		// closeReason is 1 for OK and 2 for Cancel.
		this.closeReason = 1;
		this.Hide();
	}

	public void onClickBtnCancel()
	{
		this.closeReason = 2;
		this.Hide();
	}
}
