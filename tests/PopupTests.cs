using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestEngine;

public class PopupTests
{
    private class TestPopup : CPopupManager.CPopupBase
    {
        public int updates;
        public List<string> calls = new List<string>();

        public TestPopup(bool back)
        {
            Init("Test/Popup");
            backToClose = back;
            OnShow += p => calls.Add("OnShow");
            OnHide += p => calls.Add("OnHide");
        }

        protected override void onShow() { calls.Add("onShow"); }
        protected override void onHide() { calls.Add("onHide"); }
        public override void OnUpdate() { updates++; }
    }

    private static void Click(CPopupManager.CPopupBase popup, string path)
    {
        popup.m_goWindow.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    [Fact]
    public void ManagerKeepsOpenPopupsTopmostLastAndBackClosesOnlyATopThatAllowsIt()
    {
        TestEngine.Start();
        Assert.False(CPopupManager.Instance.HideTop());

        TestPopup below = new TestPopup(true);
        TestPopup top = new TestPopup(false);
        Assert.False(below.m_goWindow.activeSelf);
        below.Show();
        top.Show();
        Assert.Equal(2, CPopupManager.Instance.popupCount());
        Assert.Equal(new[] { "onShow", "OnShow" }, top.calls);

        Assert.False(CPopupManager.Instance.HideTop());
        Assert.True(top.m_goWindow.activeSelf);

        top.Hide();
        top.Hide();
        Assert.Equal(new[] { "onShow", "OnShow", "onHide", "OnHide" }, top.calls);
        Assert.True(CPopupManager.Instance.HideTop());
        Assert.False(below.m_goWindow.activeSelf);
        Assert.Equal(0, CPopupManager.Instance.popupCount());

        // A hidden popup can be shown again, on top of the others.
        top.Show();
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
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.Equal(2, open.updates);
        Assert.Equal(0, hidden.updates);

        bool[] done = new bool[1];
        CPopupManager.Instance.StartCoroutine(After(0.5f, done));
        TestEngine.RunUntil(() => done[0], 20);
        Assert.False(done[0]);
        Assert.True(TestEngine.RunUntil(() => done[0], 20));

        CPopupManager.Instance.RemoveAll();
        EngineHost.RunFrame();
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        Assert.True(open.m_goWindow == null);
        Assert.Equal(new[] { "onShow", "OnShow" }, open.calls);
    }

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

        CAlert alert = CPopupManager.Instance.CreateAlert();
        alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
        alert.OnSuccess += a => seen.Add("success");
        alert.OnHide += p => seen.Add("hide " + CAlert.current.closeReason);
        alert.Show("title", "message");
        Assert.True(alert.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.True(alert.m_goWindow.transform.Find("BtnCancel").gameObject.activeSelf);
        Assert.Equal("message", alert.m_goWindow.transform.Find("LblMessage").GetComponent<UILabel>().text);
        Click(alert, "BtnOK");
        Assert.Equal(new[] { "success", "hide " + CAlert.CLOSE_REASON.CLOSE_REASON_OK }, seen);
        Assert.Null(CAlert.current);

        seen.Clear();
        alert.Show("title", "again");
        Click(alert, "BtnCancel");
        Assert.Equal(new[] { "hide " + CAlert.CLOSE_REASON.CLOSE_REASON_CANCEL }, seen);

        // A plain alert has OK only; ShowAlert shows one.
        CAlert plain = CPopupManager.Instance.ShowAlert("title", "message");
        Assert.True(plain.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.False(plain.m_goWindow.transform.Find("BtnCancel").gameObject.activeSelf);
        Assert.Equal(1, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void PricedAlertShowsIconAndPriceAndCanStayOpenForItsHandler()
    {
        TestEngine.Start();
        CAlert alert = new CAlert();
        alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_LOTTERY, "icon_key_002", 1500);
        alert.setHandlerNotDestroy(true);
        alert.setExtra("amount", 1500);
        int successes = 0;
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
        CAlert alert = new CAlert { autoclose = true, delayTime = 0.5f };
        alert.Show("title", "message", true);
        Assert.False(alert.m_goWindow.transform.Find("BtnOK").gameObject.activeSelf);
        Assert.False(alert.btnClose.activeSelf);
        Assert.False(CPopupManager.Instance.HideTop());

        for (int i = 0; i < 20; i++)
        {
            EngineHost.RunFrame(0.02f);
        }
        Assert.Equal(1, CPopupManager.Instance.popupCount());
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
        button.AddOnClick(() => every++);
        button.AddOnClickOneshot(() => once++);
        button.OnClick();
        button.OnClick();
        Assert.Equal(2, every);
        Assert.Equal(1, once);
        button.isEnabled = false;
        button.OnClick();
        Assert.Equal(2, every);

        UITweener tweener = go.AddComponent<UITweener>();
        tweener.enabled = false;
        tweener.duration = 0.5f;
        List<string> ends = new List<string>();
        tweener.AddOnFinished(() => ends.Add("end " + tweener.tweenFactor));
        tweener.AddOnFinishedOneshot(() => ends.Add("once"));
        tweener.PlayForward();
        for (int i = 0; i < 20; i++)
        {
            EngineHost.RunFrame(0.02f);
        }
        Assert.Empty(ends);
        Assert.True(TestEngine.RunUntil(() => !tweener.enabled, 10, 0));
        tweener.PlayReverse();
        Assert.True(TestEngine.RunUntil(() => !tweener.enabled, 40));
        Assert.Equal(new[] { "end 1", "once", "end 0" }, ends);
    }

    [Fact]
    public void PopupsShowTheirDataAndCloseByTheirButtonAndTheBackKeyWhenTheyAllowIt()
    {
        TestEngine.Start();
        BP2NetUser.Instance.win = 3;
        BP2NetUser.Instance.lose = 1;
        TestEngine.Layout("BP2UI/Prefabs/LevelupPop", "Btn_Confirm", typeof(UIButton), "Title", typeof(UILabel));
        TestEngine.Layout("BP2UI/Prefabs/GoldPoint", "BtnConfirm", typeof(UIButton), "GoldTable/Progress", typeof(UIProgressBar), "GoldTable/PoketBox/Num", typeof(UILabel));
        TestEngine.Layout("BP2UI/Prefabs/Abusing", "BtnConfirm", typeof(UIButton));
        TestEngine.Layout("BP2UI/Prefabs/BestScore", "BtnConfirm", typeof(UIButton), "LblScore", typeof(UILabel));
        TestEngine.Layout("BP2UI/Prefabs/PopVSRecord", "BGPanel/Title/BtnClose", typeof(UIButton), "LblWin", typeof(UILabel), "LblLose", typeof(UILabel), "LblRate", typeof(UILabel));
        TestEngine.Layout("BP2UI/Prefabs/PopWorldReward", "BGPanel/Title/BtnClose", typeof(UIButton), "MyRank/Label", typeof(UILabel), "RemainTime/Label", typeof(UILabel));

        CLevelUpPop levelUp = new CLevelUpPop();
        levelUp.Show("LBL_UNLOCK_VERSUS");
        CGoldPoint goldPoint = new CGoldPoint();
        goldPoint.Show(50, 7);
        CAbusing abusing = new CAbusing();
        abusing.Show();
        CBestScore bestScore = new CBestScore();
        bestScore.Show(12345u);
        CPopVSRecord record = new CPopVSRecord();
        record.Show();
        CPopWorldReward reward = new CPopWorldReward();
        reward.Show(System.DateTime.UtcNow.AddDays(2).AddHours(5).AddMinutes(7.5));

        Assert.Equal("LBL_UNLOCK_VERSUS", levelUp.m_goWindow.transform.Find("Title").GetComponent<UILabel>().text);
        Assert.Equal(0.5f, goldPoint.m_goWindow.transform.Find("GoldTable/Progress").GetComponent<UIProgressBar>().value, 3);
        Assert.Equal("12,345", bestScore.m_goWindow.transform.Find("LblScore").GetComponent<UILabel>().text);
        Assert.Equal("75", record.m_goWindow.transform.Find("LblRate").GetComponent<UILabel>().text);
        Assert.Equal("-", reward.m_goWindow.transform.Find("MyRank/Label").GetComponent<UILabel>().text);
        Assert.Equal("02 Day 05:07", reward.m_goWindow.transform.Find("RemainTime/Label").GetComponent<UILabel>().text);

        // Closed by the back key from the top down, except the abuse notice, which only its button closes.
        CPopupManager.CPopupBase[] byBack = { reward, record, bestScore };
        foreach (CPopupManager.CPopupBase popup in byBack)
        {
            Assert.True(CPopupManager.Instance.HideTop());
            Assert.False(popup.m_goWindow.activeSelf);
        }
        Assert.False(CPopupManager.Instance.HideTop());
        Click(abusing, "BtnConfirm");

        // The mini pet slot notice finds nothing in its layout and has no way to close but its code.
        CInfo_mPet_Slot info = new CInfo_mPet_Slot();
        info.Show();
        Assert.False(CPopupManager.Instance.HideTop());
        info.Hide();
        Click(goldPoint, "BtnConfirm");
        Click(levelUp, "Btn_Confirm");
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void ButtonLayoutPopupStartsOnTheSavedLayoutAndReturnsTheChosenOne()
    {
        TestEngine.Start();
        BP2NetUser.Instance.btnLayoutType = 2;
        GameObject layout = TestEngine.Layout("BP2UI/Prefabs/PopBtnLayout", "BtnOK", typeof(UIButton));
        foreach (string name in new[] { "A", "B", "C", "D" })
        {
            TestEngine.Layout("BP2UI/Prefabs/PopBtnLayout", "BtnPanel/BtnType" + name, typeof(UIToggle), "BtnPanel/BtnType" + name + "/Enabled");
            layout.transform.Find("BtnPanel/BtnType" + name).GetComponent<UIToggle>().group = 1;
        }
        CPopBtnLayout popup = new CPopBtnLayout();
        List<int> chosen = new List<int>();
        popup.cb = n => chosen.Add(n);
        popup.Show();
        EngineHost.RunFrame();
        Transform panel = popup.m_goWindow.transform.Find("BtnPanel");
        Assert.True(panel.Find("BtnTypeC/Enabled").gameObject.activeSelf);

        panel.Find("BtnTypeA").GetComponent<UIToggle>().OnClick();
        Assert.False(panel.Find("BtnTypeC").GetComponent<UIToggle>().value);
        Assert.False(panel.Find("BtnTypeC/Enabled").gameObject.activeSelf);
        Assert.True(panel.Find("BtnTypeA/Enabled").gameObject.activeSelf);
        Click(popup, "BtnOK");
        Click(popup, "BtnOK");
        Assert.Equal(new[] { 0 }, chosen);
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void NoticeHiddenForTodayIsSavedWhenItsBoxIsChecked()
    {
        TestEngine.Start();
        UniPlug.CSaveData.load();
        TestEngine.Layout("BP2UI/Prefabs/Notice", "Toggle", typeof(UIToggle), "BGPanel/Title/BtnClose", typeof(UIButton));
        CNotice notice = new CNotice();
        notice.Show(3, new GameObject("WebView").AddComponent<WebViewObject>());
        EngineHost.RunFrame();
        Assert.Equal(1, CPopupManager.Instance.popupCount());

        notice.m_goWindow.transform.Find("Toggle").GetComponent<UIToggle>().OnClick();
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        Assert.Equal("3", (string)UniPlug.CSaveData.data["hiddenNotice"]["idx"][0]);
    }
}
