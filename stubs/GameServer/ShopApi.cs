// Stand-in for the game server's shop: the answers to the client's purchase and lucky-draw requests.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;

namespace RobinGameServer
{
    /// <summary>
    /// Prices come from the base data; a purchase the player cannot pay is refused with
    /// NOT_ENOUGH_GOLD or NOT_ENOUGH_JEWEL and changes nothing.
    /// </summary>
    public class ShopApi
    {
        private const int GOLD = 1, JEWEL = 2, CREDIT = 20;

        private readonly Store m_store;

        public ShopApi(Store store)
        {
            m_store = store;
        }

        public JsonObject Answer(NameValueCollection form, User user)
        {
            switch (form["cmd"])
            {
                case "staticEvent":
                    // The stand-in runs no events.
                    return new JsonObject { ["retCode"] = 1, ["events"] = new JsonArray() };
                case "buyGood":
                    return BuyGood(user, form);
                case "itemDelivery":
                    return ItemDelivery(user, form);
                case "expandMiniPet":
                    return ExpandMiniPet(user, WebApi.Int(form, "storeIdx"));
                case "unlockMiniPetSlot":
                    return UnlockMiniPetSlot(user, WebApi.Int(form, "slotIdx"));
                case "updateMiniPet":
                    return UpdateMiniPet(user, WebApi.ULongs(form["idxs"]), WebApi.Int(form, "cost"));
                case "lotteryBoardList":
                    return LotteryBoardList(user, form["type"], WebApi.Int(form, "force") == 1);
                case "lottery":
                    return Lottery(user, form["type"], WebApi.Int(form, "lotteryTimes"));
            }
            return WebApi.Ret(WebApi.FAIL);
        }

        /// <summary>
        /// Takes price in gold or jewels; 1, or the error when the player holds less or the
        /// currency is neither.
        /// </summary>
        private static int Pay(User user, int buyType, int price)
        {
            if (buyType == GOLD && user.Gold >= price)
            {
                user.Gold -= price;
                return 1;
            }
            if (buyType == JEWEL && user.Jewel >= price)
            {
                user.Jewel -= price;
                return 1;
            }
            return buyType == GOLD ? WebApi.NOT_ENOUGH_GOLD : buyType == JEWEL ? WebApi.NOT_ENOUGH_JEWEL : WebApi.FAIL;
        }

        /// <summary>
        /// The static_tbl_store row with this idx, in whichever section of the store it is.
        /// </summary>
        private JsonNode StoreRow(int storeIdx)
        {
            return Rows(m_store.BaseData["static_tbl_store"]).FirstOrDefault(row => (int)row["idx"] == storeIdx);
        }

        private static IEnumerable<JsonNode> Rows(JsonNode node)
        {
            if (node is JsonArray)
            {
                return node.AsArray().SelectMany(Rows);
            }
            if (node is JsonObject && !node.AsObject().ContainsKey("idx"))
            {
                return node.AsObject().SelectMany(section => Rows(section.Value));
            }
            return new[] { node };
        }

        private void GiveRow(User user, JsonNode row)
        {
            m_store.Give(user, (int)row["itemType"], (int?)row["itemIdx"] ?? 0, (int)row["amount"]);
        }

        /// <summary>
        /// A store row bought with gold or jewels at the row's own price; no event runs, so the
        /// request names none.
        /// </summary>
        private JsonObject BuyGood(User user, NameValueCollection form)
        {
            JsonNode row = StoreRow(WebApi.Int(form, "storeIdx"));
            int buyType = WebApi.Int(form, "buyType");
            if (row == null || form["eventIdx"] != "0" || (int)row["buyType"] != buyType || (int)row["buyValue"] != WebApi.Int(form, "buyValue"))
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            int paid = Pay(user, buyType, (int)row["buyValue"]);
            if (paid != 1)
            {
                return WebApi.Ret(paid);
            }
            GiveRow(user, row);
            return WebApi.WithUser(user);
        }

