/*
 * Shows a previous-week ranking list and requests a world-ranking reward. Awake starts the
 * asynchronous chain: loading the ranking calls onLoadHSPRanking, which calls HSPLoadRanking to
 * query weekly world scores. onLoadHSPRankingComplete then passes the player's grade to
 * rewardPrizeWorldRanking, and OnRewardPrize stores the returned medal counts on BP2NetUser. Start
 * separately builds the visible rows from a prefab and scrolls the grid toward the player's row.
 */
using UnityEngine;
using System.Collections.Generic;

public class CLastRank : MonoBehaviour
{
	public GameObject Grid;
	public GameObject Scroll;
	private Vector3 currentMyPos;
	/// <summary>
	/// One visible row: the instantiated prefab and the rank number used to sort it in Start.
	/// </summary>
	public struct RANKER
	{
		public GameObject root;
		public int rankNum;
	}
	private List<RANKER> Ranker = new List<RANKER>();
	/// <summary>
	/// Used as the player's rankNum when sorting and, after sorting, as the list index of the row
	/// the grid scrolls to.
	/// </summary>
	private int MyRank = 3;

	void Awake()
	{
		// Only starts the request; nothing here waits for the result, so Start can run before any
		// callback arrives.
		HSPRanking.LoadRanking( HSPCore.GetInstance().GetGameNo(), 1, new onLoadHSPRanking( this ) );
	}

	public void HSPLoadRanking(HSPRanking ranking)
	{
		// Asks for weekly world scores from 1 to 100, and the result goes to
		// onLoadHSPRankingComplete.
		ranking.QueryPreviousScoresByScope( HSPRanking.HSPRankingScope.WORLD, HSPRanking.HSPRankingPeriod.WEEKLY, 1, 100,
		                                   new onLoadHSPRankingComplete( this ));
	}

