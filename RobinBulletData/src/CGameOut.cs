/// <summary>
/// A popup that serves as either an account-deletion or a logout prompt, chosen by TAB. Show(TAB)
/// swaps the button's title sprite and the description text, and switches which handler the log-out
/// button runs. Both handlers only write a log line. Cancel hides the popup, and onHide just passes
/// through to the base.
/// </summary>
public class CGameOut : CPopupManager.CPopupBase
{
	public enum TAB
	{
		GameOut,
		KakaotalkOut
	}

	public UnityEngine.GameObject Desc;

	public UnityEngine.GameObject Btn_LogOut;

	public UnityEngine.GameObject Title;

	public CGameOut()
	{
		this.Init("BP2UI/Prefabs/GameOut");
	}

	protected override void onInit()
	{
		this.Desc = this.m_goWindow.transform.Find("Desc").gameObject;
		this.Btn_LogOut = this.m_goWindow.transform.Find("Btn_LogOut").gameObject;
		this.Title = this.Btn_LogOut.transform.Find("Title").gameObject;
		this.m_goWindow.transform.Find("BtnCancel").GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnCancel)));
		this.backToClose = true;
		base.onInit();
	}

	/// <summary>
	/// Bound to the log-out button only while the KakaotalkOut tab is shown.
	/// </summary>
	private void Kakao_LogOut()
	{
		UniPlug.CUniPlug.DebugLog("Kakao_LogOut");
	}

	private void Game_LogOut()
	{
		UniPlug.CUniPlug.DebugLog("Game_LogOut");
	}

	/// <summary>
	/// Each call sets the click handler of Btn_LogOut for the chosen tab and removes the handler
	/// of the other tab.
	/// </summary>
	public new void Show(CGameOut.TAB t)
	{
		if (t == CGameOut.TAB.GameOut)
		{
			this.Title.GetComponent<UISprite>().spriteName = "btn_gameout_02";
			// After the sprite swap this resizes the title to the new image's native pixel size.
			this.Title.GetComponent<UISprite>().MakePixelPerfect();
			this.Desc.GetComponent<UILabel>().text = Localization.Get("GO_LBL_DELETE_ACCOUNT");
			EventDelegate.Remove(this.Btn_LogOut.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.Kakao_LogOut));
			EventDelegate.Add(this.Btn_LogOut.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.Game_LogOut));
		}
		else
		{
			this.Title.GetComponent<UISprite>().spriteName = "btn_logout_01";
			this.Title.GetComponent<UISprite>().MakePixelPerfect();
			this.Desc.GetComponent<UILabel>().text = Localization.Get("GO_LBL_LOGOUT");
			EventDelegate.Remove(this.Btn_LogOut.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.Game_LogOut));
			EventDelegate.Add(this.Btn_LogOut.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.Kakao_LogOut));
		}
		// The texts and handlers are set before the base Show, so the popup opens already in the
		// chosen mode.
		base.Show();
	}

	public void onClickBtnCancel()
	{
		this.Hide();
	}

	protected override void onHide()
	{
		base.onHide();
	}
}
