public class GROUND_CONSTANT
{
	/// <summary>
	/// The move an enemy's move table runs, by its command number.
	/// </summary>
	public enum MOVELIST
	{
		MLSTOP = 0,
	}
}
