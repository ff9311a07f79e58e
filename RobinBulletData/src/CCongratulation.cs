/*
 * Shows a popup with a rank and a list of rewards. onInit binds the confirm button and caches the
 * title sprite, the rank label, and the count label, name label and icon for the two slots
 * Reward_Item1 and Reward_Item2. Show(rank, node) splits the comma-separated itemType and amount
 * strings in the node and fills slot i from entry i. It picks each entry's icon and name by item
 * type, then opens the popup through the base Show. When only one reward is given, the second slot
 * is hidden and the first is centred.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class CCongratulation : CPopupManager.CPopupBase
{
	private UISprite Title;

	private UILabel Rank;

	private UIButton Btn_Confirm;

	/// <summary>
	/// Index 0 is the Reward_Item1 slot and index 1 is Reward_Item2; Img, Name and Count share this
	/// indexing.
	/// </summary>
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
		// The title's sprite name comes from the localization table, not from a fixed string.
		this.Title.spriteName = Localization.Get("txt_winning_");
		this.backToClose = true;
		base.onInit();
	}

	public void Show(int rank, JSONNode node)
	{
		this.Rank.text = rank.ToString();
		string[] itemTypes = null;
		string[] amounts = null;
		// For example, itemType "1,3" and amount "500,2" give two entries. amount needs at least
		// as many pieces as itemType, and every piece must parse as an int.
		itemTypes = ((string)node["itemType"]).Split(new char[]
		{
			','
		});
		amounts = ((string)node["amount"]).Split(new char[]
		{
			','
		});
		for (int i = 0; i < itemTypes.Length; i++)
		{
			int itemType = int.Parse(itemTypes[i]);
			int amount = int.Parse(amounts[i]);
			// itemIdx is read from the node rather than from the split lists, so every entry in
			// one call uses the same itemIdx.
			int itemIdx = node["itemIdx"].AsInt;
			string spriteName = string.Empty;
			string itemName = string.Empty;
			switch (itemType)
			{
			case Definesure.ITEM_TYPE_GOLD:
				spriteName = "gift_1";
				itemName = Localization.Get("LBL_GOLD") + " ";
				break;
			case Definesure.ITEM_TYPE_JEWEL:
				spriteName = "gift_2";
				itemName = Localization.Get("LBL_JEWEL") + " ";
				break;
			case Definesure.ITEM_TYPE_LARVA:
				spriteName = "item_Larva03";
				itemName = Localization.Get("LR_LBL_LARVA") + " ";
				break;
			case Definesure.ITEM_TYPE_SPIRIT:
				spriteName = "icon_jungsu_on";
				// The spirit's name comes from row itemIdx of static_tbl_pet, taken as a
				// zero-based row. The name column is picked by the user's language postfix.
				itemName = string.Format(Localization.Get("SS_LBL_OWN_SPIRIT"), BP2Net.Instance.baseData["static_tbl_pet"][itemIdx]["name" + BP2NetUser.Instance.LanguagePostfix]);
				break;
			case Definesure.ITEM_TYPE_ITEM:
				// For example, itemIdx 3 gives sprite "Boost_3" and the name from row 2 of
				// static_tbl_item, so item indexes are one-based in that table.
				spriteName = "Boost_" + itemIdx;
				itemName = BP2Net.Instance.baseData["static_tbl_item"][itemIdx - 1]["name" + BP2NetUser.Instance.LanguagePostfix];
				break;
			case Definesure.ITEM_TYPE_GOLDKEY:
				spriteName = "pullout_key_gold";
				itemName = Localization.Get("LR_LBL_GOLDKEY") + " ";
				break;
			case Definesure.ITEM_TYPE_SILVERKEY:
				spriteName = "pullout_key_silver";
				itemName = Localization.Get("LR_LBL_SILVERKEY") + " ";
				break;
			case Definesure.ITEM_TYPE_SPECIALMATCH:
				spriteName = "gift_special";
				itemName = Localization.Get("STORE_LBL_SPECIALMATCH") + " ";
				break;
			// Unknown types leave the icon and name blank. A package takes its name from the first
			// static_tbl_settable row whose idx equals itemIdx, and stays blank if no row matches.
			default:
				if (itemType != Definesure.ITEM_TYPE_PACKAGE)
				{
					spriteName = string.Empty;
					itemName = string.Empty;
				}
				else
				{
					spriteName = "gift_6";
					for (int j = 0; j < BP2Net.Instance.baseData["static_tbl_settable"].Count; j++)
					{
						if (BP2Net.Instance.baseData["static_tbl_settable"][j]["idx"].AsInt == itemIdx)
						{
							itemName = BP2Net.Instance.baseData["static_tbl_settable"][j]["name" + BP2NetUser.Instance.LanguagePostfix];
							break;
						}
					}
				}
				break;
			}
			this.Count[i].text = amount.ToString();
			this.Name[i].text = itemName;
			this.Img[i].spriteName = spriteName;
			// This runs inside the loop, but it only applies when exactly one reward was given.
			// That lone reward is moved to (0, -100, 0).
			if (itemTypes.Length == 1)
			{
				this.Reward_Item2.SetActive(false);
				this.Reward_Item1.transform.localPosition = new Vector3(0f, -100f, 0f);
			}
		}
		// The labels are filled before the base Show, so the popup opens with the data already in
		// place.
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
