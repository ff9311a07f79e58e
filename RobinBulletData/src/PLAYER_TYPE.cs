public class PLAYER_TYPE
{
	/// <summary>
	/// The fighter of the user of this device.
	/// </summary>
	public const CFighter.PLAYER_TYPE eUser = CFighter.PLAYER_TYPE.PLAYER_1P;
}
