// Stand-in for the game server's special matches: the answers to the client's special match requests.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace RobinGameServer
{
    /// <summary>
    /// A special match of static_tbl_specialmatch, open from Start to End. A player holding a ticket enters
    /// it once, each play in it takes a ticket, and the player is ranked by the best score of those plays.
    /// </summary>
    public class SpecialMatch
    {
        public JsonNode Row;
        public DateTime Start;
        public DateTime End;
        /// <summary>The best score of each player who joined, by userIdx (0 until a play ends).</summary>
        public Dictionary<ulong, int> Scores = new Dictionary<ulong, int>();

        public int Idx
        {
            get { return (int)Row["idx"]; }
        }

        /// <summary>The client's openState: 0 before the start, 1 while open, 2 once over.</summary>
        public int OpenState(DateTime now)
        {
            return now < Start ? 0 : now < End ? 1 : 2;
        }
    }

    /// <summary>
    /// The match list, joining with a ticket and the ranking, from the store's matches.
    /// </summary>
    public class SpecialMatchApi
    {
        private const int SPECIAL_RANKING_NO_JOIN = -90;

        private readonly Store m_store;

        public SpecialMatchApi(Store store)
        {
            m_store = store;
        }

        public JsonObject Answer(NameValueCollection form, User user)
        {
            switch (form["cmd"])
            {
                case "specialMatchList":
                    return new JsonObject { ["retCode"] = 1, ["specialMatch"] = List(user) };
                case "joinSpecialMatch":
                    return Join(user, WebApi.Int(form, "matchIdx"));
                case "specialMatchRanking":
                    return Ranking(user, WebApi.Int(form, "matchIdx"));
            }
            return WebApi.Ret(WebApi.FAIL);
        }

        private SpecialMatch Find(int matchIdx)
        {
            return m_store.SpecialMatches.FirstOrDefault(match => match.Idx == matchIdx);
        }

        /// <summary>
        /// Every match with the seconds to its start and to its end; the latest is the last one started
        /// (else the first), and its state is the list's openState; the history names the matches the player
        /// joined.
        /// </summary>
        private JsonObject List(User user)
        {
            DateTime now = DateTime.UtcNow;
            List<SpecialMatch> matches = m_store.SpecialMatches;
            int latest = Math.Max(0, matches.FindLastIndex(match => match.Start <= now));
            JsonObject info = new JsonObject
            {
                ["openState"] = matches.Count == 0 ? 2 : matches[latest].OpenState(now),
                ["latestListIdx"] = latest,
                ["history"] = new JsonArray(matches.Where(match => match.Scores.ContainsKey(user.Idx)).Select(match => (JsonNode)new JsonObject { ["missionMatchIdx"] = match.Idx }).ToArray())
            };
            if (matches.Count > 0)
            {
                info["list"] = new JsonArray(matches.Select(match =>
                {
                    JsonObject entry = match.Row.DeepClone().AsObject();
                    entry.Remove("days");
                    entry["restTimeSecond"] = Math.Max(0, (int)(match.Start - now).TotalSeconds);
                    entry["restEndTimeSecond"] = (int)(match.End - now).TotalSeconds;
                    return (JsonNode)entry;
                }).ToArray());
            }
            return info;
        }

        /// <summary>
        /// An open match is entered once, by a player holding a ticket; the reply gives the player and the list again.
        /// </summary>
        private JsonObject Join(User user, int matchIdx)
        {
            SpecialMatch match = Find(matchIdx);
            if (match == null || match.OpenState(DateTime.UtcNow) != 1)
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            if (!match.Scores.ContainsKey(user.Idx))
            {
                if (user.SpecialMatchTicket <= 0)
                {
                    return WebApi.Ret(WebApi.FAIL);
                }
                match.Scores[user.Idx] = 0;
            }
            JsonObject reply = WebApi.WithUser(user);
            reply["specialMatch"] = List(user);
            return reply;
        }

        /// <summary>
        /// The players who joined, best score first, and the player's own rank with the top percentage it
        /// falls in; one group holds everyone.
        /// </summary>
        private JsonObject Ranking(User user, int matchIdx)
        {
            SpecialMatch match = Find(matchIdx);
            if (match == null)
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            if (!match.Scores.ContainsKey(user.Idx))
            {
                return WebApi.Ret(SPECIAL_RANKING_NO_JOIN);
            }
            List<User> order = match.Scores.OrderByDescending(score => score.Value).Select(score => m_store.Find(score.Key)).Where(player => player != null).ToList();
            JsonArray ranking = new JsonArray(order.Select((player, i) => (JsonNode)new JsonObject
            {
                ["userIdx"] = player.Idx,
                ["rank"] = i + 1,
                ["score"] = match.Scores[player.Idx],
                ["nickName"] = player.NickName,
                ["countryCode"] = player.CountryCode,
                ["chIdx"] = player.ChSlot,
                ["level"] = player.Level
            }).ToArray());
            int rank = order.IndexOf(user) + 1;
            JsonObject myRank = new JsonObject
            {
                ["rank"] = rank,
                ["score"] = match.Scores[user.Idx],
                ["rankPercent"] = (rank * 100 + order.Count - 1) / order.Count
            };
            return new JsonObject { ["retCode"] = 1, ["group"] = 1, ["ranking"] = ranking, ["myRank"] = myRank };
        }

        /// <summary>
        /// A play of a match needs the match open and the player in it.
        /// </summary>
        public bool CanPlay(User user, int matchIdx)
        {
            SpecialMatch match = Find(matchIdx);
            return match != null && match.OpenState(DateTime.UtcNow) == 1 && match.Scores.ContainsKey(user.Idx);
        }

        /// <summary>
        /// The end of the player's play: the match the play was of (User.PlayingMatch) keeps the best score.
        /// </summary>
        public void TakeScore(User user, int score)
        {
            SpecialMatch match = Find(user.PlayingMatch);
            user.PlayingMatch = 0;
            if (match != null && match.Scores.ContainsKey(user.Idx))
            {
                match.Scores[user.Idx] = Math.Max(match.Scores[user.Idx], score);
            }
        }
    }
}