        /// <summary>
        /// Gives a real-money store row (buyType 20) of this product. The real server checks the
        /// payment platform's receipt; that platform is not here, so the client's payment
        /// stand-in, which answers unpaid unless a test paid, is the check.
        /// </summary>
        private JsonObject ItemDelivery(User user, NameValueCollection form)
        {
            JsonNode row = StoreRow(WebApi.Int(form, "storeIdx"));
            if (row == null || form["eventIdx"] != "0" || (int)row["buyType"] != CREDIT || (string)row["productCode"] != form["productId"])
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            GiveRow(user, row);
            user.BillingCount++;
            return WebApi.WithUser(user);
        }

        /// <summary>
        /// The static_tbl_minipetstore rows are the inventory sizes in order: only the first size
        /// above the current one can be bought, for its cost in its buyType.
        /// </summary>
        private JsonObject ExpandMiniPet(User user, int storeIdx)
        {
            JsonNode next = m_store.BaseData["static_tbl_minipetstore"].AsArray().FirstOrDefault(row => (int)row["amount"] > user.MiniPetMax);
            if (next == null || (int)next["idx"] != storeIdx)
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            int paid = Pay(user, (int)next["buyType"], (int)next["cost"]);
            if (paid != 1)
            {
                return WebApi.Ret(paid);
            }
            user.MiniPetMax = (int)next["amount"];
            return WebApi.WithUser(user);
        }

        /// <summary>
        /// A locked slot opens for its static_tbl_minipet_unlockslotdata price.
        /// </summary>
        private JsonObject UnlockMiniPetSlot(User user, int slot)
        {
            if (slot < 0 || slot >= User.MINIPET_SLOTS || user.MiniPetSlotUnlock[slot])
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            JsonNode price = m_store.BaseData["static_tbl_minipet_unlockslotdata"][slot];
            int paid = Pay(user, (int)price["buyType"], (int)price["buyValue"]);
            if (paid != 1)
            {
                return WebApi.Ret(paid);
            }
            user.MiniPetSlotUnlock[slot] = true;
            return WebApi.WithUser(user);
        }

        /// <summary>
        /// Feeds the mini-pets idxs[1..] to idxs[0]: the materials go, their points add to its
        /// points and its level becomes the last static_tbl_minipet level those points reach. It
        /// costs the materials' lpCost in gold, which must be the cost the player was shown.
        /// </summary>
        private JsonObject UpdateMiniPet(User user, ulong[] idxs, int cost)
        {
            MiniPet[] pets = idxs.Select(idx => user.MiniPets.FirstOrDefault(m => m.Idx == idx)).ToArray();
            if (pets.Length < 2 || pets.Contains(null) || idxs.Distinct().Count() != idxs.Length)
            {
                return WebApi.Ret(WebApi.NOT_OWNED_MINIPET);
            }
            MiniPet target = pets[0];
            MiniPet[] materials = pets.Skip(1).ToArray();
            if (materials.Any(m => user.MiniPetSlot.Contains(m.Idx)))
            {
                return WebApi.Ret(WebApi.MOUNTED_MINIPET);
            }
            JsonNode table = m_store.BaseData["static_tbl_minipet"];
            if (materials.Sum(m => (int)table[m.Type]["data"][m.Level - 1]["lpCost"]) != cost)
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            int paid = Pay(user, GOLD, cost);
            if (paid != 1)
            {
                return WebApi.Ret(paid);
            }
            target.Point += materials.Sum(m => m.Point);
            target.Level = Math.Max(target.Level, table[target.Type]["data"].AsArray().Count(row => (int)row["levelPoint"] <= target.Point));
            user.MiniPets.RemoveAll(materials.Contains);
            return WebApi.WithUser(user);
        }

        /// <summary>
        /// Row 0 of static_tbl_lottery_config is the normal board ("N"), row 1 the premium one ("P").
        /// </summary>
        private JsonNode LotteryConfig(string type)
        {
            return type == "N" || type == "P" ? m_store.BaseData["static_tbl_lottery_config"][type == "P" ? 1 : 0] : null;
        }

