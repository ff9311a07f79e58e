/// <summary>
/// The winner's bonus of a two-player match, shown in the match scene before the next load; the same
/// reward window as after a match, closed by the code that shows it.
/// </summary>
public class CBonusPresent : CVS_2P_Present
{
}
