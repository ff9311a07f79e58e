using UnityEngine;
using SimpleJSON;

/// <summary>
/// A lucky offer of the store (a row of static_tbl_store st_7: a card of a character or a pet) on its list
/// item: store index, currency type and price, and the item's name as the object's name.
/// </summary>
public class BuyLuckyData : MonoBehaviour
{
	public int StoreIdx;
	public int BuyType;
	public int BuyValue;

	/// <summary>False for a card of a character or pet the player holds at the last level of its row.</summary>
	public bool purchaseEnabled;

	/// <summary>
	/// Fills the item from its store row; type is the lucky list (0: normal, other: pet) it belongs to.
	/// </summary>
	public void setStoreInfo(JSONNode storeNode, int type)
	{
		StoreIdx = storeNode["idx"].AsInt;
		BuyType = storeNode["buyType"].AsInt;
		BuyValue = storeNode["buyValue"].AsInt;
		int itemType = storeNode["itemType"].AsInt;
		JSONArray found = itemType == Definesure.ITEM_TYPE_CARD ? BP2Net.FindCharacter(storeNode["itemIdx"].AsInt)
			: itemType == Definesure.ITEM_TYPE_CARD_PET ? BP2Net.FindPet(storeNode["itemIdx"].AsInt) : null;
		int level = found == null || found.Count == 0 ? 0 : found[1]["level"].AsInt;
		purchaseEnabled = level == 0 || level != found[0]["data"].AsArray.Count;
		name = storeNode["name" + BP2NetUser.Instance.LanguagePostfix];

		transform.Find("Item_Img").GetComponent<UISprite>().spriteName = storeNode["imageIndex"];
		transform.Find("Amount").GetComponent<UILabel>().text = string.Format("{0:#,###0}", storeNode["amount"].AsInt);
		transform.Find("BuyCost").GetComponent<UILabel>().text = string.Format("{0:#,###0}", BuyValue);
	}
}
