using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The present a row of the present box stands for, kept for claiming it.
/// </summary>
public class GiftData : MonoBehaviour
{
	public ulong presentIdx;
	public string friendIdx;
	public int goodIdx;
	public List<int> itemTypeList;
	public List<int> itemIdxList;
	public List<int> itemListAmount;
	public JSONNode productInfo;
}
