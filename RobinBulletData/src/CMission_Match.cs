using SimpleJSON;
using UniPlug;

/// <summary>
/// The special match screen. Screens that lead here open the tab for the match's open state from
/// the server. It shows the latest match of the server's list and the player's tickets: a ticket
/// enters the player in the open match once, and each play of it starts from the loadout. After a
/// play of the match it shows the play's result with the match's ranking.
/// </summary>
public class CMission_Match : CBaseScreen
{
	/// <summary>
	/// The server's openState of the special match: waiting to open, open, or over.
	/// </summary>
	public enum TAB
	{
		READY = 0,
		OPEN = 1,
		CLOSED = 2
	};

	/// <summary>
	/// As in CGameMode: set once a choice on this screen leads on to the next one.
	/// </summary>
	public bool nextPageReady;

	public TAB tab;

	public UILabel LblTitle;
	public UILabel LblTicket;
	public UIButton Btn_Start;

	public void Show(TAB tab)
	{
		this.tab = tab;
	}

	/// <summary>
	/// A play of the match that just ended (the main scene opens here) shows its result once.
	/// </summary>
	public override void OnShow()
	{
		if (CCarrier.Instance.State() == CCarrier.STATE.UI_RESULT_SPECIAL_MATCH)
		{
			CCarrier.Instance.SetState(CCarrier.STATE.DEFAULT);
			Show((TAB)BP2Net.Instance.specialMatchInfo["openState"].AsInt);
			ShowResult();
		}
		UpdateMatch();
	}

	public override void OnHide(CBaseScreen nextscreen)
	{
		// The ranking opens on the special match tab.
		if (nextscreen.name.StartsWith("Ranking"))
		{
			nextscreen.gameObject.SetActive(true);
			(nextscreen as CRanking).OnClickTappedMatchRank();
		}
	}

	public override void OnBackKeyReleased()
	{
		if (CPopupManager.Instance.popupCount() == 0)
		{
			if (!CConnectingIndicator.Instance.bShow)
			{
				OnClickBackToMain();
			}
		}
		else
		{
			CPopupManager.Instance.HideTop();
		}
		base.OnBackKeyReleased();
	}

	/// <summary>
	/// The match the list names latest, or null when the server runs none.
	/// </summary>
	private JSONNode LatestMatch()
	{
		JSONNode list = BP2Net.Instance.specialMatchInfo["list"];
		return list == null ? null : list[BP2Net.Instance.specialMatchInfo["latestListIdx"].AsInt];
	}

	private bool Joined(int matchIdx)
	{
		foreach (JSONNode entry in BP2Net.Instance.specialMatchInfo["history"].AsArray)
		{
			if (entry["missionMatchIdx"].AsInt == matchIdx)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The way in is open only while the match is.
	/// </summary>
	private void UpdateMatch()
	{
		JSONNode match = LatestMatch();
		LblTitle.text = match == null ? Localization.Get("LBL_NO_SPECIAL_MATCH") : (string)match["title" + BP2NetUser.Instance.LanguagePostfix];
		LblTicket.text = string.Format("{0:#,###0}", BP2NetUser.Instance.specialMatchTicket);
		Btn_Start.isEnabled = match != null && tab == TAB.OPEN;
	}

	/// <summary>
	/// A player in the match goes on to the loadout; one who is not joins first while holding a
	/// ticket, and one without a ticket gets the store, which sells it.
	/// </summary>
	public void OnClickStart()
	{
		if (nextPageReady)
		{
			return;
		}
		JSONNode match = LatestMatch();
		if (Joined(match["idx"].AsInt))
		{
			GoToLoadout(match);
		}
		else if (BP2NetUser.Instance.specialMatchTicket > 0)
		{
			nextPageReady = true;
			BP2Net.Instance.JoinSpecialMatch(match["idx"].AsInt, OnJoinSpecialMatch);
		}
		else
		{
			CBuy_pop store = new CBuy_pop();
			store.OnHide += OnHideStore;
			store.Show(CBuy_pop.TAB_TYPE.JEWEL);
		}
	}

	private void OnHideStore(CPopupManager.CPopupBase store)
	{
		store.OnHide -= OnHideStore;
		UpdateMatch();
	}

	private void OnJoinSpecialMatch(int retCode)
	{
		nextPageReady = false;
		UpdateMatch();
		if (retCode == 1)
		{
			GoToLoadout(LatestMatch());
		}
		else
		{
			CPopupManager.Instance.ShowAlert((BP2Net.ERRORCODE)retCode);
		}
	}

	private void GoToLoadout(JSONNode match)
	{
		nextPageReady = true;
		CMount_Item mount = (CMount_Item)CUniPlug.Instance.sceneManager.GetScreen("Mount_Item");
		mount.Mission_idx(match["idx"].AsInt, match["missionType"].AsInt);
		CUniPlug.Instance.sceneManager.DoNextScreen("Mount_Item");
	}

	/// <summary>
	/// The result of the play just reported, then the match's ranking once the server answers.
	/// </summary>
	private void ShowResult()
	{
		CSpecial_Result result = new CSpecial_Result();
		result.Show();
		BP2Net.Instance.SpecialMatchRanking(CCarrier.Instance.specialMatchIdx, (retCode, matchIdx, group, ranking, myRank) =>
		{
			if (retCode == 1)
			{
				result.onSpecialMatchRanking(matchIdx, group, ranking, myRank);
			}
		});
	}

	public void OnClickReward()
	{
		JSONNode match = LatestMatch();
		if (match != null)
		{
			new CSpecial_Reward().Show(match["idx"].AsInt);
		}
		else
		{
			CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("LBL_NO_SPECIAL_MATCH"));
		}
	}

	public void OnClickRanking()
	{
		CUniPlug.Instance.sceneManager.DoNextScreen("Ranking");
	}

	public void OnClickBackToMain()
	{
		CUniPlug.Instance.sceneManager.DoNextScreen("GameMode");
	}
}
