public class Definition
{
	public class PlayerType
	{
		/// <summary>
		/// The player's own fighter.
		/// </summary>
		public const CFighter.PLAYER_TYPE Type_A = CFighter.PLAYER_TYPE.PLAYER_1P;
	}
}
