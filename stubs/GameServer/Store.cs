// Stand-in for the game server's database: what it keeps for each player, in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace RobinGameServer
{
    public class MiniPet
    {
        public ulong Idx;
        public int Type;
        public int Level = 1;
        public int Point;
    }

    /// <summary>
    /// A reward waiting in the player's gift box: item types, indexes and amounts, one per item.
    /// </summary>
    public class Present
    {
        public ulong Idx;
        /// <summary>The player who sent it; 0 for the game's own.</summary>
        public ulong FriendIdx;
        public int GoodIdx;
        public int[] ItemTypes;
        public int[] ItemIdxs;
        public int[] Amounts;
        public int Attendance;
        public DateTime Time = DateTime.UtcNow;
    }

    /// <summary>
    /// A lucky board: its cells ("type^idx^amount^...^weaponType", as static_tbl_lottery_config's item_list
    /// holds them), which of them were drawn, and when it runs out.
    /// </summary>
    public class LotteryBoard
    {
        public string[] Cells;
        public bool[] Drawn;
        public DateTime End;
    }

    public class User
    {
        public const int MINIPET_SLOTS = 4;

        public ulong Idx;
        public string HanoId;
        public string Token;
        public string NickName = string.Empty;
        public int NickNameChangeCount;
        public int Level = 1;
        public ulong Exp;
        public int Gold;
        public int Jewel;
        public int Larva;
        public DateTime LarvaTime = DateTime.UtcNow;
        public int GoldKey;
        public int SilverKey;
        public int SpecialMatchTicket;
        /// <summary>The special match of the play started, 0 for a single play (SpecialMatchApi).</summary>
        public int PlayingMatch;
        public int Win;
        public int Lose;
        public int[] Medals = new int[3];
        public int BestScore;
        public int SingleMaxRound;
        public int CurrentBestScore;
        public int PlayCount;
        public int BillingCount;
        public int AttendanceCnt;
        public DateTime AttendanceDay;
        public int RewardedWeek = -1;
        public bool SocialRewarded;
        public int ChSlot;
        public int PetSlot;
        public Dictionary<int, int> Characters = new Dictionary<int, int>();
        public Dictionary<int, int[]> Pets = new Dictionary<int, int[]>();
        public List<MiniPet> MiniPets = new List<MiniPet>();
        public int MiniPetMax;
        public ulong[] MiniPetSlot = Enumerable.Repeat(ulong.MaxValue, MINIPET_SLOTS).ToArray();
        public bool[] MiniPetSlotUnlock = new bool[MINIPET_SLOTS];
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        public List<int> ItemSlot = new List<int>();
        public bool SendLarva = true;
        public bool MultiPlayInvite = true;
        public bool OtherPush = true;
        public string CountryCode = "KR";
        public HashSet<ulong> Asked = new HashSet<ulong>();
        public HashSet<ulong> Friends = new HashSet<ulong>();
        public List<Present> Presents = new List<Present>();
        public HashSet<string> UsedCoupons = new HashSet<string>();
        /// <summary>The lucky boards by type, "N" normal and "P" premium.</summary>
        public Dictionary<string, LotteryBoard> Boards = new Dictionary<string, LotteryBoard>();

        public int ItemCount(int idx)
        {
            int count;
            return Items.TryGetValue(idx, out count) ? count : 0;
        }

        /// <summary>
        /// The profile other players see (the userBase of a lookup, a friend, a ranking row).
        /// </summary>
        public JsonObject Profile()
        {
            return new JsonObject
            {
                ["userIdx"] = Idx,
                ["hanoId"] = HanoId,
                ["nickName"] = NickName,
                ["level"] = Level,
                ["exp"] = Exp,
                ["chSlot"] = ChSlot,
                ["chLevel"] = Characters.GetValueOrDefault(ChSlot),
                ["petSlot"] = PetSlot,
                ["petLevel"] = Pets.ContainsKey(PetSlot) ? Pets[PetSlot][0] : 0,
                ["singleMaxRound"] = SingleMaxRound,
                ["bestScore"] = BestScore,
                ["currentBestScore"] = CurrentBestScore,
                ["win"] = Win,
                ["lose"] = Lose,
                ["countryCode"] = CountryCode,
                ["denyMultiPlayInvite"] = !MultiPlayInvite
            };
        }

        /// <summary>
        /// Everything the player's own client keeps (BP2NetUser.Parse).
        /// </summary>
        public JsonObject ToJson()
        {
            JsonObject user = Profile();
            user["nickNameChangeCount"] = NickNameChangeCount;
            user["gold"] = Gold;
            user["jewel"] = Jewel;
            user["larva"] = Larva;
            user["goldKey"] = GoldKey;
            user["silverKey"] = SilverKey;
            user["specialMatchTicket"] = SpecialMatchTicket;
            user["medals"] = new JsonArray(Medals.Select(m => (JsonNode)m).ToArray());
            user["specialMatchMedals"] = new JsonArray(0, 0, 0);
            user["specialMatchHigherRanks"] = new JsonArray(0, 0, 0);
            user["attendanceCnt"] = AttendanceCnt;
            user["playCount"] = PlayCount;
            user["billingCount"] = BillingCount;
            user["sendLarva"] = SendLarva;
            user["multiPlayInvite"] = MultiPlayInvite;
            user["otherPush"] = OtherPush;
            user["characters"] = new JsonArray(Characters.Select(c => (JsonNode)new JsonObject { ["chIdx"] = c.Key, ["level"] = c.Value }).ToArray());
            user["pets"] = new JsonArray(Pets.Select(p => (JsonNode)new JsonObject { ["petIdx"] = p.Key, ["level"] = p.Value[0], ["shotLevel"] = p.Value[1], ["laserLevel"] = p.Value[2] }).ToArray());
            user["minipets"] = new JsonArray(MiniPets.Select(m => (JsonNode)new JsonObject { ["idx"] = m.Idx, ["type"] = m.Type, ["level"] = m.Level, ["point"] = m.Point }).ToArray());
            user["minipetMax"] = MiniPetMax;
            user["minipetSlot"] = new JsonArray(MiniPetSlot.Select(s => (JsonNode)s).ToArray());
            user["minipetSlotUnlock"] = new JsonArray(MiniPetSlotUnlock.Select(s => (JsonNode)s).ToArray());
            user["items"] = new JsonArray(Items.Select(i => (JsonNode)new JsonObject { ["idx"] = i.Key, ["count"] = i.Value }).ToArray());
            user["itemSlot"] = new JsonArray(ItemSlot.Select(i => (JsonNode)i).ToArray());
            return user;
        }
    }

    /// <summary>
    /// All players, found by index or platform member number, and the static data the rules read.
    /// </summary>
    public class Store
    {
        public const int LARVA_MAX = 5;
        public const int LARVA_SECONDS = 480;

        public readonly Dictionary<ulong, User> Users = new Dictionary<ulong, User>();
        public readonly HashSet<string> TermsAgreed = new HashSet<string>();
        /// <summary>
        /// The score of each play the server took, in order (TakeScore).
        /// </summary>
        public readonly JsonArray Scores = new JsonArray();
        public readonly JsonObject BaseData;
        /// <summary>
        /// The special matches of static_tbl_specialmatch, each open from the server's start for its days.
        /// </summary>
        public readonly List<SpecialMatch> SpecialMatches = new List<SpecialMatch>();
        private ulong m_nextUserIdx = 1;
        private ulong m_nextIdx = 1;

        public Store(JsonObject baseData)
        {
            BaseData = baseData;
            foreach (JsonNode row in baseData["static_tbl_specialmatch"].AsArray())
            {
                SpecialMatches.Add(new SpecialMatch { Row = row, Start = DateTime.UtcNow, End = DateTime.UtcNow.AddDays((int)row["days"]) });
            }
        }

        public ulong NextIdx()
        {
            return m_nextIdx++;
        }

        public User Find(ulong idx)
        {
            User user;
            return Users.TryGetValue(idx, out user) ? user : null;
        }

        public User FindByHanoId(string hanoId)
        {
            return Users.Values.FirstOrDefault(user => user.HanoId == hanoId);
        }

        /// <summary>
        /// A new player owns the first character and pet, a full larva count, the mini-pet
        /// inventory of the first store row and the first mini-pet slot.
        /// </summary>
        public User Create(string hanoId)
        {
            User user = new User { Idx = m_nextUserIdx++, HanoId = hanoId, Larva = LARVA_MAX };
            user.Characters[0] = 1;
            user.Pets[0] = new[] { 1, 1, 1 };
            user.MiniPetMax = (int)BaseData["static_tbl_minipetstore"][0]["amount"];
            user.MiniPetSlotUnlock[0] = true;
            Users[user.Idx] = user;
            return user;
        }

        /// <summary>
        /// Keeps a play's score, with the player's platform member number (hanoId) and the time, for the
        /// platform's world leaderboard.
        /// </summary>
        public void TakeScore(User user, int score)
        {
            Scores.Add(new JsonObject { ["memberNo"] = user.HanoId, ["score"] = score, ["time"] = DateTime.UtcNow });
        }

        /// <summary>
        /// Adds the larva regained since the last count: one per LARVA_SECONDS up to LARVA_MAX.
        /// </summary>
        public void RegainLarva(User user)
        {
            DateTime now = DateTime.UtcNow;
            if (user.Larva >= LARVA_MAX)
            {
                user.LarvaTime = now;
                return;
            }
            int regained = (int)((now - user.LarvaTime).TotalSeconds / LARVA_SECONDS);
            user.Larva = Math.Min(LARVA_MAX, user.Larva + regained);
            user.LarvaTime = user.LarvaTime.AddSeconds(regained * LARVA_SECONDS);
        }

        /// <summary>
        /// Gives one item: currencies, keys and tickets add the amount, a character or pet is
        /// owned (or levels up), a mini-pet joins the inventory at level 1 with that level's levelPoint
        /// (what it adds when fed to another), a boost item adds to its count,
        /// an item set gives its items.
        /// </summary>
        public void Give(User user, int type, int idx, int amount)
        {
            switch (type)
            {
                case 1: user.Gold += amount; break;
                case 2: user.Jewel += amount; break;
                case 3: user.Larva += amount; break;
                case 4:
                case 11: user.Characters[idx] = user.Characters.GetValueOrDefault(idx) + Math.Max(1, amount); break;
                case 5:
                case 12:
                    int[] pet = user.Pets.GetValueOrDefault(idx) ?? new[] { 0, 1, 1 };
                    pet[0] += Math.Max(1, amount);
                    user.Pets[idx] = pet;
                    break;
                case 6: user.MiniPets.Add(new MiniPet { Idx = NextIdx(), Type = idx, Point = (int)BaseData["static_tbl_minipet"][idx]["data"][0]["levelPoint"] }); break;
                case 8: user.Items[idx] = user.ItemCount(idx) + amount; break;
                case 13: user.GoldKey += amount; break;
                case 14: user.SilverKey += amount; break;
                case 15: user.SpecialMatchTicket += amount; break;
                case 99:
                    foreach (JsonNode set in BaseData["static_tbl_settable"].AsArray())
                    {
                        if ((int)set["idx"] == idx)
                        {
                            GiveAll(user, (string)set["itemTypeList"], (string)set["itemIdxList"], (string)set["itemListAmount"]);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// How much of an item of Give's types the player holds: the amount, or the level of a character or
        /// pet, or the number of mini-pets of that kind.
        /// </summary>
        public static int Holding(User user, int type, int idx)
        {
            switch (type)
            {
                case 1: return user.Gold;
                case 2: return user.Jewel;
                case 3: return user.Larva;
                case 4:
                case 11: return user.Characters.GetValueOrDefault(idx);
                case 5:
                case 12: return user.Pets.ContainsKey(idx) ? user.Pets[idx][0] : 0;
                case 6: return user.MiniPets.Count(m => m.Type == idx);
                case 8: return user.ItemCount(idx);
                case 13: return user.GoldKey;
                case 14: return user.SilverKey;
                case 15: return user.SpecialMatchTicket;
            }
            return 0;
        }

        public void GiveAll(User user, string types, string idxs, string amounts)
        {
            int[] t = Ints(types), i = Ints(idxs), a = Ints(amounts);
            for (int n = 0; n < t.Length; n++)
            {
                Give(user, t[n], i[n], a[n]);
            }
        }

        public static int[] Ints(string list)
        {
            return string.IsNullOrEmpty(list) ? new int[0] : list.Split(',').Select(int.Parse).ToArray();
        }

        /// <summary>
        /// The goods row idx of the reward group of this type (static_tbl_goods).
        /// </summary>
        public JsonNode Goods(int groupType, int idx)
        {
            foreach (JsonNode group in BaseData["static_tbl_goods"]["reward"].AsArray())
            {
                if ((int)group["type"] == groupType)
                {
                    return group["data"].AsArray().FirstOrDefault(row => (int)row["idx"] == idx);
                }
            }
            return null;
        }
    }
}
