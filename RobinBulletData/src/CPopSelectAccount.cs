using System;
using UnityEngine;

/// <summary>
/// When the chosen SNS account is already linked to another game account, shows both accounts and lets
/// the player keep one. cbComfirm gets (true, old sno, this userIdx) for the old account, or (false, this
/// sno, old userIdx) for this one; the second userIdx is the account that is given up.
/// </summary>
public class CPopSelectAccount : CPopupManager.CPopupBase
{
	public class AccountInfo
	{
		public string userIdx;
		public string sno;
		public int chrIdx;
		public string countryCode;
		public int userLevel;
		public string nickname;
	}

	public AccountInfo m_AccountOldInfo = new AccountInfo();
	public AccountInfo m_AccountCurInfo = new AccountInfo();

	public Action<bool, string, string> cbComfirm;
	/// <summary>The settings screen that opened it, when it was that screen.</summary>
	public UniPlug.CBaseScreen m_gameSetting;

	/// <summary>
	/// mappingType is the SNS being linked.
	/// </summary>
	public CPopSelectAccount(HSPCore.HSPMappingType mappingType)
	{
		Init("BP2UI/Prefabs/PopSelectAccount");
	}

	protected override void onInit()
	{
		m_goWindow.transform.Find("Old/BtnSelect").GetComponent<UIButton>().AddOnClick(OnClickBtnOld);
		m_goWindow.transform.Find("Cur/BtnSelect").GetComponent<UIButton>().AddOnClick(OnClickBtnCur);
		m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);
		backToClose = true;
		base.onInit();
	}

	protected override void onShow()
	{
		setAccountUI(m_goWindow.transform.Find("Old"), m_AccountOldInfo);
		setAccountUI(m_goWindow.transform.Find("Cur"), m_AccountCurInfo);
		base.onShow();
	}

	private void setAccountUI(Transform panel, AccountInfo info)
	{
		panel.Find("LblNick").GetComponent<UILabel>().text = info.nickname;
		panel.Find("LblLevel").GetComponent<UILabel>().text = info.userLevel.ToString();
		panel.Find("Flag").GetComponent<UISprite>().spriteName = info.countryCode;
		panel.Find("Img_User").GetComponent<UISprite>().spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][info.chrIdx]["nameEN"];
	}

	private void OnClickBtnOld()
	{
		Hide();
		cbComfirm(true, m_AccountOldInfo.sno, m_AccountCurInfo.userIdx);
	}

	private void OnClickBtnCur()
	{
		Hide();
		cbComfirm(false, m_AccountCurInfo.sno, m_AccountOldInfo.userIdx);
	}
}