	public void OnRewardPrize( int retCode, SimpleJSON.JSONNode node )
	{
		// Medals change only when retCode is 1. Each medal is overwritten only if its key is
		// present, so missing keys keep their old counts.
		if( retCode == 1 )
		{
			if( node["goldMedal"] != null )
			{
				BP2NetUser.Instance.medals[0] = node["goldMedal"].AsInt;
			}
			if( node["silverMedal"] != null )
			{
				BP2NetUser.Instance.medals[1] = node["silverMedal"].AsInt;
			}
			if( node["bronzeMedal"] != null )
			{
				BP2NetUser.Instance.medals[2] = node["bronzeMedal"].AsInt;
			}
		}
	}
	
	
	/// <summary>
	/// Returns the localized display name for a reward item and returns an empty string for any
	/// type not listed.
	/// </summary>
	private string getItemName( int item_type, int item_idx )
	{
		string item_name = string.Empty;
		
		switch( item_type )
		{
		case Definesure.ITEM_TYPE_CHARACTER:
		case Definesure.ITEM_TYPE_CARD:
			item_name = (string)BP2Net.Instance.baseData["static_tbl_character"][item_idx]["name" + BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_PET:
		case Definesure.ITEM_TYPE_CARD_PET:
			item_name = (string)BP2Net.Instance.baseData["static_tbl_pet"][item_idx]["name" + BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_MINIPET:
			item_name = (string)BP2Net.Instance.baseData["static_tbl_minipet"][item_idx]["name" + BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_GOLD:
			item_name = Localization.Get( "LBL_GOLD" );
			break;
		case Definesure.ITEM_TYPE_JEWEL:
			item_name = Localization.Get( "LBL_JEWEL" );
			break;
		case Definesure.ITEM_TYPE_LARVA:
			item_name = Localization.Get( "LR_LBL_LARVA" );
			break;
		case Definesure.ITEM_TYPE_SPIRIT:
			item_name = string.Format( Localization.Get("SS_LBL_OWN_SPIRIT"), BP2Net.Instance.baseData["static_tbl_pet"][item_idx]["name" + BP2NetUser.Instance.LanguagePostfix] );
			break;
		case Definesure.ITEM_TYPE_ITEM:
			// Unlike the character, pet and minipet tables, this table is read at item_idx - 1, so
			// item 1 maps to row 0.
			item_name = (string)BP2Net.Instance.baseData["static_tbl_item"][item_idx - 1]["name" + BP2NetUser.Instance.LanguagePostfix];
			break;
		case Definesure.ITEM_TYPE_GOLDKEY:
			item_name = Localization.Get("LR_LBL_GOLDKEY");
			break;
		case Definesure.ITEM_TYPE_SILVERKEY:
			item_name = Localization.Get("LR_LBL_SILVERKEY");
			break;
		case Definesure.ITEM_TYPE_PACKAGE:
			// Searches by the row's idx field instead of by position and leaves the name empty if
			// nothing matches.
			for( int i=0; i<BP2Net.Instance.baseData["static_tbl_settable"].Count; i++ )
			{
				if( BP2Net.Instance.baseData["static_tbl_settable"][i]["idx"].AsInt == item_idx )
				{
					item_name = (string)BP2Net.Instance.baseData["static_tbl_settable"][i]["name" + BP2NetUser.Instance.LanguagePostfix];
					// This break leaves only the for loop. The one after it leaves the switch.
					break;
				}
			}
			break;
		}
		
		return item_name;
	}
	
	void Start()
	{
		// A struct reused for every row. Each Add stores a copy, so changing root afterwards does
		// not alter entries already in the list.
		CLastRank.RANKER tempRanker = new CLastRank.RANKER();
		float cellPosDist = Grid.GetComponent<UIGrid>().cellHeight;
		
		// Six placeholder rows with rankNum 1 to 6, each labelled with a fixed prefix plus its
		// index.
		for(int i = 0; i < 6; i++)
		{
			tempRanker.root = (GameObject)Instantiate(Resources.Load("BP2UI/Prefabs/Ranker"));
			
			tempRanker.root.transform.FindChild("Window").FindChild("UserNick").GetComponent<UILabel>().text = "친구 " + i.ToString();
			tempRanker.root.transform.parent = Grid.transform;
			tempRanker.rankNum = i+1;
			Ranker.Add(tempRanker);
		}
		
		tempRanker.root = (GameObject)Instantiate(Resources.Load("BP2UI/Prefabs/Ranker"));
		tempRanker.root.transform.FindChild("Window").FindChild("UserNick").GetComponent<UILabel>().text =
			BP2NetUser.Instance.nickName;
		tempRanker.root.transform.FindChild("Window").FindChild("BG").GetComponent<UISprite>().spriteName = "list_box_on";
		// The loop below overwrites this sprite with "rank_" plus the row's sorted position.
		tempRanker.root.transform.FindChild("Window").FindChild("Rank_Box").FindChild("Sprite").GetComponent<UISprite>().spriteName = MyRank.ToString();
		if(BP2NetUser.Instance.profileImage)
		{
			tempRanker.root.transform.FindChild("Window").FindChild("User_Frame").FindChild("Img_User").GetComponent<UITexture>().mainTexture = BP2NetUser.Instance.profileImage as Texture;
		}	
		tempRanker.root.transform.FindChild("Window").FindChild("UserExp").gameObject.GetComponent<UILabel>().text = BP2NetUser.Instance.exp.ToString();
		tempRanker.root.transform.parent = Grid.transform;
		tempRanker.rankNum = MyRank;
		Ranker.Add(tempRanker);
		
		// Sorts ascending by rankNum. With MyRank 3, the player's row and the placeholder numbered
		// 3 compare as equal.
		Ranker.Sort(delegate(CLastRank.RANKER x, CLastRank.RANKER y) 
		            {
			if(x.rankNum < y.rankNum) return -1;
			if(x.rankNum > y.rankNum) return 1;
			return 0;
		}
		            );
		
		// After sorting, each of the seven rows gets its position as a rank, from 1 to 7. Each
		// row's y is cellHeight times that number.
		for(int i = 0; i <  Ranker.Count; i++)
		{
			
			Ranker[i].root.transform.FindChild("Window").FindChild("Rank_Box").FindChild("Sprite").GetComponent<UISprite>().spriteName = "rank_" + (i + 1).ToString();
			Ranker[i].root.transform.FindChild("Window").FindChild("Rank_Box").FindChild("Rank").GetComponent<UILabel>().text = (i + 1).ToString();
			Vector3 vector3;
			vector3.x = 0;
			vector3.y = cellPosDist * (i + 1);
			vector3.z = 0;
			Ranker[i].root.transform.localPosition = vector3;
			Ranker[i].root.transform.localScale = Vector3.one;
			Ranker[i].root.transform.parent = Grid.transform;
		}
		
		Grid.GetComponent<UIGrid>().Reposition();
		
		// MyRank is used as a zero-based index here, so with MyRank 3 this is the fourth row. The
		// grid is then moved to 150 units below that row's y.
		currentMyPos = Ranker[MyRank].root.transform.localPosition;
		Grid.transform.localPosition = new Vector3(0, currentMyPos.y - 150, 0);
	}

	public void onClick_Confirm()
	{	
		UniPlug.CUniPlug.DebugLog( string.Empty );
		// Hides the panel instead of destroying it, so the rows built in Start remain.
		gameObject.SetActive(false);
	}


	/// <summary>
	/// Forwards a successful ranking load to the owning CLastRank. Failures and a null ranking are
	/// only logged.
	/// </summary>
	private class onLoadHSPRanking : HSPRanking.HSPLoadRankingCB
	{
		CLastRank _instance;
		public onLoadHSPRanking( CLastRank instance )
		{
			_instance = instance;
		}
		public void OnRankingLoad(HSPRanking ranking, HSPResult result)
		{
			if( result.IsSuccess() )
			{
				UniPlug.CUniPlug.DebugLog(string.Concat (new []{"success ", result.GetCode().ToString(), " : ", result.GetDetail(), " "}));
				
				if( ranking != null )
				{
					_instance.HSPLoadRanking( ranking );
				}
				else
				{
					UniPlug.CUniPlug.DebugLog ("ranking is null");
				}
				
				
			}
			else
			{
				UniPlug.CUniPlug.DebugLog(string.Concat (new []{"fail ", result.GetCode().ToString(), " : ", result.GetDetail(), " "}));
			}
		}
	}
	
	
	
	public class onLoadHSPRankingComplete : HSPRanking.HSPQueryScoresByScopeCB
	{
		CLastRank _instance;
		public onLoadHSPRankingComplete( CLastRank instance )
		{
			_instance = instance;
		}
	
		public void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result)
		{
			if( result.IsSuccess() )
			{
				UniPlug.CUniPlug.DebugLog("****** Request Ranking ====SUCCESS ");
				
				UniPlug.CUniPlug.DebugLog(string.Concat (new []{"OnScoresReceive success ", result.GetCode().ToString(), " : ", result.GetDetail(), " "}));
				
				UniPlug.CUniPlug.DebugLog(string.Concat (new []{"my rnak : ", myScore.GetGrade().ToString(), " : ", myScore.GetScore().ToString()}));
				
				UniPlug.CUniPlug.DebugLog("scores : " + scores.Count);
				
				// The grade from myScore is the rank sent to rewardPrizeWorldRanking. The reply
				// goes to OnRewardPrize on the same instance.
				int rank = myScore.GetGrade();
				BP2Net.Instance.rewardPrizeWorldRanking( rank, _instance.OnRewardPrize);
			}
			else
			{
				UniPlug.CUniPlug.DebugLog(string.Concat (new []{"fail : ", result.GetCode().ToString(), " : ", result.GetDetail(), " "}));
			}
		}
	}
}
