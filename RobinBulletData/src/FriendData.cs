/// <summary>
/// Friend relations as BP2NetFriends reports them for another user.
/// </summary>
public class FriendData
{
	/// <summary>
	/// STATE_STRANGER is another name of STATE_NON_RELATION. STATE_FOLLOWING: this user sent a request,
	/// STATE_FOLLOWER: the other user sent one, STATE_MUTUALFRIEND: both are friends.
	/// </summary>
	public enum FriendState
	{
		STATE_NON_RELATION = 0,
		STATE_STRANGER = STATE_NON_RELATION,
		STATE_FOLLOWING = 1,
		STATE_FOLLOWER = 2,
		STATE_MUTUALFRIEND = 3,
	}
}
