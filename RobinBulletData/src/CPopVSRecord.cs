using UnityEngine;

/// <summary>
/// The player's versus record: wins, losses and the share of wins in whole percent.
/// </summary>
public class CPopVSRecord : CPopupManager.CPopupBase
{
	public CPopVSRecord()
	{
		Init("BP2UI/Prefabs/PopVSRecord");
	}

	protected override void onInit()
	{
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		backToClose = true;
		base.onInit();
	}

	/// <summary>
	/// For example 3 wins and 1 loss show 75; with no games the rate is 0.
	/// </summary>
	protected override void onShow()
	{
		int win = BP2NetUser.Instance.win;
		int lose = BP2NetUser.Instance.lose;
		m_goWindow.transform.Find("LblWin").GetComponent<UILabel>().text = win.ToString();
		m_goWindow.transform.Find("LblLose").GetComponent<UILabel>().text = lose.ToString();
		m_goWindow.transform.Find("LblRate").GetComponent<UILabel>().text = (win + lose > 0 ? win * 100 / (win + lose) : 0).ToString();
		base.onShow();
	}
}
