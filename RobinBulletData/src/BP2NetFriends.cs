/*
 * Holds the player's three friend lists from one server reply and answers lookups by userIdx.
 * Parse builds new lists from the reply's "mutual", "following" and "followers" arrays and
 * replaces the old ones outright. The lookups read whichever lists Parse last stored.
 * getFriendState and findFriend check mutual first, then following, then followers, so a player
 * found in several lists gets the first match. One shared object is created on first access
 * through Instance.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The player's friend lists as the game server last reported them (BP2Net.LoadFriends): mutual
/// friends, players this user asked (following) and players who asked this user (followers).
/// </summary>
public class BP2NetFriends
{
    public class Friend
    {
        public enum eConnectState
        {
            OFF = 0,
            ON = 1,
            PLAYING = 2
        }

        public ulong userIdx;
        public string userid;
        public string nickname;
        public int level;
        public int character;
        public string country_code;
        public string language_postfix;
        public int currentBestScore;
        public bool denyMultiPlayInvite;
        public int playCountWithMe;
        /// <summary>
        /// One of eConnectState, from the live server's friend state reply.
        /// </summary>
        public ushort connectingState;
        public GameObject goWithFreind;

        /// <summary>
        /// Only the fields read from the server reply are set here; connectingState stays 0 (OFF)
        /// and goWithFreind stays null until other code assigns them.
        /// </summary>
        public static Friend Parse(JSONNode node)
        {
            return new Friend
            {
                userIdx = node["userIdx"].AsUInt64,
                userid = node["hanoId"],
                nickname = node["nickName"],
                level = node["level"].AsInt,
                character = node["chSlot"].AsInt,
                country_code = node["countryCode"],
                language_postfix = node["languagePostfix"],
                currentBestScore = node["currentBestScore"].AsInt,
                denyMultiPlayInvite = node["denyMultiPlayInvite"].AsBool,
                playCountWithMe = node["playCountWithMe"].AsInt
            };
        }
    }

    private static BP2NetFriends _instance;
    public static BP2NetFriends Instance
    {
        get { return _instance ?? (_instance = new BP2NetFriends()); }
    }

    public List<Friend> mutualFriends = new List<Friend>();
    public List<Friend> followingFriends = new List<Friend>();
    public List<Friend> followerFriends = new List<Friend>();

    /// <summary>
    /// Each list is replaced with a new List rather than cleared, so a list reference a caller kept
    /// from before this call still holds the old entries.
    /// </summary>
    public void Parse(JSONNode reply)
    {
        mutualFriends = ParseList(reply["mutual"]);
        followingFriends = ParseList(reply["following"]);
        followerFriends = ParseList(reply["followers"]);
    }

    private static List<Friend> ParseList(JSONNode list)
    {
        List<Friend> friends = new List<Friend>();
        foreach (JSONNode node in list.AsArray)
        {
            friends.Add(Friend.Parse(node));
        }
        return friends;
    }

    public bool findInMutual(ulong userIdx)
    {
        return mutualFriends.Exists(friend => friend.userIdx == userIdx);
    }

    public bool findInFollowing(ulong userIdx)
    {
        return followingFriends.Exists(friend => friend.userIdx == userIdx);
    }

    public bool findInFollowers(ulong userIdx)
    {
        return followerFriends.Exists(friend => friend.userIdx == userIdx);
    }

    /// <summary>
    /// The order of checks decides overlaps: a player in both the following and follower lists but
    /// not in mutual returns STATE_FOLLOWING, and a player in none of the three lists returns
    /// STATE_NON_RELATION.
    /// </summary>
    public FriendData.FriendState getFriendState(ulong userIdx)
    {
        if (findInMutual(userIdx))
        {
            return FriendData.FriendState.STATE_MUTUALFRIEND;
        }
        if (findInFollowing(userIdx))
        {
            return FriendData.FriendState.STATE_FOLLOWING;
        }
        return findInFollowers(userIdx) ? FriendData.FriendState.STATE_FOLLOWER : FriendData.FriendState.STATE_NON_RELATION;
    }

    /// <summary>
    /// Looks in the mutual, following and follower lists, in that order; null if the player is in none.
    /// </summary>
    public Friend findFriend(ulong userIdx)
    {
        // Each ?? moves on to the next list only when the previous Find returned null.
        return mutualFriends.Find(friend => friend.userIdx == userIdx)
            ?? followingFriends.Find(friend => friend.userIdx == userIdx)
            ?? followerFriends.Find(friend => friend.userIdx == userIdx);
    }
}
