using UniPlug;

/// <summary>
/// The special match screen. Screens that lead here open the tab for the match's open state from
/// the server.
/// </summary>
public class CMission_Match : CBaseScreen
{
	/// <summary>
	/// The server's openState of the special match.
	/// </summary>
	public enum TAB
	{
	};

	/// <summary>
	/// As in CGameMode: set once a choice on this screen leads on to the next one.
	/// </summary>
	public bool nextPageReady;

	public TAB tab;

	public void Show(TAB tab)
	{
		this.tab = tab;
	}
}
