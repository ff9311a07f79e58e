using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using RobinGameServer;
using UniPlug;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus' screens, shown by name through the main scene's CSceneManager from the screen package. Each test
/// puts in the package the screens it needs, with the children their code finds (the layouts are engine
/// assets that are not here).
/// </summary>
public class ScreenTests : IDisposable
{
    private static readonly List<string> s_calls = new List<string>();
    private GameServer m_server;
    private CSceneManager m_scene;

    public void Dispose()
    {
        // The carrier and the player outlive a test as they outlive a scene: the next test starts as the app does.
        CCarrier.Instance.SetState(CCarrier.STATE.START);
        CCarrier.Instance.setLoadInfo(0, 0, 0, 0, 0, 0, 0, null);
        CCarrier.Instance.isLevelUp = CCarrier.Instance.isBestScore = false;
        BP2NetUser.Instance.level = 1;
        EngineHost.levelLoader = null;
        if (m_server != null)
        {
            m_server.Stop();
        }
    }

    /// <summary>A screen that writes down what the scene manager asks of it.</summary>
    private class RecordingScreen : CBaseScreen
    {
        public override void OnShow()
        {
            s_calls.Add("show " + name);
        }

        public override void OnHide(CBaseScreen nextscreen)
        {
            s_calls.Add("hide " + name + (gameObject.activeSelf ? " (active)" : "") + " for " + nextscreen.name + (nextscreen.gameObject.activeSelf ? " (active)" : ""));
        }

        public override void OnBackKeyReleased()
        {
            s_calls.Add("back " + name);
        }
    }

    /// <summary>
    /// The screen package's asset for name: the screen's object with the children at the paths among parts, each
    /// with the component types that follow it. A path that names a field of the screen (set in the scene)
    /// is a child the field points at, carrying the field's component type.
    /// </summary>
    private static GameObject Screen(string name, Type screen, params object[] parts)
    {
        List<object> layout = new List<object> { screen };
        foreach (object part in parts)
        {
            layout.Add(part);
            FieldInfo field = part is string ? screen.GetField((string)part) : null;
            if (field != null && field.FieldType != typeof(GameObject))
            {
                layout.Add(field.FieldType);
            }
        }
        GameObject root = TestEngine.PackageLayout("UI", "Screen/" + name, layout.ToArray());
        foreach (object part in parts)
        {
            FieldInfo field = part is string ? screen.GetField((string)part) : null;
            if (field != null)
            {
                GameObject child = root.transform.Find((string)part).gameObject;
                field.SetValue(root.GetComponent(screen), field.FieldType == typeof(GameObject) ? (object)child : child.GetComponent(field.FieldType));
            }
        }
        return root;
    }

    /// <summary>
    /// The main scene's objects as the scene holds them: the connecting indicator, the music, the camera and the scene manager,
    /// loaded after a play left the carrier in state; Start shows the first screen.
    /// </summary>
    private static CSceneManager MainScene(string nickName, CCarrier.STATE state)
    {
        BP2NetUser.Instance.nickName = nickName;
        CCarrier.Instance.SetState(state);
        return MainScene();
    }

    private static CSceneManager MainScene()
    {
        GameObject indicator = new GameObject("ConnectingIndicator");
        indicator.SetActive(false);
        CConnectingIndicator connecting = indicator.AddComponent<CConnectingIndicator>();
        connecting.Anchor_Centor = new GameObject("Anchor_Center");
        connecting.Anchor_Centor.transform.parent = indicator.transform;
        new GameObject("Background").AddComponent<UISprite>().transform.parent = connecting.Anchor_Centor.transform;
        connecting.Indicator = new GameObject("Indicator");
        indicator.SetActive(true);

        new GameObject("BGM").AddComponent<AudioSource>();
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();

        GameObject root = new GameObject("SceneManager");
        root.SetActive(false);
        CSceneManager scene = root.AddComponent<CSceneManager>();
        scene.m_cryptionKey = "test key";
        root.SetActive(true);
        EngineHost.RunFrame();
        return scene;
    }

