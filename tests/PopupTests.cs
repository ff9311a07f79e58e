using System;
using System.Collections;
using System.Collections.Generic;
using RobinGameServer;
using SimpleJSON;
using UnityEngine;
using Xunit;
using static TestEngine;

public class PopupTests
{
    /// <summary>
    /// Logs its hooks in the order they fire. The overridable onShow/onHide and the OnShow/OnHide
    /// events all append to calls, so a test can see that the override runs before the event. It
    /// also counts each OnUpdate in updates.
    /// </summary>
    private class TestPopup : CPopupManager.CPopupBase
    {
        public int updates;
        public List<string> calls = new List<string>();

        public TestPopup(bool back)
        {
            // After Init the window exists but is inactive until Show; the first test asserts this
            // before showing it.
            Init("Test/Popup");
            // backToClose decides whether HideTop may close this popup when it is on top.
            backToClose = back;
            OnShow += p => calls.Add("OnShow");
            OnHide += p => calls.Add("OnHide");
        }

        protected override void onShow() { calls.Add("onShow"); }
        protected override void onHide() { calls.Add("onHide"); }
        public override void OnUpdate() { updates++; }
    }

    /// <summary>
    /// Finds the child by its path under the window's transform and calls its UIButton.OnClick
    /// directly, as a tap would. A wrong path makes Find return null, and the GetComponent call on
    /// it throws.
    /// </summary>
    private static void Click(CPopupManager.CPopupBase popup, string path)
    {
        popup.m_goWindow.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    [Fact]
    public void ManagerKeepsOpenPopupsTopmostLastAndBackClosesOnlyATopThatAllowsIt()
    {
        TestEngine.Start();
        // With nothing open, HideTop has nothing to close and returns false.
        Assert.False(CPopupManager.Instance.HideTop());

        TestPopup below = new TestPopup(true);
        TestPopup top = new TestPopup(false);
        Assert.False(below.m_goWindow.activeSelf);
        // below is shown first, so top is the last one opened and the topmost.
        below.Show();
        top.Show();
        Assert.Equal(2, CPopupManager.Instance.popupCount());
        Assert.Equal(new[] { "onShow", "OnShow" }, top.calls);

        // Only the topmost popup is considered. top refuses the back key, so HideTop fails even
        // though below, under it, would allow it.
        Assert.False(CPopupManager.Instance.HideTop());
        Assert.True(top.m_goWindow.activeSelf);

        top.Hide();
        // A second Hide on a popup that is already hidden fires no hooks; calls still holds just
        // one onHide and one OnHide.
        top.Hide();
        Assert.Equal(new[] { "onShow", "OnShow", "onHide", "OnHide" }, top.calls);
        // With top gone, below is topmost and allows the back key, so HideTop closes it and the
        // count drops from 1 to 0.
        Assert.True(CPopupManager.Instance.HideTop());
        Assert.False(below.m_goWindow.activeSelf);
        Assert.Equal(0, CPopupManager.Instance.popupCount());

        // A hidden popup can be shown again, on top of the others.
        top.Show();
        // Shown again in the order top then below, so below is now topmost. HideTop closes it and
        // leaves top open with a count of 1.
        below.Show();
        Assert.True(CPopupManager.Instance.HideTop());
        Assert.Equal(1, CPopupManager.Instance.popupCount());
        Assert.True(top.m_goWindow.activeSelf);
    }

    [Fact]
    public void ManagerUpdatesOpenPopupsRunsTheirCoroutinesAndRemovesAll()
    {
        TestEngine.Start();
        TestPopup open = new TestPopup(true);
        TestPopup hidden = new TestPopup(true);
        open.Show();
        // Each frame calls OnUpdate once on every open popup: two frames give 2. A popup never
        // shown gets 0.
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.Equal(2, open.updates);
        Assert.Equal(0, hidden.updates);

        // A one-element array lets the iterator set a flag that the test reads afterwards.
        bool[] done = new bool[1];
        CPopupManager.Instance.StartCoroutine(After(0.5f, done));
        // The result of this first 20-step run is not checked. The assertion after it shows that
        // it ends before the 0.5 s wait is over, and the next 20 steps finish it.
        TestEngine.RunUntil(() => done[0], 20);
        Assert.False(done[0]);
        Assert.True(TestEngine.RunUntil(() => done[0], 20));

        // RemoveAll destroys the windows once a frame has run. The hooks still show only the show
        // calls, so no hide hooks run on this path.
        CPopupManager.Instance.RemoveAll();
        EngineHost.RunFrame();
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        // Compared with == rather than Assert.Null because Unity's overloaded == is what reports a
        // destroyed object as null.
        Assert.True(open.m_goWindow == null);
        Assert.Equal(new[] { "onShow", "OnShow" }, open.calls);
    }

    /// <summary>
    /// Waits the given seconds with WaitForSeconds, which only advances as the engine's frames
    /// pass, then raises the flag.
    /// </summary>
    private static IEnumerator After(float seconds, bool[] done)
    {
        yield return new WaitForSeconds(seconds);
        done[0] = true;
    }

    [Fact]
    public void AlertOkRunsOnSuccessAndTellsTheHideHandlersHowItClosed()
    {
        TestEngine.Start();
        List<string> seen = new List<string>();

        // CreateAlert returns an alert that is not yet shown. It is configured first and then
        // shown with its title and message.
        CAlert alert = CPopupManager.Instance.CreateAlert();
        alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
        alert.OnSuccess += a => seen.Add("success");
        // Reads CAlert.current during OnHide, so current is still set while the hide handlers run;
        // the assertion below shows it is null once the close is done.
        alert.OnHide += p => seen.Add("hide " + CAlert.current.closeReason);
        alert.Show("title", "message");
        Assert.True(alert.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.True(alert.m_goWindow.transform.Find("BtnCancel").gameObject.activeSelf);
        Assert.Equal("message", alert.m_goWindow.transform.Find("LblMessage").GetComponent<UILabel>().text);
        // OK on a yes/no alert runs OnSuccess first and then OnHide, with the reason OK.
        Click(alert, "BtnOK");
        Assert.Equal(new[] { "success", "hide " + CAlert.CLOSE_REASON.CLOSE_REASON_OK }, seen);
        Assert.Null(CAlert.current);

        seen.Clear();
        alert.Show("title", "again");
        // Cancel closes it without OnSuccess, and the reason seen is CANCEL.
        Click(alert, "BtnCancel");
        Assert.Equal(new[] { "hide " + CAlert.CLOSE_REASON.CLOSE_REASON_CANCEL }, seen);

        // A plain alert has OK only; ShowAlert shows one.
        CAlert plain = CPopupManager.Instance.ShowAlert("title", "message");
        Assert.True(plain.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.False(plain.m_goWindow.transform.Find("BtnCancel").gameObject.activeSelf);
        // The count is 1 because the earlier alert was already closed, leaving only plain open.
        Assert.Equal(1, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void PricedAlertShowsIconAndPriceAndCanStayOpenForItsHandler()
    {
        TestEngine.Start();
        CAlert alert = new CAlert();
        // In the lottery button type the plain OK is hidden and BtnOKIcon carries the icon sprite
        // and the price. The price is written with thousands separators, so 1500 shows as "1,500".
        alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_LOTTERY, "icon_key_002", 1500);
        // With this set, a success leaves the alert open for the handler to close; after the click
        // the count is still 1 until Hide.
        alert.setHandlerNotDestroy(true);
        // Extras set before Show reach OnSuccess through its argument.
        alert.setExtra("amount", 1500);
        int successes = 0;
        // Counts a success only if the extra "amount" comes back as 1500 and the never-set key
        // "type" reads as null.
        alert.OnSuccess += a => successes += (int)a.getExtra("amount") == 1500 && a.getExtra("type") == null ? 1 : 0;
        alert.Show("title", "message");

        Assert.False(alert.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.Equal("icon_key_002", alert.m_goBtnOkIcon.transform.Find("Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("1,500", alert.m_goBtnOkIcon.transform.Find("Price").GetComponent<UILabel>().text);
        Click(alert, "BtnOKIcon");
        Assert.Equal(1, successes);
        Assert.Equal(1, CPopupManager.Instance.popupCount());
        alert.Hide();
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void AutoCloseAlertWithoutButtonsClosesAfterItsDelayOnly()
    {
        TestEngine.Start();
        // An alert that closes itself after delayTime. Shown this way, neither OK nor the close
        // button is active and the back key cannot close it.
        CAlert alert = new CAlert { autoclose = true, delayTime = 0.5f };
        alert.Show("title", "message", true);
        Assert.False(alert.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.False(alert.btnClose.activeSelf);
        Assert.False(CPopupManager.Instance.HideTop());

        // 20 frames of 0.02 s make 0.4 s, short of the 0.5 s delay, so the alert must still be
        // open.
        for (int i = 0; i < 20; i++)
        {
            EngineHost.RunFrame(0.02f);
        }
        Assert.Equal(1, CPopupManager.Instance.popupCount());
        // Within 10 more steps the delay is over and the alert closes by itself. No button was
        // pressed, so closeReason stays NONE.
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 0, 10));
        Assert.Equal(CAlert.CLOSE_REASON.CLOSE_REASON_NONE, alert.closeReason);
    }

    [Fact]
    public void OneShotClickAndTweenHandlersRunOnce()
    {
        TestEngine.Start();
        GameObject go = new GameObject("Button");
        UIButton button = go.AddComponent<UIButton>();
        int every = 0;
        int once = 0;
        // The lasting handler runs on every click; the one-shot handler is dropped after its first
        // run.
        button.AddOnClick(() => every++);
        button.AddOnClickOneshot(() => once++);
        button.OnClick();
        button.OnClick();
        Assert.Equal(2, every);
        Assert.Equal(1, once);
        // A disabled button ignores OnClick, so every stays at 2.
        button.isEnabled = false;
        button.OnClick();
        Assert.Equal(2, every);

        UITweener tweener = go.AddComponent<UITweener>();
        // Disabled so the tween does not run before PlayForward starts it.
        tweener.enabled = false;
        tweener.duration = 0.5f;
        List<string> ends = new List<string>();
        tweener.AddOnFinished(() => ends.Add("end " + tweener.tweenFactor));
        tweener.AddOnFinishedOneshot(() => ends.Add("once"));
        tweener.PlayForward();
        // 0.4 s of frames is short of the 0.5 s duration, so no finish handler has run yet.
        for (int i = 0; i < 20; i++)
        {
            EngineHost.RunFrame(0.02f);
        }
        Assert.Empty(ends);
        Assert.True(TestEngine.RunUntil(() => !tweener.enabled, 10, 0));
        // The forward finish ran both handlers with tweenFactor 1. Playing in reverse finishes at
        // 0 and runs only the lasting handler, which gives "end 1", "once", "end 0".
        tweener.PlayReverse();
        Assert.True(TestEngine.RunUntil(() => !tweener.enabled, 40));
        Assert.Equal(new[] { "end 1", "once", "end 0" }, ends);
    }

    [Fact]
    public void PopupsShowTheirDataAndCloseByTheirButtonAndTheBackKeyWhenTheyAllowIt()
    {
        TestEngine.Start();
        // 3 wins and 1 loss give a win rate of 3 / (3 + 1) = 75 %, which the record popup shows as
        // "75".
        BP2NetUser.Instance.win = 3;
        BP2NetUser.Instance.lose = 1;

        CLevelUpPop levelUp = new CLevelUpPop();
        levelUp.Show("LBL_UNLOCK_VERSUS");
        CGoldPoint goldPoint = new CGoldPoint();
        goldPoint.Show(50, 7);
        CAbusing abusing = new CAbusing();
        abusing.Show();
        CBestScore bestScore = new CBestScore();
        // 12345 is shown with a thousands separator as "12,345".
        bestScore.Show(12345u);
        CPopVSRecord record = new CPopVSRecord();
        record.Show();
        CPopWorldReward reward = new CPopWorldReward();
        // 2 days, 5 hours and 7.5 minutes ahead. The extra half minute keeps the time still
        // rounding down to 05:07 while a little time passes before formatting, giving "02 Day
        // 05:07".
        reward.Show(System.DateTime.UtcNow.AddDays(2).AddHours(5).AddMinutes(7.5));

        Assert.Equal("LBL_UNLOCK_VERSUS", levelUp.m_goWindow.transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(0.5f, goldPoint.m_goWindow.transform.Find("GoldTable/Progress").GetComponent<UIProgressBar>().value, 3);
        Assert.Equal("12,345", bestScore.m_goWindow.transform.Find("LblScore").GetComponent<UILabel>().text);
        Assert.Equal("75", record.m_goWindow.transform.Find("LblRate").GetComponent<UILabel>().text);
        Assert.Equal("-", reward.m_goWindow.transform.Find("MyRank/Label").GetComponent<UILabel>().text);
        Assert.Equal("02 Day 05:07", reward.m_goWindow.transform.Find("RemainTime/Label").GetComponent<UILabel>().text);

        // Closed by the back key from the top down, except the abuse notice, which only its button closes.
        CPopupManager.CPopupBase[] byBack = { reward, record, bestScore };
        // reward, opened last, is on top. Each HideTop closes one popup, from the top down.
        foreach (CPopupManager.CPopupBase popup in byBack)
        {
            Assert.True(CPopupManager.Instance.HideTop());
            Assert.False(popup.m_goWindow.activeSelf);
        }
        // The abuse notice is now topmost and refuses the back key, which also shields the
        // level-up and gold-point popups under it.
        Assert.False(CPopupManager.Instance.HideTop());
        Click(abusing, "BtnConfirm");

        // The mini pet slot notice closes by its button only.
        CInfo_mPet_Slot info = new CInfo_mPet_Slot();
        info.Show();
        Assert.False(CPopupManager.Instance.HideTop());
        Click(info, "BGPanel/Title/BtnClose");
        // goldPoint and levelUp were below the abuse notice, so only their own buttons close them,
        // leaving nothing open.
        Click(goldPoint, "BtnConfirm");
        Click(levelUp, "Btn_Confirm");
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void ButtonLayoutPopupStartsOnTheSavedLayoutAndReturnsTheChosenOne()
    {
        TestEngine.Start();
        // The saved layout 2 corresponds to BtnTypeC, and BtnTypeA is returned as 0.
        BP2NetUser.Instance.btnLayoutType = 2;
        CPopBtnLayout popup = new CPopBtnLayout();
        List<int> chosen = new List<int>();
        popup.cb = n => chosen.Add(n);
        popup.Show();
        // The selection is checked only after a frame has run.
        EngineHost.RunFrame();
        Transform panel = popup.m_goWindow.transform.Find("BtnPanel");
        Assert.True(panel.Find("BtnTypeC/Enabled").gameObject.activeSelf);

        // Choosing A turns C's toggle and its Enabled marker off and turns A's marker on.
        panel.Find("BtnTypeA").GetComponent<UIToggle>().OnClick();
        Assert.False(panel.Find("BtnTypeC").GetComponent<UIToggle>().value);
        Assert.False(panel.Find("BtnTypeC/Enabled").gameObject.activeSelf);
        Assert.True(panel.Find("BtnTypeA/Enabled").gameObject.activeSelf);
        Click(popup, "BtnOK");
        // The second OK click does nothing more: cb got 0 once and the popup has closed.
        Click(popup, "BtnOK");
        Assert.Equal(new[] { 0 }, chosen);
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void NoticeHiddenForTodayIsSavedWhenItsBoxIsChecked()
    {
        TestEngine.Start();
        // Loaded before the notice, so CSaveData.data exists for the notice to write into.
        UniPlug.CSaveData.load();
        CNotice notice = new CNotice();
        notice.Show(3, new GameObject("WebView").AddComponent<WebViewObject>());
        EngineHost.RunFrame();
        Assert.Equal(1, CPopupManager.Instance.popupCount());

        // Clicking the toggle closes the notice and stores its index 3 as the string "3" at
        // hiddenNotice.idx[0].
        notice.m_goWindow.transform.Find("Toggle").GetComponent<UIToggle>().OnClick();
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        Assert.Equal("3", (string)UniPlug.CSaveData.data["hiddenNotice"]["idx"][0]);
    }

    /// <summary>
    /// Starts the program as a player does: the intro logs in to the server stand-in and loads the main scene,
    /// whose objects (the connecting indicator, the music, the camera, the lucky boxes' place) are built as the
    /// scene holds them.
    /// </summary>
    private static GameServer StartProgram()
    {
        // The engine is reset before the server starts and the intro logs in to it.
        TestEngine.Start();
        GameServer server = StartServer();
        CSceneManager scene = null;
        // Loading a level instead builds the main scene with TestEngine.MainScene and keeps its
        // scene manager, so the wait below can see when the first screen is up.
        EngineHost.levelLoader = level =>
        {
            scene = TestEngine.MainScene();
        };
        // Touching the intro screen is what starts the login that leads to the level load.
        Intro().OnTouchScreen();
        // Waits up to 3000 steps for the main scene to exist and show a screen.
        Assert.True(TestEngine.RunUntil(() => scene != null && scene.screen != null, 3000, 1));
        return server;
    }

    [Fact]
    public void EveryPopupOpensFromItsPrefabAndClosesByItsButtons()
    {
        // The returned server is not needed here; the program only has to be running and logged
        // in.
        StartProgram();
        // A special match, as the list of matches gives it, for its rewards' popup.
        BP2Net.Instance.specialMatchInfo = JSON.Parse("{\"openState\":0,\"latestListIdx\":0,\"list\":[{\"idx\":7,\"restTimeSecond\":100,"
            + "\"rankRewardData\":\"1^a^2^0^10,2^a^1^0^100\",\"percentRewardData\":\"10^a^13^0^1\"}]}");
        // An invitation that closes in 10 s from an empty friend, which CInvite_pop needs to be
        // built.
        BP2NetClient.RequestBattle battle = new BP2NetClient.RequestBattle { closeTime = DateTime.UtcNow.AddSeconds(10), friend = new BP2NetFriends.Friend() };
        // Each entry pairs a function that opens one popup with the paths of the buttons that must
        // close it. An empty list means the back key closes it instead.
        var popups = new List<(Func<CPopupManager.CPopupBase> open, string[] closers)>
        {
            (() => Shown(new CAbusing()), new[] { "BtnConfirm", "BtnCancel" }),
            (() => Shown(new CBuy_Extension()), new[] { "BtnCancel" }),
            (() => { CBuy_mPetSlot p = new CBuy_mPetSlot(); p.Show(null, 1); return p; }, new[] { "BtnCancel" }),
            (() => { CBuy_pop p = new CBuy_pop(); p.Show(CBuy_pop.TAB_TYPE.GOLD); return p; }, new[] { "AnchorTop/BGPanel/Title/BtnClose", "AnchorTop/BtnBack" }),
            (() => { CCongratulation p = new CCongratulation(); p.Show(2, JSON.Parse("{\"itemType\":\"1,2\",\"amount\":\"10,20\",\"itemIdx\":1}")); return p; }, new[] { "Btn_Confirm" }),
            (() => Shown(new CDayCheck()), new[] { "Btn_Confirm", "BtnOK", "BtnCancel" }),
            (() => { CExtension_Result p = new CExtension_Result(); p.Show(CExtension_Result.TAB.FAIL); return p; }, new[] { "Fail/BtnNo", "Fail/BtnYes" }),
            (() => Shown(new CExtract_Spirit()), new[] { "BtnConfirm", "BtnCancel" }),
            (() => { CGameOut p = new CGameOut(); p.Show(CGameOut.TAB.GameOut); return p; }, new[] { "BtnCancel" }),
            (() => Shown(new CGetPresent()), new[] { "Anchor_Center/Btn_Get", "Anchor_Center/BtnBack" }),
            (() => Shown(new CGiftCase(new JSONArray())), new[] { "BGPanel/Title/BtnClose" }),
            (() => { CGoldPoket p = new CGoldPoket(); p.Show(3); return p; }, new string[0]),
            (() => Shown(new CInfo_mPet_Slot()), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CInvite_Friends()), new[] { "Anchor_Top/BtnClose" }),
            (() => Shown(new CInvite_pop(battle)), new[] { "02_Info/Btn_Refuse" }),
            (() => { CLast_ResultRank p = new CLast_ResultRank(); p.Show(CLast_ResultRank.TAB.CURRENTRANK); return p; }, new[] { "BGPanel/Title/BtnClose" }),
            (() => { CLucky_Pannel p = new CLucky_Pannel(); p.Show(CLucky_Pannel.TAB.PREMIUM); return p; }, new[] { "BGPanel/Title/BtnClose" }),
            (() => { CLucky_Result p = new CLucky_Result(); p.Show(CLucky_Result.TAB.ETC, JSON.Parse("{\"itemType\":2,\"afAmount\":10,\"beAmount\":5}")); return p; }, new[] { "Btn_Confirm" }),
            (() => Shown(new CMiniPet_Upgrade_Success()), new[] { "BtnConfirm", "BtnCancel" }),
            (() => { CMount_MiniPet p = new CMount_MiniPet(); p.Show(0, ulong.MaxValue); return p; }, new[] { "AnchorBottom/BtnClose" }),
            (() => Shown(new CmPet_Guide()), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopBuyBoostItem(1, "boost", "faster")), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopBuyFirst()), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopBuyLucky(new GameObject("Caller"), 0)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopBuySpecial()), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopCoupon()), new[] { "Background/BtnClose" }),
            (() => Shown(new CPopNationSelect()), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopNickChange()), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopProfile(2, HSPCore.GetInstance().GetMemberNo().ToString())), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CPopSelectAccount(HSPCore.HSPMappingType.HSP_IDP_GOOGLEPLUS)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CSendMessage()), new[] { "BtnConfirm" }),
            (() => Shown(new CShop(null)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CSocial(CPopupManager.CPopupBase.TYPE.INTRO_MAIN)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CSocial(CPopupManager.CPopupBase.TYPE.INTRO_FRIEND)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CSpecial_Result()), new[] { "Btn_Confirm" }),
            (() => { CSpecial_Reward p = new CSpecial_Reward(); p.Show(7); return p; }, new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CUpgrade_Char(0)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CUpgrade_Pet(0)), new[] { "BGPanel/Title/BtnClose" }),
            (() => Shown(new CUpgrade_mPet()), new[] { "AnchorTop/BtnClose" }),
            (() => { CVS_2P_Present p = new CVS_2P_Present(); p.Show((ushort)1); return p; }, new[] { "Anchor_Center/Btn_Get", "Anchor_Center/BtnBack" }),
            (() => Shown(new CVS_Friends()), new[] { "BG/BtnClose", "BtnOK" }),
            (() => Shown(new CWith_Friends()), new[] { "BGPanel/Title/BtnClose" }),
        };
        foreach (var (open, closers) in popups)
        {
            CPopupManager.CPopupBase popup = open();
            // The condition is never true, so this only lets 20 steps pass for the popup to
            // settle; the result is ignored.
            TestEngine.RunUntil(() => false, 20, 1);
            string name = popup.GetType().Name;
            Assert.True(popup.m_goWindow.activeSelf, name);
            foreach (string closer in closers)
            {
                // Shown again before each closer, so every button is tested on an open window.
                popup.Show();
                Click(popup, closer);
                Assert.False(popup.m_goWindow.activeSelf, name + " " + closer);
            }
            // CGoldPoket has no closing button in the list, so HideTop must close it.
            if (closers.Length == 0)
            {
                Assert.True(CPopupManager.Instance.HideTop(), name);
            }
            // Every popup must leave the stack empty before the next one opens, or later counts
            // would be off.
            Assert.Equal(0, CPopupManager.Instance.popupCount());
        }
    }

    [Fact]
    public void LuckyDrawWithAKeyTakesTheKeyAndGivesTheBoardBackWhenTheBoxHasOpened()
    {
        GameServer server = StartProgram();
        // The server's player is changed only while holding the lock on its store.
        lock (server.store)
        {
            Me.SilverKey = 1;
            // A board of gold only, so that the draw does not give the key back.
            string[] cells = { "1^0^100^0^0", "1^0^100^0^0", "1^0^100^0^0", "1^0^100^0^0" };
            // All four cells of the normal board are gold, none drawn yet, and the board ends an
            // hour from now, so a draw cannot return the key.
            Me.Boards["N"] = new LotteryBoard { Cells = cells, Drawn = new bool[4], End = DateTime.UtcNow.AddHours(1) };
        }
        // The refresh must succeed with code 1 before the panel opens, so the client sees the key.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, code => done(code))));
        CLucky_Pannel lucky = new CLucky_Pannel();
        lucky.Show(CLucky_Pannel.TAB.NORMAL);
        // A rest count above zero shows that the panel has loaded its board.
        Assert.True(TestEngine.RunUntil(() => lucky.restCount > 0, 3000, 1));

        Click(lucky, "Btn_Lucky");
        // The draw's confirmation alert is the manager's last child; its priced OK button confirms
        // the draw.
        Transform alert = CPopupManager.Instance.transform.GetChild(CPopupManager.Instance.transform.childCount - 1);
        alert.Find("BtnOKIcon").GetComponent<UIButton>().OnClick();
        Assert.True(TestEngine.RunUntil(() => lucky.Box != null, 3000, 1));
        Assert.Equal(1, lucky.lotteryTimes);

        // The board stays while the box opens; then its close button closes it.
        Click(lucky, "BGPanel/Title/BtnClose");
        Assert.True(lucky.m_goWindow.activeSelf);
        Assert.True(TestEngine.RunUntil(() => lucky.Box == null, 3000, 1));
        // The player's data is refreshed from the server while the box opens.
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.silverKey == 0, 3000, 1));
        Click(lucky, "BGPanel/Title/BtnClose");
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    /// <summary>
    /// Shows a popup whose Show takes no arguments and returns it, so it fits in the table of
    /// openers.
    /// </summary>
    private static CPopupManager.CPopupBase Shown(CPopupManager.CPopupBase popup)
    {
        popup.Show();
        return popup;
    }
}
