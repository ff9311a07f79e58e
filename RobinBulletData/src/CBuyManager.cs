using System;
using System.Collections.Generic;

/// <summary>
/// The purchases of the shop's popups. Gold and jewel prices are paid to the game server
/// (BP2Net), which checks the balance and answers with the new one; real-money products are paid
/// on the payment platform (HSPPayment) and then delivered by the server.
/// </summary>
public class CBuyManager
{
	public enum BUYTYPE
	{
		GOLD = 1,
		JEWEL = 2,
		/// <summary>Real money, on the payment platform.</summary>
		CREDIT = 20,
	}

	private static CBuyManager _instance;

	public static CBuyManager Instance
	{
		get { return _instance ?? (_instance = new CBuyManager()); }
	}

	/// <summary>The board of the last draw: "N" normal or "P" premium.</summary>
	public string lotteryType;

	/// <summary>
	/// Whether the player holds price in gold or jewels; if not, an alert says so and its OK opens
	/// the store. Other prices are checked where they are paid.
	/// </summary>
	public bool checkEnoughAsset(BUYTYPE type, int price)
	{
		BP2NetUser user = BP2NetUser.Instance;
		if ((type == BUYTYPE.GOLD && user.gold < price) || (type == BUYTYPE.JEWEL && user.jewel < price))
		{
			CAlert alert = new CAlert();
			alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
			alert.OnSuccess += popup => showStorePopup(type);
			alert.Show(Localization.Get("TITLE_NOTIFICATION"), BP2Net.Instance.getLocalizedErrorString(type == BUYTYPE.GOLD ? BP2Net.ERRORCODE.NOT_ENOUGH_GOLD : BP2Net.ERRORCODE.NOT_ENOUGH_JEWEL));
			return false;
		}
		return true;
	}

	/// <summary>
	/// Opens the store on its gold tab, or on its jewel tab for any other currency.
	/// </summary>
	public void showStorePopup(BUYTYPE type)
	{
		new CBuy_pop().Show(type == BUYTYPE.GOLD ? CBuy_pop.TAB_TYPE.GOLD : CBuy_pop.TAB_TYPE.JEWEL);
	}

	/// <summary>
	/// A product of the store's tabs, at its event price when an event discounts it; nothing is
	/// sent when the player cannot pay.
	/// </summary>
	public void BuyProduct(CBuy_pop.ProductItem item, CBuy_pop popup, Action<int, CBuy_pop.ProductItem> callback)
	{
		if (item.buyType == (int)BUYTYPE.CREDIT)
		{
			Pay(item.EventIdx, item.productCode, item.data["productCode"], retCode => callback(retCode, item));
			return;
		}
		int price = item.eventCost >= 0 ? item.eventCost : item.buyCost;
		if (checkEnoughAsset((BUYTYPE)item.buyType, price))
		{
			BP2Net.Instance.BuyGood(item.EventIdx, item.productCode, item.buyType, price, (retCode, reply) => callback(retCode, item));
		}
	}

	/// <summary>
	/// A package of real-money product productId; without a callback, a delivered package is
	/// announced here.
	/// </summary>
	public void BuyPackage(ulong eventIdx, int storeIdx, string productId, Action<bool> callback = null)
	{
		Pay(eventIdx, storeIdx, productId, retCode =>
		{
			if (callback != null)
			{
				callback(retCode == 1);
			}
			else if (retCode == 1)
			{
				CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("PAY_COMPLETE"));
			}
		});
	}

	public void BuyStoreItem(ulong eventIdx, int storeIdx, int buyType, int buyValue, Action<int> callback)
	{
		BP2Net.Instance.BuyGood(eventIdx, storeIdx, buyType, buyValue, (retCode, reply) => callback(retCode));
	}

	/// <summary>
	/// The callback gets the item type bought.
	/// </summary>
	public void BuyBoostItem(ulong eventIdx, int storeIdx, int itemType, int buyType, int buyValue, Action<int, int> callback)
	{
		BP2Net.Instance.BuyGood(eventIdx, storeIdx, buyType, buyValue, (retCode, reply) => callback(retCode, itemType));
	}

	/// <summary>
	/// The result is shown in an alert.
	/// </summary>
	public void BuySpecialMatchTicket(int storeIdx, int buyType, int buyValue)
	{
		BP2Net.Instance.BuySpecialMatchTicket(storeIdx, buyType, buyValue, retCode =>
		{
			if (retCode == 1)
			{
				CPopupManager.Instance.ShowAlert(string.Empty, Localization.Get("BP_LBL_COMPLETE_BUY"));
			}
			else
			{
				CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
			}
		});
	}

	/// <summary>
	/// Draws on the board of type ('N' normal, 'P' premium); lotteryTimes is the number of draws
	/// made on it.
	/// </summary>
	public void Lottery(char type, int lotteryTimes, BP2NetResponseHandler.delegateCompleteWithReturnCodeAndJsonNode callback)
	{
		lotteryType = type.ToString();
		BP2Net.Instance.LotteryBoard(lotteryType, lotteryTimes, callback);
	}

	/// <summary>
	/// Feeds the mini-pets at the inventory positions inventoryIdxs[1..] to the one at
	/// inventoryIdxs[0] for cost. level and point are the popup's forecast: the server works
	/// both out itself. The callback gets the fed mini-pet's index.
	/// </summary>
	public void UpdateMiniPet(List<int> inventoryIdxs, int level, int point, int cost, Action<int, ulong> callback)
	{
		List<ulong> idxs = inventoryIdxs.ConvertAll(i => BP2NetUser.Instance.miniPetInventory[i].idx);
		BP2Net.Instance.UpdateMiniPetLevelUp(idxs, cost, (retCode, paid, newLevel, newIdx) => callback(retCode, newIdx));
	}

	/// <summary>
	/// Adds what an opened present gave in amounts (gold, jewels, larva, boost items, keys,
	/// tickets) to the player held here, until the server's user data next arrives.
	/// </summary>
	public void UpdateInfo(List<int> itemTypes, List<int> itemIdxs, List<int> amounts)
	{
		BP2NetUser user = BP2NetUser.Instance;
		for (int i = 0; i < itemTypes.Count; i++)
		{
			switch (itemTypes[i])
			{
			case Definesure.ITEM_TYPE_GOLD: user.gold += amounts[i]; break;
			case Definesure.ITEM_TYPE_JEWEL: user.jewel += amounts[i]; break;
			case Definesure.ITEM_TYPE_LARVA: user.larva += amounts[i]; break;
			case Definesure.ITEM_TYPE_ITEM: user.itemInventory[itemIdxs[i]] = user.GetItemCount(itemIdxs[i]) + amounts[i]; break;
			case Definesure.ITEM_TYPE_GOLDKEY: user.goldKey += amounts[i]; break;
			case Definesure.ITEM_TYPE_SILVERKEY: user.silverKey += amounts[i]; break;
			case Definesure.ITEM_TYPE_SPECIALMATCH: user.specialMatchTicket += amounts[i]; break;
			}
		}
	}

	/// <summary>
	/// A real-money purchase: the payment platform takes the payment, then the server delivers
	/// the store row. An unpaid purchase gives FAIL and asks the server for nothing.
	/// </summary>
	private void Pay(ulong eventIdx, int storeIdx, string productId, Action<int> callback)
	{
		HSPPayment.requestPurchase(productId, result =>
		{
			if (!result.IsSuccess())
			{
				callback((int)BP2Net.ERRORCODE.FAIL);
				return;
			}
			BP2Net.Instance.ItemDeliveryRequest(eventIdx, storeIdx, productId, (retCode, reply) => callback(retCode));
		});
	}
}