    /// <summary>
    /// Starts the game server stand-in and logs in from the intro's touch screen as the intro scene does, up to
    /// the main scene's first screen. A player with a name is known to the server already.
    /// </summary>
    private void Login(string nickName)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        m_server = new GameServer();
        m_server.Start(port, 0);
        Environment.SetEnvironmentVariable("ROBIN_SERVER_URL", "http://127.0.0.1:" + port + "/");
        if (nickName != string.Empty)
        {
            Player(HSPCore.GetInstance().GetMemberNo(), nickName);
        }
        CCarrier.Instance.SetState(CCarrier.STATE.START);
        EngineHost.levelLoader = level => m_scene = MainScene();
        GameObject root = new GameObject("IntroSceneManager");
        root.SetActive(false);
        root.AddComponent<CIntroSceneManager>().m_cryptionKey = "test key";
        GameObject screen = new GameObject("IntroScreen");
        screen.transform.parent = root.transform;
        CIntroScreen intro = screen.AddComponent<CIntroScreen>();
        intro.m_TouchScreen = new GameObject("TouchScreen");
        root.SetActive(true);
        intro.OnTouchScreen();
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null, 3000, 1));
    }

    private User Player(long memberNo, string nickName)
    {
        lock (m_server.store)
        {
            User user = m_server.store.Create(memberNo.ToString());
            user.NickName = nickName;
            return user;
        }
    }

    private User Me
    {
        get { return m_server.store.Find(BP2NetUser.Instance.userIdx); }
    }

    private static GameObject Child(GameObject layout, string path)
    {
        return layout.transform.Find(path).gameObject;
    }

    /// <summary>
    /// Sends a request and runs frames until its callback has the answer.
    /// </summary>
    private static T Call<T>(Action<Action<T>> request)
    {
        bool called = false;
        T result = default(T);
        request(answer =>
        {
            result = answer;
            called = true;
        });
        Assert.True(TestEngine.RunUntil(() => called, 3000, 1));
        return result;
    }

    private static void NicknameLayout()
    {
        Screen("Nickname", typeof(CNickname), "01_NickBox/Input_Nick", typeof(UIInput), "03_Recommend/Input_Recommend", typeof(UIInput),
            "02_LblToolTip", typeof(UITweener), typeof(UILabel));
    }

    private static void AlertLayout()
    {
        TestEngine.Layout("BP2UI/Prefabs/Alert",
            "BGPanel/Title/Label", typeof(UILabel), "BGPanel/Title/BtnClose", typeof(UIButton), typeof(BoxCollider),
            "LblMessage", typeof(UILabel), "BtnOK", typeof(UIButton), "BtnCancel", typeof(UIButton),
            "BtnOKIcon", typeof(UIButton), "BtnOKIcon/Icon", typeof(UISprite), "BtnOKIcon/Price", typeof(UILabel));
    }

    private static void Click(GameObject parent, string path)
    {
        parent.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    [Fact]
    public void NextScreenHidesTheOldScreenBeforeShowingTheNewAndTheBackKeyReachesTheCurrentOne()
    {
        TestEngine.Start();
        s_calls.Clear();
        Screen("MainMenu", typeof(RecordingScreen));
        Screen("MyInfo", typeof(RecordingScreen));
        CSceneManager scene = MainScene("tester", CCarrier.STATE.DEFAULT);
        CBaseScreen menu = scene.screen;
        Assert.Equal(new[] { "show MainMenu(Clone)" }, s_calls);

        scene.DoNextScreen("MyInfo");
        Assert.Equal(new[] { "hide MainMenu(Clone) for MyInfo(Clone)", "show MyInfo(Clone)" }, s_calls.GetRange(1, 2));
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(scene.screen.gameObject.activeSelf);

        Assert.True(scene.DoPrevScreen());
        Assert.Same(menu, scene.screen);
        Assert.Equal("show MainMenu(Clone)", s_calls[4]);

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("back MainMenu(Clone)", s_calls[5]);

        // Removing the current screen leaves the back key nowhere to go.
        scene.RemoveScreen("MainMenu");
        EngineHost.RunFrame();
        Assert.False(menu);
        Assert.Null(scene.screen);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal(6, s_calls.Count);
    }

    [Theory]
    [InlineData("", CCarrier.STATE.UI_RESULT_SINGLE_PLAY, "Nickname")]
    [InlineData("tester", CCarrier.STATE.START, "MainMenu")]
    [InlineData("tester", CCarrier.STATE.UI_EXIT_TUTORIAL, "MainMenu")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_SINGLE_PLAY, "1P_ResultPop")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN, "2P_ResultWin")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE, "2P_ResultLose")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_SPECIAL_MATCH, "Mission_Match")]
    [InlineData("tester", CCarrier.STATE.UI_EXIT_MULTI_PLAY, "GameMode")]
    public void TheMainSceneOpensWithTheScreenThePlayLeftFor(string nickName, CCarrier.STATE state, string first)
    {
        TestEngine.Start();
        s_calls.Clear();
        Screen(first, typeof(RecordingScreen));
        MainScene(nickName, state);
        Assert.Equal(new[] { "show " + first + "(Clone)" }, s_calls);
    }

    [Fact]
    public void HiddenMenuOpensOnOneOneFourThreeAndSavesTheServerChosen()
    {
        TestEngine.Start();
        CSaveData.load();
        AlertLayout();
        GameObject root = new GameObject("IntroSceneManager");
        root.SetActive(false);
        root.AddComponent<CIntroSceneManager>().m_cryptionKey = "test key";
        GameObject screen = new GameObject("IntroScreen");
        screen.transform.parent = root.transform;
        CIntroScreen intro = screen.AddComponent<CIntroScreen>();
        intro.m_TouchScreen = new GameObject("TouchScreen");
        intro.m_TouchScreen.SetActive(false);
        CHiddenMenu hidden = screen.AddComponent<CHiddenMenu>();
        hidden.Menu = new GameObject("Menu");
        hidden.Menu.SetActive(false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject button = new GameObject(i.ToString());
            button.transform.parent = screen.transform;
            EventDelegate.Add(button.AddComponent<UIButton>().onClick, hidden.OnHiddenButton);
        }
        root.SetActive(true);

        foreach (string press in new[] { "1", "1", "4" })
        {
            Click(screen, press);
        }
        EngineHost.RunFrame();
        Assert.False(hidden.Menu.activeSelf);
        Click(screen, "3");
        EngineHost.RunFrame();
        Assert.True(hidden.Menu.activeSelf);

        Click(screen, "3");
        CSaveData.data = null;
        Assert.Equal(1, CSaveData.load()["hiddenCommand"]["server"].AsInt);
        Assert.Equal(1, CPopupManager.Instance.popupCount());

        Click(screen, "5");
        Assert.False(hidden.Menu.activeSelf);
        Assert.True(intro.m_TouchScreen.activeSelf);
    }

    [Fact]
    public void ManagementOpensTheTabAskedForAndKeepsItsFighterHiddenWhileADrawRepeats()
    {
        TestEngine.Start();
        Screen("MainMenu", typeof(RecordingScreen));
        GameObject layout = Screen("Management", typeof(CManagement), "CharacterTab", typeof(UIToggle), "PetTab", typeof(UIToggle), "MPetTab", typeof(UIToggle),
            "Fighter", "Slot1/Lock", "Slot2/Lock");
        CManagement asset = layout.GetComponent<CManagement>();
        asset.MiniPetSlotLocks = new[] { Child(layout, "Slot1/Lock"), Child(layout, "Slot2/Lock") };
        foreach (UIToggle toggle in layout.transform.GetComponentsInChildren<UIToggle>())
        {
            toggle.group = 1;
        }
        asset.CharacterTab.GetComponent<UIToggle>().value = true;
        CSceneManager scene = MainScene("tester", CCarrier.STATE.DEFAULT);

        Assert.Null(CManagement.current);
        scene.DoNextScreen("Management");
        CManagement management = CManagement.current;
        Assert.Same(scene.screen, management);
        management.Show(CManagement.TAB.PET);
        EngineHost.RunFrame();
        Assert.True(management.PetTab.GetComponent<UIToggle>().value);
        Assert.False(management.CharacterTab.GetComponent<UIToggle>().value);
        management.Show(CManagement.TAB.MPET);
        Assert.False(management.PetTab.GetComponent<UIToggle>().value);

        management.again = true;
        management.HideFighter();
        management.ShowFighter();
        Assert.False(management.Fighter.activeSelf);
        management.again = false;
        management.ShowFighter();
        Assert.True(management.Fighter.activeSelf);

        BP2NetUser.Instance.minipetslotunlock = new List<bool> { true, false };
        management.refreshMiniPetSlot();
        Assert.False(management.MiniPetSlotLocks[0].activeSelf);
        Assert.True(management.MiniPetSlotLocks[1].activeSelf);

        scene.DoNextScreen("MainMenu");
        Assert.Null(CManagement.current);
    }

    private class LogoutDone : HSPCore.HSPLogoutCB
    {
        public bool done;

        public void OnLogout(HSPResult result)
        {
            done = true;
        }
    }

    /// <summary>
    /// The platform's ranking has the scores of the players who reported them, each signed in in turn.
    /// </summary>
    private static long ReportScoreAndSignOut(int score)
    {
        long memberNo = HSPCore.GetInstance().GetMemberNo();
        HSPRanking.ReportScore(1, score);
        LogoutDone logout = new LogoutDone();
        HSPCore.GetInstance().Logout(logout);
        Assert.True(TestEngine.RunUntil(() => logout.done));
        return memberNo;
    }

    [Fact]
    public void WorldRankingListsTheOtherPlayersScoresInOrderAndThePlayersOwnRank()
    {
        TestEngine.Start();
        long first = ReportScoreAndSignOut(500);
        long third = ReportScoreAndSignOut(300);
        HSPRanking.ReportScore(1, 400);
        Screen("MainMenu", typeof(RecordingScreen));
        GameObject layout = Screen("Ranking", typeof(CRanking), "1_TopLayout/BtnWorldRank", typeof(UIToggle), "1_TopLayout/BtnLocalRank", typeof(UIToggle),
            "1_TopLayout/BtnMatchRank", typeof(UIToggle), "2_WorldRankTopLayout/RemainTime/Label", typeof(UILabel), "3_LocalRankTopLayout", "4_MatchRankTopLayout",
            "Window/MyRankPanel", typeof(RankData), "Window/MyRankPanel/UserNick", typeof(UILabel), "Window/MyRankPanel/FlagBox/Flag", typeof(UISprite),
            "Window/MyRankPanel/Rank_Box/Rank", typeof(UILabel), "Window/MyRankPanel/Rank_Box/Sprite", typeof(UISprite),
            "Window/MyRankPanel/User_Frame/Img_User", typeof(UISprite), "Window/MyRankPanel/User_Frame/Level", typeof(UILabel),
            "Window/MyRankPanel/UserExp", typeof(UILabel), "Window/Scroll View", typeof(UIScrollView), "Window/Scroll View/Grid", typeof(UIGrid),
            "Window/NotJoinPanel/Label", typeof(UILabel));
        TestEngine.Layout("BP2UI/Prefabs/RankListItem", "", typeof(UIButton), typeof(RankData), "UserNick", typeof(UILabel), "FlagBox/Flag", typeof(UISprite),
            "Rank_Box/Sprite", typeof(UISprite), "Rank_Box/Rank", typeof(UILabel), "User_Frame/Img_User", typeof(UISprite), "User_Frame/Level", typeof(UILabel),
            "UserExp", typeof(UILabel));
        Login("me");
        Player(first, "first");
        Player(third, "third");

        m_scene.DoNextScreen("Ranking");
        CRanking ranking = (CRanking)m_scene.screen;
        ranking.OnClickTappedWorldRank();
        Transform grid = ranking.transform.Find("Window/Scroll View/Grid");
        Assert.True(TestEngine.RunUntil(() => grid.childCount == 2, 3000, 1));

        Assert.Equal("first", grid.GetChild(0).Find("UserNick").GetComponent<UILabel>().text);
        Assert.Equal("rank_1", grid.GetChild(0).Find("Rank_Box/Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("third", grid.GetChild(1).Find("UserNick").GetComponent<UILabel>().text);
        Assert.Equal("300", grid.GetChild(1).Find("UserExp").GetComponent<UILabel>().text);
        Transform mine = ranking.transform.Find("Window/MyRankPanel");
        Assert.Equal(2, mine.GetComponent<RankData>().rankNum);
        Assert.Equal("400", mine.Find("UserExp").GetComponent<UILabel>().text);

        ranking.OnClickBtnClose();
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);

        // The special match screen opens on the tab of the match's open state.
        Screen("Mission_Match", typeof(CMission_Match));
        BP2Net.Instance.specialMatchInfo["openState"].AsInt = 1;
        m_scene.DoNextScreen("Ranking");
        m_scene.DoNextScreen("Mission_Match");
        Assert.Equal((CMission_Match.TAB)1, ((CMission_Match)m_scene.screen).tab);
    }

    [Fact]
    public void NicknameScreenKeepsTheNameToTheRulesAndGoesOnToTheTutorialOnceTheServerTakesIt()
    {
        TestEngine.Start();
        NicknameLayout();
        Screen("Tutorial", typeof(RecordingScreen));
        Login(string.Empty);
        CNickname nickname = (CNickname)m_scene.screen;
        UIInput input = nickname.m_inputNick;

        input.value = "ab";
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("NC_LBL_NICK_BYTE", nickname.transform.Find("02_LblToolTip").GetComponent<UILabel>().text);

        input.value = "rob";
        input.value = "rob!";
        Assert.Equal("rob", input.value);
        input.value = "robin";
        nickname.onClickBtnClose();
        Assert.True(TestEngine.RunUntil(() => m_scene.screen.name == "Tutorial(Clone)", 3000, 1));
        Assert.Equal("robin", BP2NetUser.Instance.nickName);
        Assert.False(nickname);
    }

    [Fact]
    public void LastWeeksRankingListsSixRowsAroundThePlayersOwn()
    {
        TestEngine.Start();
        BP2NetUser.Instance.nickName = "me";
        BP2NetUser.Instance.exp = 1234;
        TestEngine.Layout("BP2UI/Prefabs/Ranker", "Window/UserNick", typeof(UILabel), "Window/BG", typeof(UISprite), "Window/Rank_Box/Sprite", typeof(UISprite),
            "Window/Rank_Box/Rank", typeof(UILabel), "Window/User_Frame/Img_User", typeof(UITexture), "Window/UserExp", typeof(UILabel));
        GameObject root = new GameObject("LastRank");
        root.SetActive(false);
        CLastRank lastRank = root.AddComponent<CLastRank>();
        lastRank.Grid = new GameObject("Grid");
        lastRank.Grid.AddComponent<UIGrid>().cellHeight = 100;
        lastRank.Grid.transform.parent = root.transform;
        root.SetActive(true);
        EngineHost.RunFrame();

        Transform grid = lastRank.Grid.transform;
        Assert.Equal(7, grid.childCount);
        List<string> ranks = new List<string>();
        Transform mine = null;
        foreach (Transform row in grid)
        {
            ranks.Add(row.Find("Window/Rank_Box/Rank").GetComponent<UILabel>().text);
            if (row.Find("Window/UserNick").GetComponent<UILabel>().text == "me")
            {
                mine = row;
            }
        }
        // Sorted by rank, the player's row (rank 3) ties with a placeholder, and the list numbers 1 to 7 go by position.
        ranks.Sort();
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, ranks);
        Assert.Contains(mine.Find("Window/Rank_Box/Rank").GetComponent<UILabel>().text, new[] { "3", "4" });
        Assert.Equal("list_box_on", mine.Find("Window/BG").GetComponent<UISprite>().spriteName);
        Assert.Equal("1234", mine.Find("Window/UserExp").GetComponent<UILabel>().text);

        lastRank.onClick_Confirm();
        Assert.False(root.activeSelf);
    }

    [Fact]
    public void ShopIsCurrentWhileOpenAndShowsTheKeysTheDrawsTake()
    {
        TestEngine.Start();
        TestEngine.Layout("BP2UI/Prefabs/Shop", "SilverKey/Count", typeof(UILabel), "GoldKey/Count", typeof(UILabel));
        BP2NetUser.Instance.silverKey = 2;
        BP2NetUser.Instance.goldKey = 1;
        CShop shop = new CShop(null);
        Assert.Null(CShop.current);
        shop.Show();
        Assert.Same(shop, CShop.current);
        Assert.Equal("2", shop.m_goWindow.transform.Find("SilverKey/Count").GetComponent<UILabel>().text);

        BP2NetUser.Instance.goldKey = 3;
        CShop.current.UpdateTicketCount();
        Assert.Equal("3", shop.m_goWindow.transform.Find("GoldKey/Count").GetComponent<UILabel>().text);
        shop.Hide();
        Assert.Null(CShop.current);
    }

    [Fact]
    public void MyInfoShowsThePlayersRecordAndGoesBackToTheMenu()
    {
        TestEngine.Start();
        List<object> parts = new List<object>();
        foreach (FieldInfo field in typeof(CMyInfo).GetFields())
        {
            parts.Add(field.Name);
        }
        Screen("MyInfo", typeof(CMyInfo), parts.ToArray());
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");
        Me.Medals[0] = 2;
        Me.Exp = 250;
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, retCode => done(retCode))));

        m_scene.DoNextScreen("MyInfo");
        CMyInfo info = (CMyInfo)m_scene.screen;
        Assert.Equal("me", info.m_lblNickName.text);
        Assert.Equal("1", info.m_lblLevel.text);
        Assert.Equal(0.25f, info.m_Progress.value, 3);
        Assert.Equal("2", info.m_lblWRMy1stCnt.text);
        Assert.True(TestEngine.RunUntil(() => info.m_lblSCurRank.text == "LBL_MATCH_NODATA", 3000, 1));

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);
    }

}
