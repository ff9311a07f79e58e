// Stand-in for the game server's web interface: the answer to each request of the client's BP2Net.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace RobinGameServer
{
    /// <summary>
    /// Each answer is a JSON object with "retCode" (1 success, negative an error, as the client's
    /// BP2Net.ERRORCODE), computed from the request and the store.
    /// </summary>
    public class WebApi
    {
        internal const int FAIL = -1, NOT_ENOUGH_GOLD = -2, NOT_ENOUGH_JEWEL = -3, NOT_ENOUGH_LARVA = -4, INVALID_USER = -5;
        internal const int LOCKED_MINIPET_SLOT = -13, NOT_OWNED_MINIPET = -21, MOUNTED_MINIPET = -48;
        private const int FRIEND_REQUEST_RECEIVED = -51, NICKNAME_EXISTS = -64, COUPON_USED = -80, COUPON_INVALID = -81;
        private const int RECOMMEND_COUNT = 10;

        private readonly Store m_store;
        private readonly LiveServer m_live;
        private readonly ShopApi m_shop;
        private readonly Packages m_packages;
        private readonly SpecialMatchApi m_specialMatch;

        public WebApi(Store store, LiveServer live, Packages packages)
        {
            m_store = store;
            m_live = live;
            m_packages = packages;
            m_shop = new ShopApi(store);
            m_specialMatch = new SpecialMatchApi(store);
        }

        internal static JsonObject Ret(int retCode)
        {
            return new JsonObject { ["retCode"] = retCode };
        }

        internal static JsonObject WithUser(User user)
        {
            return new JsonObject { ["retCode"] = 1, ["user"] = user.ToJson() };
        }

        internal static int Int(NameValueCollection form, string key)
        {
            return int.Parse(form[key] ?? "0", CultureInfo.InvariantCulture);
        }

        internal static ulong[] ULongs(string list)
        {
            return string.IsNullOrEmpty(list) ? new ulong[0] : list.Split(',').Select(ulong.Parse).ToArray();
        }

        public JsonObject Answer(NameValueCollection form)
        {
            string hanoId = form["hanoId"];
            switch (form["cmd"])
            {
                case "terms":
                    m_store.TermsAgreed.Add(hanoId);
                    return Ret(1);
                case "resourceList":
                    return new JsonObject { ["retCode"] = 1, ["resources"] = m_packages.List() };
                case "snsLogin":
                    if (!m_store.TermsAgreed.Contains(hanoId))
                    {
                        return Ret(FAIL);
                    }
                    User known = m_store.FindByHanoId(hanoId) ?? m_store.Create(hanoId);
                    return new JsonObject { ["retCode"] = 1, ["hanoId"] = known.HanoId };
                case "login":
                    User player = m_store.FindByHanoId(hanoId);
                    if (player == null)
                    {
                        return Ret(INVALID_USER);
                    }
                    player.Token = Guid.NewGuid().ToString("N");
                    m_store.RegainLarva(player);
                    JsonObject login = WithUser(player);
                    login["token"] = player.Token;
                    return login;
                case "serverList":
                    return new JsonObject { ["retCode"] = 1, ["servers"] = new JsonArray(new JsonObject { ["ip"] = "127.0.0.1", ["port"] = m_live.Port }) };
                case "baseData":
                    return new JsonObject { ["retCode"] = 1, ["baseData"] = m_store.BaseData.DeepClone() };
                case "leaderboard":
                    // Not the client's: the platform's leaderboard stand-in asks for the scores that this server
                    // feeds to the world leaderboard (1), the one the ranking screens load.
                    return new JsonObject { ["retCode"] = 1, ["scores"] = form["leaderboardId"] == "1" ? m_store.Scores.DeepClone() : new JsonArray() };
            }
            User user = m_store.Find(ulong.Parse(form["userIdx"] ?? "0"));
            if (user == null || user.Token == null || user.Token != form["token"])
            {
                return Ret(INVALID_USER);
            }
            return Answer(form, user);
        }

        private JsonObject Answer(NameValueCollection form, User user)
        {
            switch (form["cmd"])
            {
                case "userData":
                    m_store.RegainLarva(user);
                    return WithUser(user);
                case "larva":
                    m_store.RegainLarva(user);
                    return new JsonObject { ["retCode"] = 1, ["larva"] = user.Larva };
                case "changeOption":
                    user.SendLarva = Int(form, "sendLarva") == 1;
                    user.MultiPlayInvite = Int(form, "multiPlayInvite") == 1;
                    user.OtherPush = Int(form, "otherPush") == 1;
                    return Ret(1);
                case "changeNick":
                    return ChangeNick(user, form["nickName"]);
                case "changeLoginType":
                    int loginType = Int(form, "loginType");
                    bool isReward = loginType != 0 && !user.SocialRewarded;
                    if (isReward)
                    {
                        user.SocialRewarded = true;
                        user.Jewel += (int)m_store.BaseData["static_social_login"][0]["rewardSocialLogin"];
                    }
                    return new JsonObject { ["retCode"] = 1, ["isReward"] = isReward, ["jewel"] = user.Jewel };
                case "dropOut":
                    User dropped = m_store.Find(ulong.Parse(form["dropUserIdx"]));
                    if (dropped == null || dropped == user)
                    {
                        return Ret(FAIL);
                    }
                    m_store.Users.Remove(dropped.Idx);
                    foreach (User other in m_store.Users.Values)
                    {
                        other.Friends.Remove(dropped.Idx);
                        other.Asked.Remove(dropped.Idx);
                    }
                    return Ret(1);
                case "otherUser":
                    long otherIdx = long.Parse(form["otherIdx"]);
                    User found = otherIdx >= 0 ? m_store.Find((ulong)otherIdx)
                        : Int(form, "findType") == 1 ? m_store.Find(ulong.Parse(form["memberNo"])) : m_store.FindByHanoId(form["memberNo"]);
                    return found == null ? Ret(FAIL) : new JsonObject { ["retCode"] = 1, ["userBase"] = new JsonArray(found.Profile()) };
                case "otherUsers":
                    string[] memberNos = (form["memberNos"] ?? string.Empty).Split(',');
                    JsonNode[] profiles = m_store.Users.Values.Where(u => memberNos.Contains(u.HanoId)).Select(u => (JsonNode)u.Profile()).ToArray();
                    return new JsonObject { ["retCode"] = 1, ["profiles"] = new JsonArray(profiles) };
                case "useCoupon":
                    return UseCoupon(user, form["couponCode"]);
                case "changeItemSlot":
                    int[] items = Store.Ints(form["items"]);
                    if (items.Any(item => user.ItemCount(item) <= 0))
                    {
                        return Ret(FAIL);
                    }
                    user.ItemSlot = items.ToList();
                    return Ret(1);
                case "changeMiniPetSlot":
                    return ChangeMiniPetSlot(user, ULongs(form["slots"]));
                case "changeCharacterSlot":
                    // Only an owned character or pet can fly.
                    int chIdx = Int(form, "chIdx");
                    if (!user.Characters.ContainsKey(chIdx))
                    {
                        return Ret(FAIL);
                    }
                    user.ChSlot = chIdx;
                    return Ret(1);
                case "changePetSlot":
                    int petIdx = Int(form, "petIdx");
                    if (!user.Pets.ContainsKey(petIdx))
                    {
                        return Ret(FAIL);
                    }
                    user.PetSlot = petIdx;
                    return Ret(1);
                case "startPlay":
                    return StartPlay(user, Int(form, "mode"));
                case "endPlay":
                    return EndPlay(user, Int(form, "score"), Int(form, "round"), (form["amber"] ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).Sum(int.Parse));
                case "specialMatchList":
                case "joinSpecialMatch":
                case "specialMatchRanking":
                    return m_specialMatch.Answer(form, user);
                case "rewardPrize":
                    return RewardPrize(user, Int(form, "rank"));
                case "rewardEvent":
                    return new JsonObject { ["retCode"] = 1, ["events"] = new JsonArray() };
                case "friends":
                    return Friends(user);
                case "registerFriend":
                    User asked = m_store.Find(ulong.Parse(form["friendIdx"]));
                    if (asked == null || asked == user || user.Friends.Contains(asked.Idx))
                    {
                        return Ret(FAIL);
                    }
                    if (asked.Asked.Contains(user.Idx))
                    {
                        return Ret(FRIEND_REQUEST_RECEIVED);
                    }
                    user.Asked.Add(asked.Idx);
                    return Ret(1);
                case "acceptFriend":
                    User asking = m_store.Find(ulong.Parse(form["friendIdx"]));
                    if (asking == null || !asking.Asked.Remove(user.Idx))
                    {
                        return Ret(FAIL);
                    }
                    user.Asked.Remove(asking.Idx);
                    user.Friends.Add(asking.Idx);
                    asking.Friends.Add(user.Idx);
                    return Ret(1);
                case "cancelFriend":
                    User cancelled = m_store.Find(ulong.Parse(form["friendIdx"]));
                    return Ret(cancelled != null && user.Asked.Remove(cancelled.Idx) ? 1 : FAIL);
                case "rejectFriend":
                    User rejected = m_store.Find(ulong.Parse(form["friendIdx"]));
                    return Ret(rejected != null && rejected.Asked.Remove(user.Idx) ? 1 : FAIL);
                case "deleteFriend":
                    User deleted = m_store.Find(ulong.Parse(form["friendIdx"]));
                    if (deleted == null || !user.Friends.Remove(deleted.Idx))
                    {
                        return Ret(FAIL);
                    }
                    deleted.Friends.Remove(user.Idx);
                    return Ret(1);
                case "findFriend":
                    string nickName = form["nickName"];
                    return string.IsNullOrEmpty(nickName) ? Ret(FAIL) : Players(m_store.Users.Values.Where(u => u != user && u.NickName.Contains(nickName)));
                case "recommendFriends":
                    return RecommendFriends(user);
                case "sendPresent":
                    return SendPresent(user, m_store.Find(ulong.Parse(form["friendIdx"])));
                case "presentList":
                    return new JsonObject { ["retCode"] = 1, ["presents"] = new JsonArray(user.Presents.Select(p => (JsonNode)PresentJson(p)).ToArray()) };
                case "openPresent":
                    return OpenPresents(user, ULongs(form["presentIdx"]));
                case "noticeList":
                    // The stand-in has no notices.
                    return new JsonObject { ["retCode"] = 1, ["notices"] = new JsonArray(Ret(-1)) };
                case "attendance":
                    return Attendance(user);
                case "log":
                    return Ret(1);
            }
            return m_shop.Answer(form, user);
        }

        /// <summary>
        /// The first name and one change are free; after that a change costs
        /// static_Change_NickName's changeValue of the currency changeType (1 gold, 2 jewel).
        /// </summary>
        private JsonObject ChangeNick(User user, string nickName)
        {
            if (string.IsNullOrEmpty(nickName))
            {
                return Ret(FAIL);
            }
            Func<string, bool> taken = name => m_store.Users.Values.Any(u => u != user && u.NickName == name);
            if (taken(nickName))
            {
                int n = 1;
                while (taken(nickName + n))
                {
                    n++;
                }
                return new JsonObject { ["retCode"] = NICKNAME_EXISTS, ["recommendNickName"] = nickName + n };
            }
            if (user.NickNameChangeCount > 1)
            {
                JsonNode change = m_store.BaseData["static_Change_NickName"][0];
                int type = (int)change["changeType"], cost = (int)change["changeValue"];
                if (type == 2 && user.Jewel < cost)
                {
                    return Ret(NOT_ENOUGH_JEWEL);
                }
                if (type == 1 && user.Gold < cost)
                {
                    return Ret(NOT_ENOUGH_GOLD);
                }
                if (type == 2)
                {
                    user.Jewel -= cost;
                }
                else
                {
                    user.Gold -= cost;
                }
            }
            user.NickName = nickName;
            user.NickNameChangeCount++;
            return WithUser(user);
        }

        /// <summary>
        /// A code of static_tbl_coupon gives its item once to each player.
        /// </summary>
        private JsonObject UseCoupon(User user, string code)
        {
            JsonNode coupon = m_store.BaseData["static_tbl_coupon"].AsArray().FirstOrDefault(c => (string)c["couponCode"] == code);
            if (coupon == null)
            {
                return Ret(COUPON_INVALID);
            }
            if (!user.UsedCoupons.Add(code))
            {
                return Ret(COUPON_USED);
            }
            int type = (int)coupon["itemType"], idx = (int)coupon["itemIdx"], amount = (int)coupon["amount"];
            m_store.Give(user, type, idx, amount);
            JsonObject reply = WithUser(user);
            reply["itemType"] = type;
            reply["itemIdx"] = idx;
            reply["amount"] = amount;
            return reply;
        }

        /// <summary>
        /// slots holds one mini-pet index per slot, ulong.MaxValue for an empty one: a mini-pet
        /// needs an unlocked slot, must be owned and may sit in one slot only.
        /// </summary>
        private JsonObject ChangeMiniPetSlot(User user, ulong[] slots)
        {
            if (slots.Length > User.MINIPET_SLOTS)
            {
                return Ret(FAIL);
            }
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] == ulong.MaxValue)
                {
                    continue;
                }
                if (!user.MiniPetSlotUnlock[i])
                {
                    return Ret(LOCKED_MINIPET_SLOT);
                }
                if (!user.MiniPets.Any(m => m.Idx == slots[i]))
                {
                    return Ret(NOT_OWNED_MINIPET);
                }
                if (Array.IndexOf(slots, slots[i]) != i)
                {
                    return Ret(MOUNTED_MINIPET);
                }
            }
            for (int i = 0; i < User.MINIPET_SLOTS; i++)
            {
                user.MiniPetSlot[i] = i < slots.Length ? slots[i] : ulong.MaxValue;
            }
            return Ret(1);
        }

        /// <summary>
        /// The score is the experience the play earns and each amber gathered one gold; the score goes to
        /// the world leaderboard (and to the special match the play was of). Experience past the level's static_tbl_level nextScore goes up a level
        /// (and counts from 0 again); the last row is the top level.
        /// </summary>
        private JsonObject EndPlay(User user, int score, int round, int amber)
        {
            user.Exp += (ulong)score;
            user.Gold += amber;
            user.BestScore = Math.Max(user.BestScore, score);
            user.CurrentBestScore = Math.Max(user.CurrentBestScore, score);
            user.SingleMaxRound = Math.Max(user.SingleMaxRound, round);
            m_store.TakeScore(user, score);
            m_specialMatch.TakeScore(user, score);
            JsonArray levels = m_store.BaseData["static_tbl_level"].AsArray();
            while (user.Level < levels.Count && user.Exp >= (ulong)levels[user.Level - 1]["nextScore"])
            {
                user.Exp -= (ulong)levels[user.Level - 1]["nextScore"];
                user.Level++;
            }
            JsonObject answer = WithUser(user);
            answer["obtainExp"] = score;
            return answer;
        }

        /// <summary>
        /// mode > 0 is a special match (open, and joined), which takes a ticket, else the single play difficulty
        /// -mode (0 original, 1 maniac, 2 god); each costs its static_larva larva. The boost items in the slots are used.
        /// </summary>
        private JsonObject StartPlay(User user, int mode)
        {
            m_store.RegainLarva(user);
            string[] difficulties = { "original", "maniac", "god" };
            string column = mode > 0 ? "special" : difficulties[Math.Min(2, Math.Max(0, -mode))];
            int cost = (int)m_store.BaseData["static_larva"][0][column];
            if (user.Larva < cost)
            {
                return Ret(NOT_ENOUGH_LARVA);
            }
            if (user.ItemSlot.Any(item => user.ItemCount(item) <= 0) || (mode > 0 && (!m_specialMatch.CanPlay(user, mode) || user.SpecialMatchTicket <= 0)))
            {
                return Ret(FAIL);
            }
            foreach (int item in user.ItemSlot)
            {
                user.Items[item]--;
            }
            if (mode > 0)
            {
                user.SpecialMatchTicket--;
            }
            user.Larva -= cost;
            user.PlayCount++;
            user.PlayingMatch = Math.Max(0, mode);
            return WithUser(user);
        }

        /// <summary>
        /// Last week's grade 1, 2 or 3 gives a gold, silver or bronze medal, once a week.
        /// </summary>
        private static JsonObject RewardPrize(User user, int rank)
        {
            DateTime now = DateTime.UtcNow.AddHours(9);
            int week = ISOWeek.GetYear(now) * 100 + ISOWeek.GetWeekOfYear(now);
            if (rank < 1 || rank > 3 || user.RewardedWeek == week)
            {
                return Ret(FAIL);
            }
            user.RewardedWeek = week;
            user.Medals[rank - 1]++;
            JsonObject reply = Ret(1);
            reply[new[] { "goldMedal", "silverMedal", "bronzeMedal" }[rank - 1]] = user.Medals[rank - 1];
            return reply;
        }

        private JsonObject Friends(User user)
        {
            Func<IEnumerable<User>, JsonArray> list = users => new JsonArray(users.Select(u =>
            {
                JsonObject friend = u.Profile();
                friend["languagePostfix"] = string.Empty;
                friend["playCountWithMe"] = 0;
                return (JsonNode)friend;
            }).ToArray());
            return new JsonObject
            {
                ["retCode"] = 1,
                ["mutual"] = list(user.Friends.Select(m_store.Find).Where(u => u != null)),
                ["following"] = list(user.Asked.Select(m_store.Find).Where(u => u != null)),
                ["followers"] = list(m_store.Users.Values.Where(u => u.Asked.Contains(user.Idx)))
            };
        }

        private static JsonObject Players(IEnumerable<User> users)
        {
            return new JsonObject { ["retCode"] = 1, ["players"] = new JsonArray(users.Select(u => (JsonNode)u.Profile()).ToArray()) };
        }

        /// <summary>
        /// Up to RECOMMEND_COUNT named players with no friendship or request either way with the player,
        /// the nearest in level first.
        /// </summary>
        private JsonObject RecommendFriends(User user)
        {
            IEnumerable<User> strangers = m_store.Users.Values.Where(u => u != user && !string.IsNullOrEmpty(u.NickName)
                && !user.Friends.Contains(u.Idx) && !user.Asked.Contains(u.Idx) && !u.Asked.Contains(user.Idx));
            return Players(strangers.OrderBy(u => Math.Abs(u.Level - user.Level)).Take(RECOMMEND_COUNT));
        }

        /// <summary>
        /// A friend gets a present of one larva from the player.
        /// </summary>
        private JsonObject SendPresent(User user, User friend)
        {
            if (friend == null || !user.Friends.Contains(friend.Idx))
            {
                return Ret(FAIL);
            }
            friend.Presents.Add(new Present { Idx = m_store.NextIdx(), FriendIdx = user.Idx, ItemTypes = new[] { 3 }, ItemIdxs = new[] { 0 }, Amounts = new[] { 1 } });
            return Ret(1);
        }

        private static JsonObject PresentJson(Present present)
        {
            return new JsonObject
            {
                ["retCode"] = 1,
                ["presentIdx"] = present.Idx,
                ["friendIdx"] = present.FriendIdx.ToString(),
                ["goodIdx"] = present.GoodIdx,
                ["actionType"] = 0,
                ["itemTypeList"] = string.Join(",", present.ItemTypes),
                ["itemIdxList"] = string.Join(",", present.ItemIdxs),
                ["itemListAmount"] = string.Join(",", present.Amounts),
                ["passTime"] = (int)(DateTime.UtcNow - present.Time).TotalSeconds,
                ["attendance"] = present.Attendance
            };
        }

        /// <summary>
        /// Gives each present's items and removes it; a present with a mini-pet stays while the
        /// mini-pet inventory is full.
        /// </summary>
        private JsonObject OpenPresents(User user, ulong[] presentIdxs)
        {
            JsonArray results = new JsonArray();
            foreach (ulong idx in presentIdxs)
            {
                Present present = user.Presents.FirstOrDefault(p => p.Idx == idx);
                bool full = present != null && present.ItemTypes.Contains(6) && user.MiniPets.Count >= user.MiniPetMax;
                if (present != null && !full)
                {
                    user.Presents.Remove(present);
                    for (int i = 0; i < present.ItemTypes.Length; i++)
                    {
                        m_store.Give(user, present.ItemTypes[i], present.ItemIdxs[i], present.Amounts[i]);
                    }
                }
                results.Add(new JsonObject { ["retCode"] = present != null && !full ? 1 : FAIL, ["presentIdx"] = idx });
            }
            return new JsonObject { ["retCode"] = 1, ["result"] = new JsonArray(new JsonObject { ["presentIdx"] = results }) };
        }

        /// <summary>
        /// The first request of a day counts the attendance and sends the goods of that day of the
        /// week-long cycle (static_tbl_attendance_reward, goods of group 2) as presents.
        /// </summary>
        private JsonObject Attendance(User user)
        {
            DateTime today = DateTime.UtcNow.Date;
            bool show = user.AttendanceDay != today;
            if (show)
            {
                user.AttendanceDay = today;
                user.AttendanceCnt++;
                JsonArray days = m_store.BaseData["static_tbl_attendance_reward"].AsArray();
                foreach (int goodIdx in Store.Ints((string)days[(user.AttendanceCnt - 1) % days.Count]["goodIdx"]))
                {
                    JsonNode good = m_store.Goods(2, goodIdx);
                    user.Presents.Add(new Present
                    {
                        Idx = m_store.NextIdx(),
                        GoodIdx = goodIdx,
                        ItemTypes = new[] { (int)good["itemTypeList"] },
                        ItemIdxs = new[] { (int)good["itemIdxList"] },
                        Amounts = new[] { (int)good["itemListAmount"] },
                        Attendance = user.AttendanceCnt
                    });
                }
            }
            return new JsonObject { ["retCode"] = 1, ["show"] = show, ["attendanceCnt"] = user.AttendanceCnt };
        }
    }
}
