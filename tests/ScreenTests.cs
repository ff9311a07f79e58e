using System;
using System.Collections.Generic;
using System.Reflection;
using RobinGameServer;
using UniPlug;
using UnityEngine;
using Xunit;
using static TestEngine;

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
        // The player outlives a test as it outlives a scene: the next test starts as the app does.
        BP2NetUser.Instance.level = 1;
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

        CSceneManager scene = TestEngine.MainScene();
        EngineHost.RunFrame();
        return scene;
    }

    /// <summary>
    /// Starts the game server stand-in and logs in from the intro's touch screen as the intro scene does, up to
    /// the main scene's first screen. A player with a name is known to the server already.
    /// </summary>
    private void Login(string nickName)
    {
        m_server = StartServer();
        if (nickName != string.Empty)
        {
            Player(HSPCore.GetInstance().GetMemberNo(), nickName);
        }
        EngineHost.levelLoader = level => m_scene = MainScene();
        Intro().OnTouchScreen();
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

    private static GameObject Child(GameObject layout, string path)
    {
        return layout.transform.Find(path).gameObject;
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
        CIntroScreen intro = Intro();
        GameObject screen = intro.gameObject;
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

    /// <summary>
    /// A play of the player ends with score, reported as the game scene reports it.
    /// </summary>
    private static void Played(uint score)
    {
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.EndPlay(score, 1, 0, new int[4], (retCode, exp, gold, jewel, freeJewel) => done(retCode))));
    }

    [Fact]
    public void WorldRankingListsTheOtherPlayersScoresInOrderAndThePlayersOwnRank()
    {
        TestEngine.Start();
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
        // The scores of the plays the server took.
        lock (m_server.store)
        {
            m_server.store.TakeScore(Player(1, "first"), 500);
            m_server.store.TakeScore(Player(3, "third"), 300);
        }
        Played(400);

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
        Click(nickname.gameObject, "BGPanel/BtnClose");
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

        // The reward of last week's grade counts each medal in its own place.
        lastRank.OnRewardPrize(1, SimpleJSON.JSON.Parse("{\"goldMedal\":1,\"silverMedal\":2,\"bronzeMedal\":3}"));
        Assert.Equal(new[] { 1, 2, 3 }, BP2NetUser.Instance.medals);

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

    [Fact]
    public void LevelUpShowsTheNewLevelsRewardsThenGoesBackWhereTheResultChose()
    {
        TestEngine.Start();
        List<object> parts = new List<object> { "Anchor_Top/Count_Level", typeof(UILabel), "Reward", "Special", "Special/ItemPack/ItemImg", typeof(UISprite),
            "Special/ItemPack/LblItem", typeof(UILabel), "Special/KeyPack", "Special_Img", "_particle" };
        for (int i = 1; i <= 4; i++)
        {
            parts.AddRange(new object[] { "Reward/Reward_Item" + i + "/Img_Item", typeof(UISprite), "Reward/Reward_Item" + i + "/Panel_Desc/Label", typeof(UILabel) });
        }
        Screen("Level_Up", typeof(CLevelUp), parts.ToArray());
        TestEngine.Layout("BP2UI/Prefabs/LevelupPop", "Btn_Confirm", typeof(UIButton), "Title", typeof(UILabel));
        Screen("GameMode", typeof(RecordingScreen));
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");

        // The play raised the player to level 2, the level that opens the versus mode.
        BP2NetUser.Instance.level = 2;
        CCarrier.Instance.isLevelUp = true;
        m_scene.DoNextScreen("Level_Up");
        CLevelUp levelUp = (CLevelUp)m_scene.screen;
        Func<string, string> text = path => levelUp.transform.Find(path).GetComponent<UILabel>().text;
        Assert.Equal("1", text("Anchor_Top/Count_Level"));
        Assert.Equal("+100", text("Reward/Reward_Item1/Panel_Desc/Label"));
        Assert.Equal("+1", text("Reward/Reward_Item2/Panel_Desc/Label"));
        Assert.Equal("FULL", text("Reward/Reward_Item3/Panel_Desc/Label"));
        Assert.Equal("+1%", text("Reward/Reward_Item4/Panel_Desc/Label"));
        Assert.Equal("LBL_JEWEL 1", text("Special/ItemPack/LblItem"));
        Assert.False(CCarrier.Instance.isLevelUp);

        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 1));
        Assert.Equal("2", text("Anchor_Top/Count_Level"));
        Assert.Equal("LBL_UNLOCK_VERSUS", CPopupManager.Instance.transform.GetChild(0).Find("Title").GetComponent<UILabel>().text);

        levelUp.SetBackToMountItem(false, true);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("GameMode(Clone)", m_scene.screen.name);
    }

    private static void MountItemLayout()
    {
        Screen("Mount_Item", typeof(CMount_Item), "Window/Scroll", typeof(UIScrollView), "Window/Scroll/Grid", typeof(UIGrid), "Desc_Default", "itemImg",
            "Btn_QuickMatching", "Btn_Start", "Btn_WithFriends");
        TestEngine.Layout("BP2UI/Prefabs/BoostItem", "", typeof(UIToggle), typeof(BoxCollider), typeof(UIButton), "Amount", typeof(UILabel),
            "Amount/Background", typeof(UISprite), "Boost", typeof(UISprite), "Boost_off", typeof(UISprite), "Lock", typeof(UISprite), "BtnBuy",
            "NameBG/LblName", typeof(UILabel));
    }

    [Fact]
    public void MountItemStartsASinglePlayForItsLarvaAndLoadsTheGame()
    {
        TestEngine.Start();
        MountItemLayout();
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");
        int larva = BP2NetUser.Instance.larva;
        CCarrier.Instance.mapDifficulty = 0;
        CMount_Item mount = (CMount_Item)m_scene.GetScreen("Mount_Item");
        mount.SetMode(CMount_Item.MODE.SINGLE_START);
        m_scene.DoNextScreen("Mount_Item");
        Assert.True(mount.Btn_Start.activeSelf);
        Assert.False(mount.Btn_QuickMatching.activeSelf);
        Assert.Equal(8, mount.grid.transform.childCount);

        string loaded = null;
        EngineHost.levelLoader = level => loaded = level;
        mount.onClick_Start();
        Assert.True(TestEngine.RunUntil(() => loaded != null, 3000, 1));
        Assert.Equal("loading", loaded);
        Assert.Equal(CCarrier.STATE.INGAME_SINGLE_PLAY, CCarrier.Instance.State());
        Assert.Equal(larva - 1, Me.Larva);
        Assert.Equal(larva - 1, BP2NetUser.Instance.larva);

        // Without the larva the mode costs, an alert and no play.
        BP2NetUser.Instance.larva = 0;
        loaded = null;
        mount.onClick_Start();
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 1, 3000, 1));
        Assert.Null(loaded);
    }

    [Fact]
    public void GameSettingSavesVolumeVibrationLanguageAndButtonLayout()
    {
        TestEngine.Start();
        string box = "Anchor_Center/01_Box_Setting/";
        List<object> parts = new List<object> { "Anchor_Center/02_Box_Layout/BtnLayout/Title", typeof(UILabel),
            "Anchor_Center/03_Box_Language/LanguageBox/Language", typeof(UIPopupList), "Anchor_Center/03_Box_Language/BtnFlagBox/Flag", typeof(UISprite),
            "Anchor_Center/05_Box_Account/Lbl_Account", typeof(UILabel), "Anchor_Center/05_Box_Account/03_Btn_GameCenter",
            "Anchor_Center/05_Box_Account/04_TweenLayer/LblDescript", typeof(UILabel) };
        foreach (string check in new[] { "01_ChkBGM", "02_ChkEGM", "03_ChkVib", "04_ChkInvite", "05_ChkLarva", "06_ChkEtc" })
        {
            parts.AddRange(new object[] { box + check, typeof(UIToggle) });
        }
        foreach (string button in new[] { "01_Btn_Google", "02_Btn_FaceBook" })
        {
            parts.AddRange(new object[] { "Anchor_Center/05_Box_Account/" + button, typeof(UIButton), "Anchor_Center/05_Box_Account/" + button + "/Btn_Title",
                typeof(UILabel), "Anchor_Center/05_Box_Account/" + button + "/Icon", typeof(UISprite) });
        }
        Screen("GameSetting", typeof(CGameSetting), parts.ToArray());
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");
        AudioSource bgm = GameObject.Find("BGM").GetComponent<AudioSource>();
        AudioSource music = GameObject.Find("Camera").GetComponent<AudioSource>();
        BP2NetUser.Instance.volumeBgm = 1f;
        BP2NetUser.Instance.volumeEffect = 0.3f;
        BP2NetUser.Instance.isVibrate = true;

        m_scene.DoNextScreen("GameSetting");
        CGameSetting setting = (CGameSetting)m_scene.screen;
        Func<string, UIToggle> toggle = check => setting.transform.Find(box + check).GetComponent<UIToggle>();
        EventDelegate.Add(toggle("01_ChkBGM").onChange, setting.OnChangeChkBoxBGM);
        EventDelegate.Add(toggle("02_ChkEGM").onChange, setting.OnChangeChkBoxEGM);
        EventDelegate.Add(toggle("03_ChkVib").onChange, setting.OnChangeChkBoxVib);
        EngineHost.RunFrame();
        Assert.True(toggle("01_ChkBGM").value);
        Assert.True(toggle("03_ChkVib").value);
        UILabel layoutTitle = setting.transform.Find("Anchor_Center/02_Box_Layout/BtnLayout/Title").GetComponent<UILabel>();
        Assert.Equal("TYPE A", layoutTitle.text);

        toggle("01_ChkBGM").OnClick();
        toggle("02_ChkEGM").OnClick();
        toggle("03_ChkVib").OnClick();
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, bgm.volume);
        setting.transform.Find("Anchor_Center/03_Box_Language/LanguageBox/Language").GetComponent<UIPopupList>().value = "日本語";
        setting.OnButtonLayoutCB(2);
        setting.OnButtonLayoutCB(-1);
        Assert.Equal("TYPE C", layoutTitle.text);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);

        // What the next start reads back.
        CSaveData.data = null;
        SimpleJSON.JSONNode saved = CSaveData.load();
        Assert.Equal(0f, saved["volumeBgm"].AsFloat);
        Assert.Equal(0f, saved["volumeEffect"].AsFloat);
        Assert.False(saved["isVibrate"].AsBool);
        Assert.Equal("ja", (string)saved["Language"]);
        Assert.Equal(2, saved["btnLayoutType"].AsInt);
    }

    [Fact]
    public void DoublePlayMatchesTwoPlayersThroughTheLiveServerAndStartsTheBattle()
    {
        TestEngine.Start();
        GameObject layout = Screen("Double_Play", typeof(CDouble_Play), "Btn_ChoiceFriend", "Message", typeof(UILabel), "Cancel", "Btn_GameStart", "Matching",
            "Loading", "_1P_CharImg", "_1P_UserImg", typeof(UISprite), "_1P_UserNick", typeof(UILabel), "_1P_UserProgress", typeof(UISlider),
            "_1P_UserLevel", typeof(UILabel), "_1P_WinningRate", typeof(UILabel), "_1P_BG", "_2Player", "_2Player_BG", "_2P_CharImg", "_2P_UserImg",
            typeof(UISprite), "_2P_UserNick", "_2P_UserProgress", typeof(UISlider), "_2P_UserLevel", typeof(UILabel), "_2P_WinningRate", typeof(UILabel),
            "_2P_BG", "Btn_Count", "Box_Count", "Title_GameStart", "Atlas", typeof(UIAtlas));
        UIAtlas atlas = Child(layout, "Atlas").GetComponent<UIAtlas>();
        atlas.spriteList.Add(new UISpriteData { name = "L_RECO", width = 632 });
        layout.GetComponent<CDouble_Play>()._1P_CharImg.atlas = atlas;
        TestEngine.Layout("BP2UI/Prefabs/VS_2P_Present", "Anchor_Center/Particle/2P_present", "Anchor_Center/Particle/SubEmitter", "Anchor_Center/Btn_Get",
            typeof(UIButton), "Anchor_Center/Item_Img", typeof(UISprite), "Anchor_Center/Reward/Product", typeof(UILabel),
            "Anchor_Center/Reward/Type_Img", typeof(UILabel), "Anchor_Center/Gift_Desc", typeof(UILabel));
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");
        Assert.True(TestEngine.RunUntil(() => BP2NetClient.Instance.m_bAutoLoginComplete == 1, 3000, 1));
        BP2NetClient second = SecondClient(OtherPlayer("rival"));

        ((CDouble_Play)m_scene.GetScreen("Double_Play")).SetMode(CDouble_Play.MODE.QUICK_MATCHING);
        m_scene.DoNextScreen("Double_Play");
        CDouble_Play play = (CDouble_Play)m_scene.screen;
        Assert.Equal("DP_LBL_VS_2P", play.Message.GetComponent<UILabel>().text);
        Assert.False(play.Btn_GameStart.isEnabled);
        second.QuickMatching(0);
        Assert.True(TestEngine.RunUntil(() => play._2Player.activeSelf, 3000, 1));
        Assert.Equal("rival", play._2P_UserNick.text);
        Assert.True(play.Btn_GameStart.isEnabled);

        string loaded = null;
        EngineHost.levelLoader = level => loaded = level;
        play.OnClick_GameStart();
        second.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) => { });
        Assert.True(TestEngine.RunUntil(() => loaded != null, 3000, 1));
        Assert.Equal("loading", loaded);
        Assert.Equal(CCarrier.STATE.INGAME_MULTI_PLAY, CCarrier.Instance.State());
    }

    [Fact]
    public void AfterASinglePlayTheMainSceneShowsItsResultAndGoesOnToTheModes()
    {
        TestEngine.Start();
        Screen("1P_ResultPop", typeof(C1P_ResultPop), "Char_Img_1P", "Level_1p", "Nick_1p", "Score_Main", typeof(UILabel), "Best_Score", typeof(UILabel),
            "Score1", typeof(UILabel), "Score2", typeof(UILabel), "Score3", typeof(UILabel), "Score4", typeof(UILabel), "Gold_Score", typeof(UILabel),
            "CurrentRank", "Gap", "Arrow", "BtnClose", "BtnAgain", "LevelBonus", typeof(UILabel), "Confirm_Blink", "Again_Blink",
            "01_Box_Amber/Box1/FlagBox/Flag", typeof(UISprite));
        TestEngine.Layout("BP2UI/Prefabs/BestScore", "LblScore", typeof(UILabel), "BtnConfirm", typeof(UIButton));
        Screen("GameMode", typeof(RecordingScreen));
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");
        Played(12345);

        // What the game scene left when its play ended (CGameSystem.OnEndPlay), then the main scene again.
        CCarrier carrier = CCarrier.Instance;
        carrier.playResult.score = 12345;
        carrier.playResult.obtainGold = 20;
        carrier.retGold = BP2NetUser.Instance.gold + 20;
        carrier.isLevelUp = false;
        carrier.isBestScore = true;
        carrier.SetState(CCarrier.STATE.UI_RESULT_SINGLE_PLAY);
        BP2NetUser.Instance.larva = 1;
        m_scene = null;
        Application.LoadLevel(CSceneManager.SCENE_NAME);
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null));
        C1P_ResultPop result = (C1P_ResultPop)m_scene.screen;
        Assert.Equal("12,345", result.Score_Main.GetComponent<UILabel>().text);
        Assert.Equal("20", result.Gold_Score.GetComponent<UILabel>().text);
        Assert.Equal(carrier.retGold, BP2NetUser.Instance.gold);
        Assert.Equal(12345, BP2NetUser.Instance.successiveBestScore);
        Assert.Equal(5, BP2NetUser.Instance.larva);
        Assert.Equal(1, CPopupManager.Instance.popupCount());
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.lastRank == 1));

        // The back key closes the best score first, then confirms the result.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("GameMode(Clone)", m_scene.screen.name);
    }

    [Fact]
    public void AfterALostVersusTheMainSceneShowsBothScoresAndAgainGoesBackToTheDuelLoadout()
    {
        TestEngine.Start();
        List<object> parts = new List<object> { "02_1P/Box1/FlagBox/Flag", typeof(UISprite), "03_2P/Box1/FlagBox/Flag", typeof(UISprite),
            "Char_Img_1P", "Char_Img_2P", "Btn_Confirm", "Btn_Again", "isPlaying", "Title", "Btn_AddFriend" };
        foreach (FieldInfo field in typeof(C2P_ResultLose).GetFields())
        {
            if (field.FieldType == typeof(UILabel))
            {
                parts.Add(field.Name);
            }
        }
        Screen("2P_ResultLose", typeof(C2P_ResultLose), parts.ToArray());
        MountItemLayout();
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");

        // What the versus play left: this player's score and gold, the rival's, and the rival met through the live server.
        CCarrier carrier = CCarrier.Instance;
        carrier.playResult.score = 1000;
        carrier.playResult.obtainGold = 5;
        carrier.playResult.otherGold = 10;
        carrier.retGold = BP2NetUser.Instance.gold + 5;
        Singleton<CGameData>.Instance.m_2P.m_nScore = 3000;
        BP2NetUser.Instance.other.nickname = "rival";
        ulong exp = BP2NetUser.Instance.exp;
        carrier.SetState(CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE);
        m_scene = null;
        Application.LoadLevel(CSceneManager.SCENE_NAME);
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null));
        C2P_ResultLose result = (C2P_ResultLose)m_scene.screen;
        Assert.Equal("1,000", result.Score_Main_1P.text);
        Assert.Equal("3,000", result.Score_Main_2P.text);
        Assert.Equal("rival", result.Nick_2p.text);
        Assert.Equal(carrier.retGold, BP2NetUser.Instance.gold);
        Assert.Equal(exp + 1000, BP2NetUser.Instance.exp);

        result.onClickBtnAgain();
        CMount_Item mount = (CMount_Item)m_scene.screen;
        Assert.Equal("Mount_Item(Clone)", mount.name);
        Assert.True(mount.Btn_QuickMatching.activeSelf);
        Assert.False(mount.Btn_Start.activeSelf);
    }

    [Fact]
    public void GameModeOpensOnlyTheModesThePlayersLevelReachesAndAPickGoesToTheLoadout()
    {
        TestEngine.Start();
        List<object> parts = new List<object> { "Dual_Blink", "God_Blink", "Maniac_Blink", "Original_Blink", "Star", "Doing" };
        foreach (string box in new[] { "01_Single/Mode_Original", "01_Single/Mode_Maniac", "01_Single/Mode_God", "02_Versus/Mode_Dual" })
        {
            parts.AddRange(new object[] { box + "/Box/Count", typeof(UILabel) });
            foreach (string item in new[] { "/EventBG/Item1", "/EventBG/Item2" })
            {
                parts.AddRange(new object[] { box + item + "/LblName", typeof(UILabel), box + item + "/LblValue", typeof(UILabel) });
            }
        }
        Screen("GameMode", typeof(CGameMode), parts.ToArray());
        MountItemLayout();
        Screen("MainMenu", typeof(RecordingScreen));
        Login("me");
        CSaveData.data["GameModeOverlayHelp"].AsBool = true;

        m_scene.DoNextScreen("GameMode");
        CGameMode mode = (CGameMode)m_scene.screen;
        Assert.Equal("x 3", mode.transform.Find("01_Single/Mode_God/Box/Count").GetComponent<UILabel>().text);
        Assert.True(mode.Star.activeSelf);

        // Level 1 opens neither the god mode (level 5) nor the duel (level 2).
        mode.onClick_God();
        mode.onClick_Dual();
        Assert.Equal(2, CPopupManager.Instance.popupCount());
        Assert.False(mode.nextPageReady);
        CPopupManager.Instance.RemoveAll();

        mode.onClick_Original();
        Assert.True(mode.Original_Blink.activeSelf);
        Assert.True(TestEngine.RunUntil(() => m_scene.screen.name == "Mount_Item(Clone)", 3000, 1));
        CMount_Item mount = (CMount_Item)m_scene.screen;
        Assert.True(mount.Btn_Start.activeSelf);
        Assert.Equal(0, CCarrier.Instance.mapDifficulty);

        // Back from the loadout to the modes, and from the modes to the menu.
        mount.OnClickBackToMain();
        Assert.Same(mode, m_scene.screen);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);
    }
}
