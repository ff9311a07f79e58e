using UnityEngine;

/// <summary>
/// The ranking entry a row of a ranking list shows.
/// </summary>
public class RankData : MonoBehaviour
{
	public int rankNum;
	public ulong memberID;
	public string memberNo;
	public int findType;
}
