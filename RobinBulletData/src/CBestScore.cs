using UnityEngine;

/// <summary>
/// Shows a new best score; it closes on its confirm button or the back key.
/// </summary>
public class CBestScore : CPopupManager.CPopupBase
{
	private UILabel m_lblScore;

	public CBestScore()
	{
		Init("BP2UI/Prefabs/BestScore");
	}

	protected override void onInit()
	{
		m_lblScore = m_goWindow.transform.Find("LblScore").GetComponent<UILabel>();
		m_goWindow.transform.Find("BtnConfirm").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		backToClose = true;
		base.onInit();
	}

	public void Show(uint score)
	{
		m_lblScore.text = string.Format("{0:#,###0}", score);
		Show();
	}
}
