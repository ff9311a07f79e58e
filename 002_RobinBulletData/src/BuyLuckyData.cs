using UnityEngine;
using SimpleJSON;

/// <summary>
/// A lucky offer of the store (a row of static_tbl_store st_7) on its list item: store index, currency type
/// and price, and the item's name as the object's name.
/// </summary>
public class BuyLuckyData : MonoBehaviour
{
	public int StoreIdx;
	public int BuyType;
	public int BuyValue;

	/// <summary>The store rows set no purchase limit, so an offer can always be bought.</summary>
	public bool purchaseEnabled;

	/// <summary>
	/// Fills the item from its store row; type is the lucky list (0: normal, other: pet) it belongs to.
	/// </summary>
	public void setStoreInfo(JSONNode storeNode, int type)
	{
		StoreIdx = storeNode["idx"].AsInt;
		BuyType = storeNode["buyType"].AsInt;
		BuyValue = storeNode["buyValue"].AsInt;
		purchaseEnabled = true;
		name = storeNode["name" + BP2NetUser.Instance.LanguagePostfix];

		transform.Find("Item_Img").GetComponent<UISprite>().spriteName = storeNode["imageIndex"];
		transform.Find("Amount").GetComponent<UILabel>().text = string.Format("{0:#,###0}", storeNode["amount"].AsInt);
		transform.Find("BuyCost").GetComponent<UILabel>().text = string.Format("{0:#,###0}", BuyValue);
	}
}
