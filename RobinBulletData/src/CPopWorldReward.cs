using System;
using UnityEngine;

/// <summary>
/// The world ranking reward notice: the player's rank this week (m_nRank, 0 when unranked) and the time
/// left until the weekly reset, counted down while it is open.
/// </summary>
public class CPopWorldReward : CPopupManager.CPopupBase
{
	public int m_nRank;

	private DateTime m_restTimeUTC;
	private UILabel m_lblRank;
	private UILabel m_lblRemainTime;

	public CPopWorldReward()
	{
		Init("BP2UI/Prefabs/PopWorldReward");
	}

	protected override void onInit()
	{
		m_lblRank = m_goWindow.transform.Find("MyRank/Label").GetComponent<UILabel>();
		m_lblRemainTime = m_goWindow.transform.Find("RemainTime/Label").GetComponent<UILabel>();
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		backToClose = true;
		base.onInit();
	}

	public void Show(DateTime restTimeUTC)
	{
		m_restTimeUTC = restTimeUTC;
		m_lblRank.text = m_nRank > 0 ? m_nRank.ToString() : "-";
		OnUpdate();
		Show();
	}

	/// <summary>
	/// Days, hours and minutes left, as the ranking screen shows them: "02 Day 05:07".
	/// </summary>
	public override void OnUpdate()
	{
		TimeSpan remainTime = m_restTimeUTC - DateTime.UtcNow;
		m_lblRemainTime.text = string.Format("{0:D2} Day {1:D2}:{2:D2}", remainTime.Days, remainTime.Hours, remainTime.Minutes);
	}
}
