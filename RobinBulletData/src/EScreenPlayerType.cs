/// <summary>
/// The fighter on the player's own side of the screen.
/// </summary>
public class EScreenPlayerType
{
	public const CFighter.PLAYER_TYPE Player0 = CFighter.PLAYER_TYPE.PLAYER_1P;
}
