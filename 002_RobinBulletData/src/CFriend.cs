using UniPlug;

namespace DayCheckID
{
	/// <summary>
	/// The friends screen, opened from the main menu by players signed in to an account.
	/// </summary>
	public class CFriend : CBaseScreen
	{
	}
}
