using System;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Popup announcing a ranking reward; shows the rank and up to two reward slots filled from one
/// server JSON node.
/// </summary>
public class CCongratulation : CPopupManager.CPopupBase
{
	private UISprite Title;

	private UILabel Rank;

	private UIButton Btn_Confirm;

	private UISprite[] Img = new UISprite[2];

	private UILabel[] Name = new UILabel[2];

	private UILabel[] Count = new UILabel[2];

	private GameObject Reward_Item1;

	private GameObject Reward_Item2;

	public CCongratulation()
	{
		this.Init("BP2UI/Prefabs/Congratulation");
	}

	protected override void onInit()
	{
		this.Btn_Confirm = this.m_goWindow.transform.Find("Btn_Confirm").gameObject.GetComponent<UIButton>();
		this.Btn_Confirm.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClick_Confirm)));
		Transform transform = this.m_goWindow.transform.Find("01_Count");
		this.Title = transform.Find("Title").gameObject.GetComponent<UISprite>();
		this.Rank = transform.Find("Rank").gameObject.GetComponent<UILabel>();
		transform = this.m_goWindow.transform.Find("02_Reward");
		// Loops over the two reward slots, Reward_Item1 and Reward_Item2; the prefab must have
		// both, each with Count and Name children.
		for (int i = 0; i < this.Count.Length; i++)
		{
			this.Count[i] = new UILabel();
			this.Name[i] = new UILabel();
			this.Img[i] = new UISprite();
			this.Count[i] = transform.Find("Reward_Item" + (i + 1).ToString()).Find("Count").gameObject.GetComponent<UILabel>();
			this.Name[i] = transform.Find("Reward_Item" + (i + 1).ToString()).Find("Name").gameObject.GetComponent<UILabel>();
			this.Img[i] = transform.Find("Reward_Item" + (i + 1).ToString()).gameObject.GetComponent<UISprite>();
		}
		this.Reward_Item1 = transform.Find("Reward_Item1").gameObject;
		this.Reward_Item2 = transform.Find("Reward_Item2").gameObject;
		this.Title.spriteName = Localization.Get("txt_winning_");
		this.backToClose = true;
		base.onInit();
	}

	/// <summary>
	/// itemType and amount are parallel comma lists with the same length; a third entry would
	/// overrun the two-slot arrays.
	/// </summary>
	public void Show(int rank, JSONNode node)
	{
		this.Rank.text = rank.ToString();
		string[] array = null;
		string[] array2 = null;
		array = ((string)node["itemType"]).Split(new char[]
		{
			','
		});
		array2 = ((string)node["amount"]).Split(new char[]
		{
			','
		});
		for (int i = 0; i < array.Length; i++)
		{
			int num = int.Parse(array[i]);
			int num2 = int.Parse(array2[i]);
			// One itemIdx serves every entry, so the spirit, boost and set lookups all use the
			// same index.
			int asInt = node["itemIdx"].AsInt;
			string text = string.Empty;
			string text2 = string.Empty;
			switch (num)
			{
			case 1:
				text = "gift_1";
				text2 = Localization.Get("LBL_GOLD") + " ";
				break;
			case 2:
				text = "gift_2";
				text2 = Localization.Get("LBL_JEWEL") + " ";
				break;
			case 3:
				text = "item_Larva03";
				text2 = Localization.Get("LR_LBL_LARVA") + " ";
				break;
			case 7:
				text = "icon_jungsu_on";
				text2 = string.Format(Localization.Get("SS_LBL_OWN_SPIRIT"), BP2Net.Instance.baseData["static_tbl_pet"][asInt]["name" + BP2NetUser.Instance.LanguagePostfix]);
				break;
			case 8:
				text = "Boost_" + asInt;
				// The item table is indexed from zero while itemIdx starts at one, so itemIdx 3
				// reads row 2.
				text2 = BP2Net.Instance.baseData["static_tbl_item"][asInt - 1]["name" + BP2NetUser.Instance.LanguagePostfix];
				break;
			case 13:
				text = "pullout_key_gold";
				text2 = Localization.Get("LR_LBL_GOLDKEY") + " ";
				break;
			case 14:
				text = "pullout_key_silver";
				text2 = Localization.Get("LR_LBL_SILVERKEY") + " ";
				break;
			case 15:
				text = "gift_special";
				text2 = Localization.Get("STORE_LBL_SPECIALMATCH") + " ";
				break;
			// Unknown types leave the slot blank, except 99, which searches the set table by idx.
			default:
				if (num != 99)
				{
					text = string.Empty;
					text2 = string.Empty;
				}
				else
				{
					text = "gift_6";
					for (int j = 0; j < BP2Net.Instance.baseData["static_tbl_settable"].Count; j++)
					{
						if (BP2Net.Instance.baseData["static_tbl_settable"][j]["idx"].AsInt == asInt)
						{
							text2 = BP2Net.Instance.baseData["static_tbl_settable"][j]["name" + BP2NetUser.Instance.LanguagePostfix];
							break;
						}
					}
				}
				break;
			}
			this.Count[i].text = num2.ToString();
			this.Name[i].text = text2;
			this.Img[i].spriteName = text;
			// With a single reward the second slot is hidden and the first is moved down to centre
			// it; nothing shows it again for a later two-reward call.
			if (array.Length == 1)
			{
				this.Reward_Item2.SetActive(false);
				this.Reward_Item1.transform.localPosition = new Vector3(0f, -100f, 0f);
			}
		}
		base.Show();
	}

	public void onClick_Confirm()
	{
		this.Hide();
	}

	protected override void onHide()
	{
		base.onHide();
	}
}
