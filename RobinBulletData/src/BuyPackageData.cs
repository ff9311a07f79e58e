using UnityEngine;

/// <summary>
/// The store entry a package or item button buys: store index, currency type, price (the discounted one
/// when an event applies), event index and the market product id.
/// </summary>
public class BuyPackageData : MonoBehaviour
{
	public int StoreIdx;
	public int BuyType;
	public string BuyValue;
	public ulong EventIdx;
	public string ProductID;
}