        /// <summary>
        /// The player's board of this type, with the draws left as cnt_max. A new board, the
        /// config's item_list cells in a random order for limit_time seconds, replaces one that ran
        /// out of time or draws, or one the player buys anew (rightNowRenewBuyValue of
        /// rightNowRenewBuyType).
        /// </summary>
        private JsonObject LotteryBoardList(User user, string type, bool force)
        {
            JsonNode config = LotteryConfig(type);
            if (config == null)
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            if (force)
            {
                int paid = Pay(user, (int)config["rightNowRenewBuyType"], (int)config["rightNowRenewBuyValue"]);
                if (paid != 1)
                {
                    return WebApi.Ret(paid);
                }
            }
            LotteryBoard board;
            if (force || !user.Boards.TryGetValue(type, out board) || board.End < DateTime.UtcNow || board.Drawn.Count(drawn => drawn) >= (int)config["cnt_max"])
            {
                string[] cells = ((string)config["item_list"]).Split(',').OrderBy(cell => Random.Shared.Next()).ToArray();
                board = new LotteryBoard { Cells = cells, Drawn = new bool[cells.Length], End = DateTime.UtcNow.AddSeconds((int)config["limit_time"]) };
                user.Boards[type] = board;
            }
            JsonObject reply = WebApi.WithUser(user);
            reply["board"] = new JsonObject
            {
                ["display_type"] = (string)config["display_type"],
                ["item_list"] = string.Join(",", board.Cells.Select((cell, i) => cell + "^" + (board.Drawn[i] ? 1 : 0))),
                ["limit_time"] = (int)(board.End - DateTime.UtcNow).TotalSeconds,
                ["cnt_max"] = (int)config["cnt_max"] - board.Drawn.Count(drawn => drawn)
            };
            return reply;
        }

        /// <summary>
        /// Draws an undrawn cell of the board at random and gives it. The draw takes a key of the
        /// board's kind (silver for normal, gold for premium) when the player holds one, else
        /// buy_info's price for the draws made so far ("n^buyType^price" per draw), which must be
        /// lotteryTimes.
        /// </summary>
        private JsonObject Lottery(User user, string type, int lotteryTimes)
        {
            JsonNode config = LotteryConfig(type);
            LotteryBoard board;
            if (config == null || !user.Boards.TryGetValue(type, out board) || board.End < DateTime.UtcNow)
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            int drawn = board.Drawn.Count(d => d);
            if (lotteryTimes != drawn || drawn >= (int)config["cnt_max"])
            {
                return WebApi.Ret(WebApi.FAIL);
            }
            if (type == "P" ? user.GoldKey > 0 : user.SilverKey > 0)
            {
                user.GoldKey -= type == "P" ? 1 : 0;
                user.SilverKey -= type == "P" ? 0 : 1;
            }
            else
            {
                string[] price = ((string)config["buy_info"]).Split(',')[drawn].Split('^');
                int paid = Pay(user, int.Parse(price[1]), int.Parse(price[2]));
                if (paid != 1)
                {
                    return WebApi.Ret(paid);
                }
            }
            int[] open = Enumerable.Range(0, board.Cells.Length).Where(i => !board.Drawn[i]).ToArray();
            int cell = open[Random.Shared.Next(open.Length)];
            board.Drawn[cell] = true;
            int[] fields = board.Cells[cell].Split('^').Select(int.Parse).ToArray();
            int before = Store.Holding(user, fields[0], fields[1]);
            m_store.Give(user, fields[0], fields[1], fields[2]);
            int after = Store.Holding(user, fields[0], fields[1]);
            JsonObject result = new JsonObject
            {
                ["itemType"] = fields[0],
                ["itemIdx"] = fields[1],
                ["weaponType"] = fields[4],
                // The client takes 0 for a first acquisition.
                ["isNew"] = before == 0 ? 0 : 1,
                ["beAmount"] = before,
                ["afAmount"] = after,
                ["beLevel"] = before,
                ["afLevel"] = after
            };
            JsonObject reply = WebApi.WithUser(user);
            reply["resultData"] = new JsonArray(result);
            return reply;
        }
    }
}
