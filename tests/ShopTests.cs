using System;
using System.Collections.Generic;
using BP2UI;
using RobinGameServer;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// Purchases through CBuyManager against the game server stand-in, started in-process on a free port.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// This instance's own server; Hold locks its store while changing the player.
    /// </summary>
    private readonly GameServer m_server;

    public ShopTests()
    {
        TestEngine.Start();
        m_server = StartServer();

        BP2Net.Instance.ReadyLogin();
        BP2NetResponseHandler handler = BP2NetResponseHandler.Instance;
        // Each handler callback is set before its request, so the request's reply code reaches
        // done. The steps run in the order the login goes, and each must return success before the
        // next.
        Assert.Equal(1, Call<int>(done => { handler.termsAgreeReady = code => done(code); BP2Net.Instance.TermsAgree(); }));
        Assert.Equal(1, Call<int>(done => { handler.snsLoginComplete = code => done(code); BP2Net.Instance.SnsLogin(); }));
        Assert.Equal(1, Call<int>(done => { handler.gameServerWebLoginComplete = code => done(code); BP2Net.Instance.GameServerWebLogin(); }));
        Assert.True(Call<bool>(done => { handler.loadBaseDataComplete = success => done(success); BP2Net.Instance.LoadBaseData(); }));
    }

    /// <summary>
    /// Sets what the player holds on the server and has the client take it.
    /// </summary>
    private void Hold(Action<User> change)
    {
        lock (m_server.store)
        {
            change(Me);
        }
        // The refresh must return 1, so the test goes on only once the client holds the new
        // values.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, code => done(code))));
    }

    [Fact]
    public void BoostItemPaidWithGold()
    {
        Hold(user => user.Gold = 150);
        Assert.True(CBuyManager.Instance.checkEnoughAsset(CBuyManager.BUYTYPE.GOLD, 100));
        // 150 gold less the price of 100 leaves 50 and one item of index 1. The reply pairs the
        // code 1 with the type 1.
        int[] answer = Call<int[]>(done => CBuyManager.Instance.BuyBoostItem(0, 8, 1, 1, 100, (code, type) => done(new[] { code, type })));

        Assert.Equal(new[] { 1, 1 }, answer);
        Assert.Equal(50, BP2NetUser.Instance.gold);
        Assert.Equal(1, BP2NetUser.Instance.GetItemCount(1));
        // The price shown must be the store's.
        Assert.Equal(-1, Call<int>(done => CBuyManager.Instance.BuyStoreItem(0, 8, 1, 10, done)));
    }

    [Fact]
    public void LotteryDrawWithAGoldKeyThenWithJewels()
    {
        Hold(user => user.GoldKey = 1);
        // The premium board is 2*2 with four cells and allows two draws.
        JSONNode board = Call<JSONNode>(done => BP2Net.Instance.LotteryBoardList("P", false, true, (code, data) => done(data)));
        Assert.Equal("2*2", (string)board["display_type"]);
        Assert.Equal(4, ((string)board["item_list"]).Split(',').Length);
        Assert.Equal(2, board["cnt_max"].AsInt);

        // Index 0 pays with the gold key. The drawn item's afAmount must equal what the client now
        // holds of that type. The key count ends at 1 only if a gold key (type 13) was drawn,
        // since the one held was spent.
        JSONNode reply = Call<JSONNode>(done => CBuyManager.Instance.Lottery('P', 0, (code, data) => done(code == 1 ? data : null)));
        Assert.Equal("P", CBuyManager.Instance.lotteryType);
        JSONNode drawn = reply["resultData"][0];
        BP2NetUser user = BP2NetUser.Instance;
        int itemType = drawn["itemType"].AsInt;
        int holding = itemType == 1 ? user.gold : itemType == 2 ? user.jewel : user.goldKey;
        Assert.Equal(drawn["afAmount"].AsInt, holding);
        Assert.True(drawn["afAmount"].AsInt > drawn["beAmount"].AsInt);
        Assert.Equal(itemType == 13 ? 1 : 0, user.goldKey);

        // Without a key the second draw costs buy_info's second price, 20 jewels.
        Hold(player => { player.GoldKey = 0; player.Jewel = 19; });
        // 19 jewels are one short of the 20 asked for index 1, so the server answers -3.
        Assert.Equal(-3, Call<int>(done => CBuyManager.Instance.Lottery('P', 1, (code, data) => done(code))));
        Hold(player => player.Jewel = 20);
        // Index 0 needs a key and the player has none, so the answer is -1 even with 20 jewels.
        Assert.Equal(-1, Call<int>(done => CBuyManager.Instance.Lottery('P', 0, (code, data) => done(code))));
        drawn = Call<JSONNode>(done => CBuyManager.Instance.Lottery('P', 1, (code, data) => done(code == 1 ? data : null)))["resultData"][0];
        // All 20 jewels are spent, so the client holds only what the draw gave if it gave jewels,
        // and 0 otherwise.
        Assert.Equal(drawn["itemType"].AsInt == 2 ? drawn["afAmount"].AsInt : 0, user.jewel);

        // Both draws made, the next look at the board gives a new one.
        board = Call<JSONNode>(done => BP2Net.Instance.LotteryBoardList("P", false, false, (code, data) => done(data)));
        Assert.Equal(2, board["cnt_max"].AsInt);
        Assert.All(((string)board["item_list"]).Split(','), cell => Assert.EndsWith("^0", cell));
    }

    [Fact]
    public void MiniPetStorageExpandsOneSizeAtATimeFromItsPopup()
    {
        // 25 jewels: the first expansion to 20 slots costs 10 and leaves 15.
        Hold(user => user.Jewel = 25);
        CBuy_Extension popup = new CBuy_Extension();
        popup.Show();
        UIButton ok = popup.m_goWindow.transform.Find("BtnOK").GetComponent<UIButton>();

        ok.OnClick();
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.miniPetInventoryCount == 20, 3000, 1));
        Assert.Equal(15, BP2NetUser.Instance.jewel);
        // The first size shows as complete and the next as active after the purchase.
        Assert.Equal("slot_complete", popup.m_goWindow.transform.Find("ContentPanel/Slot01/ImgActive").GetComponent<UISprite>().spriteName);
        Assert.Equal("slot_active", popup.m_goWindow.transform.Find("ContentPanel/Slot02/ImgActive").GetComponent<UISprite>().spriteName);
        // A second popup opens on top of the extension popup after the purchase.
        Assert.Equal(2, CPopupManager.Instance.popupCount());

        // The next size costs 20 jewels: refused here, and by the server when asked for the same size again.
        ok.OnClick();
        // With 15 jewels the next size cannot be paid for, so the click opens one more popup
        // instead of buying.
        Assert.Equal(3, CPopupManager.Instance.popupCount());
        Assert.Equal(-1, Call<int>(done => CBuyManager.Instance.ExpandMiniPetInventory(2, code => done(code))));
        // Size 3 with 15 jewels is refused for want of jewels, and the storage stays at 20.
        Assert.Equal(-3, Call<int>(done => CBuyManager.Instance.ExpandMiniPetInventory(3, code => done(code))));
        Assert.Equal(20, BP2NetUser.Instance.miniPetInventoryCount);
    }

    [Fact]
    public void MiniPetSlotUnlocksForItsPrice()
    {
        Hold(user => user.Jewel = 10);
        Assert.False(BP2NetUser.Instance.minipetslotunlock[1]);
        // 10 jewels pay for slot 1 and leave 0.
        Assert.Equal(1, Call<int>(done => CBuyManager.Instance.openMiniPetSlot(1, code => done(code))));
        Assert.True(BP2NetUser.Instance.minipetslotunlock[1]);
        Assert.Equal(0, BP2NetUser.Instance.jewel);

        // Slot 1 is already open, so the server answers -1. Slot 2 with no jewels left gets -3.
        Assert.Equal(-1, Call<int>(done => CBuyManager.Instance.openMiniPetSlot(1, code => done(code))));
        Assert.Equal(-3, Call<int>(done => CBuyManager.Instance.openMiniPetSlot(2, code => done(code))));
    }

    [Fact]
    public void PurchaseRefusedForWantOfGold()
    {
        Hold(user => user.Gold = 50);
        // 50 gold is short of 100, so the check fails and opens an alert that is the only popup,
        // carrying the NOT_ENOUGH_GOLD message.
        Assert.False(CBuyManager.Instance.checkEnoughAsset(CBuyManager.BUYTYPE.GOLD, 100));
        Assert.Equal(1, CPopupManager.Instance.popupCount());
        Assert.Equal("NOT_ENOUGH_GOLD", CPopupManager.Instance.transform.GetChild(0).Find("LblMessage").GetComponent<UILabel>().text);

        // The server checks the balance too.
        Assert.Equal(-2, Call<int>(done => CBuyManager.Instance.BuyBoostItem(0, 8, 1, 1, 100, (code, type) => done(code))));
        Assert.Equal(50, BP2NetUser.Instance.gold);
        Assert.Equal(0, BP2NetUser.Instance.GetItemCount(1));
    }

    [Fact]
    public void RealMoneyProductStaysUnpaidUntilATestPaysIt()
    {
        // The store sells the shop's real-money rows (static_tbl_store jewel, row 5 is jewel10).
        BP2NetUser.Instance.productDictionary.Clear();
        HSPPayment.requestProductInfos(new BP2Net.onProductInfo());
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.productDictionary.ContainsKey("jewel10")));
        Assert.Equal("1", BP2NetUser.Instance.productDictionary["jewel10"].ProductCost);
        // Before MarkPaid the purchase fails and no jewels arrive.
        Assert.False(Call<bool>(done => CBuyManager.Instance.BuyPackage(0, 5, "jewel10", done)));
        Assert.Equal(0, BP2NetUser.Instance.jewel);

        HSPPayment.MarkPaid("jewel10");
        // Once paid, the purchase gives 10 jewels and counts one billing.
        Assert.True(Call<bool>(done => CBuyManager.Instance.BuyPackage(0, 5, "jewel10", done)));
        Assert.Equal(10, BP2NetUser.Instance.jewel);
        Assert.Equal(1, BP2NetUser.Instance.getTotalBillingCount());

        // One payment pays one purchase.
        Assert.False(Call<bool>(done => CBuyManager.Instance.BuyPackage(0, 5, "jewel10", done)));
        Assert.Equal(10, BP2NetUser.Instance.jewel);
    }

    [Fact]
    public void FedMiniPetLevelsUp()
    {
        Hold(user =>
        {
            // Two mini pets of the same kind for the feed, and 10 gold.
            m_server.store.Give(user, 6, 0, 1);
            m_server.store.Give(user, 6, 0, 1);
            user.Gold = 10;
        });
        // As CUpgrade_mPet asks it: the target first, the material after, their points and the material's lpCost.
        List<BP2NetUser.MiniPet> pets = BP2NetUser.Instance.miniPetInventory;
        // The material's lpCost is read from the base data's first mini-pet row.
        int cost = BP2Net.Instance.baseData["static_tbl_minipet"][0]["data"][0]["lpCost"].AsInt;
        // The callback's idx is the pet that was kept. After the feed only that pet remains, at
        // level 2, and the 10 gold held is all gone.
        ulong fed = Call<ulong>(done => CBuyManager.Instance.UpdateMiniPet(new List<int> { 0, 1 }, 2, pets[0].point + pets[1].point, cost, (retCode, idx) => done(idx)));

        Assert.Single(BP2NetUser.Instance.miniPetInventory);
        Assert.Equal(fed, BP2NetUser.Instance.miniPetInventory[0].idx);
        Assert.Equal(2, BP2NetUser.Instance.miniPetInventory[0].level);
        Assert.Equal(0, BP2NetUser.Instance.gold);
    }
}
