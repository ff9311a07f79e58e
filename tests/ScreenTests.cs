/*
 * Drives the main scene's menu screens the way a player would, and checks both what each screen
 * shows and what the server and the client's player hold afterwards. Each test first calls
 * TestEngine.Start. Most then call Login, which starts the game server, seeds the player in its
 * store under the store's lock, routes level loads to the main or the game scene, and taps the
 * intro's touch screen. The tests then click UIButtons found by hierarchy path and step the engine
 * with RunUntil or RunFrame until an asynchronous server reply has landed. Assertions read UI
 * labels, the client's BP2NetUser and CCarrier singletons, and the server's record through Me.
 * Static and singleton state carries over between tests, so s_calls is cleared before use and
 * Dispose puts back the player's level and language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RobinGameServer;
using UniPlug;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The menus' screens, shown by name through the main scene's CSceneManager from the screen package that the
/// login downloads (the project's prefab files under Packages/UI).
/// </summary>
public class ScreenTests : IDisposable
{
    /// <summary>
    /// Static so that RecordingScreen components, which are attached to loaded assets rather than
    /// built by a test, can write to it. It persists between the tests of the process, so the test
    /// that reads it clears it first.
    /// </summary>
    private static readonly List<string> s_calls = new List<string>();
    /// <summary>
    /// Set by Login. Tests that seed the store or read Me need Login to have run first.
    /// </summary>
    private GameServer m_server;
    /// <summary>
    /// Reassigned by the level loader each time the main scene loads. Tests set it to null before a
    /// reload so that their wait sees the new scene and not the old one.
    /// </summary>
    private CSceneManager m_scene;
    /// <summary>
    /// Stays null until a "loading" level is loaded through Login's loader, so waiting for it to
    /// become non-null is how a test sees that a play started.
    /// </summary>
    private CGameSystem m_game;

    /// <summary>
    /// xUnit calls this after each test, because the class implements IDisposable. It resets the
    /// two values tests change on the shared player singleton: the level-up test raises the level
    /// to 2, and the settings test switches the language.
    /// </summary>
    public void Dispose()
    {
        // The player outlives a test as it outlives a scene: the next test starts as the app does.
        BP2NetUser.Instance.level = 1;
        // The settings test picks Japanese and expects the save to read "ja"; setting this back to
        // "en" keeps later tests on the English keys.
        BP2NetUser.Instance.Language = "en";
    }

    /// <summary>
    /// A screen that writes down what the scene manager asks of it, for the tests of the scene manager itself: they
    /// run without a login, so without the base data and the player that the real screens show.
    /// </summary>
    private class RecordingScreen : CBaseScreen
    {
        /// <summary>
        /// The object name carries Unity's "(Clone)" suffix from instantiation, so the first show
        /// after start is recorded as "show MainMenu(Clone)".
        /// </summary>
        public override void OnShow()
        {
            s_calls.Add("show " + name);
        }

        /// <summary>
        /// Records the active state of both screens at the moment of the call. The expected entry
        /// "hide MainMenu(Clone) for MyInfo(Clone)" has no "(active)" marks, so it pins down that
        /// the old screen is already inactive and the new one not yet active when OnHide runs.
        /// </summary>
        public override void OnHide(CBaseScreen nextscreen)
        {
            s_calls.Add("hide " + name + (gameObject.activeSelf ? " (active)" : "") + " for " + nextscreen.name + (nextscreen.gameObject.activeSelf ? " (active)" : ""));
        }

        /// <summary>
        /// Lets the test tell whether an Escape press reached the current screen: the entry is
        /// "back " followed by the screen's clone name.
        /// </summary>
        public override void OnBackKeyReleased()
        {
            s_calls.Add("back " + name);
        }
    }

    /// <summary>
    /// The screen package's asset for name, a recording screen: without a login the package is not downloaded.
    /// </summary>
    private static void Recorder(string name)
    {
        // Writes an empty UI.assetBundle into the cache folder, so that CCache.bundle("UI") has a
        // file to open without the login's download. The cast to GameObject and the AddComponent
        // need Load to return an object for each screen name even from this empty file. Each call
        // rewrites the same file; the test calls it for MainMenu and MyInfo before the scene
        // starts.
        File.WriteAllBytes(Path.Combine(CCache.cachedPath(), "UI.assetBundle"), new byte[0]);
        ((GameObject)CCache.bundle("UI").Load("Screen/" + name)).AddComponent<RecordingScreen>();
    }

    /// <summary>
    /// The main scene's objects as the scene holds them: the connecting indicator, the music, the camera and the scene manager,
    /// loaded after a play left the carrier in state; Start shows the first screen.
    /// </summary>
    private static CSceneManager MainScene(string nickName, CCarrier.STATE state)
    {
        // The nickname and the carrier state are set before the scene is built, because the scene
        // manager picks its first screen from them when it starts.
        BP2NetUser.Instance.nickName = nickName;
        // Sets the carrier state the scene manager will read when it starts.
        CCarrier.Instance.SetState(state);
        // Builds the main scene once the nickname and carrier state are in place.
        return MainScene();
    }

    /// <summary>
    /// Internal so that ManagementTests can build the main scene the same way from its own level
    /// loader.
    /// </summary>
    internal static CSceneManager MainScene()
    {
        // Builds the main scene's objects; the scene manager has not picked a screen yet.
        CSceneManager scene = TestEngine.MainScene();
        // One frame is enough for the scene manager's Start to run: right after this returns, the
        // recording test already finds "show MainMenu(Clone)" in s_calls.
        EngineHost.RunFrame();
        // The scene is returned with its first screen already shown.
        return scene;
    }

    /// <summary>
    /// Starts the game server stand-in and logs in from the intro's touch screen as the intro scene does, up to
    /// the main scene's first screen and the end of what it asks the server; a play loads the game scene. A player
    /// with a name is known to the server already: has played once and was here earlier today (the day's
    /// attendance counted, the guest's sign-in prompt seen), so no popup opens on the way.
    /// </summary>
    private void Login(string nickName)
    {
        // A new server for every login; the tests seed its store through m_server and read it back
        // through Me.
        m_server = StartServer();
        // With an empty name the server gets no record for the player, and the Theory case with ""
        // expects the Nickname screen whatever state the carrier is in.
        if (nickName != string.Empty)
        {
            // Uses the member number HSPCore reports, the same one the client logs in with, so the
            // record seeded here is the one the login finds.
            User player = Player(HSPCore.GetInstance().GetMemberNo(), nickName);
            player.PlayCount = 1;
            player.AttendanceDay = DateTime.UtcNow.Date;
            // Writes client-side save data, not server data, so it sits outside the store's lock.
            // The save is needed for the value to be there when the main scene loads it.
            CSaveData.load()["last main social view"] = DateTime.Now.ToString();
            CSaveData.save();
        }
        // Application.LoadLevel goes through this loader. The level "loading" builds the game
        // scene, and any other level name builds the main scene. Several tests later replace the
        // loader with one that only records the level name, to catch a play's start without
        // building the game.
        EngineHost.levelLoader = level =>
        {
            if (level == "loading")
            {
                // Sets m_game, the field tests wait on to see a play start.
                m_game = GameScene.Create();
            }
            else
            {
                // The main scene is rebuilt and m_scene updated each time it loads, including
                // after a play ends.
                m_scene = MainScene();
            }
        };
        // Tapping the intro's touch screen starts the login, which ends by loading the main scene
        // through the loader above.
        Intro().OnTouchScreen();
        // The order of the two waits matters: m_scene stays null until the loader has run, so the
        // screen has to exist before the indicator's state means anything.
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null, 3000, 1));
        // Waits for the connecting indicator to hide, after the main scene's first screen has
        // appeared.
        Assert.True(TestEngine.RunUntil(() => !CConnectingIndicator.Instance.bShow, 3000, 1));
    }

    /// <summary>
    /// The record is created under the store's lock, but callers such as Login go on setting its
    /// fields after the lock is released. The ranking tests also use this method with member
    /// numbers 1 and 3 to add other players.
    /// </summary>
    private User Player(long memberNo, string nickName)
    {
        // Every write to the server's store in these tests is made under this lock.
        lock (m_server.store)
        {
            // Keyed by the member number as a string, the same form Login uses for the logged-in
            // player.
            User user = m_server.store.Create(memberNo.ToString());
            // Sets the name that the ranking and result screens later show for this player.
            user.NickName = nickName;
            // Returns the record so callers can set more of its fields.
            return user;
        }
    }

    /// <summary>
    /// Transform.Find follows slash-separated child names relative to the parent. A wrong path or a
    /// missing UIButton throws a NullReferenceException at the click itself, so the test fails at
    /// the step that went wrong.
    /// </summary>
    private static void Click(GameObject parent, string path)
    {
        // Calls the button's click handler directly, without simulating a touch.
        parent.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    /// <summary>
    /// The expected entries in s_calls are: 0 is the first show, 1 and 2 the hide and show for
    /// MyInfo, 4 the show after going back, and 5 the back key. Entry 3, between them, is not
    /// checked.
    /// </summary>
    [Fact]
    public void NextScreenHidesTheOldScreenBeforeShowingTheNewAndTheBackKeyReachesTheCurrentOne()
    {
        TestEngine.Start();
        // s_calls is static, so entries from an earlier run are cleared first.
        s_calls.Clear();
        // Both recorders are set before the scene starts, since the scene manager loads MainMenu
        // as soon as it starts.
        Recorder("MainMenu");
        Recorder("MyInfo");
        // With a nickname and the DEFAULT state, the scene opens on MainMenu.
        CSceneManager scene = MainScene("tester", CCarrier.STATE.DEFAULT);
        CBaseScreen menu = scene.screen;
        Assert.Equal(new[] { "show MainMenu(Clone)" }, s_calls);

        // The hide is checked before the show, so the new screen only appears after the old one
        // has been hidden.
        scene.DoNextScreen("MyInfo");
        // Entries 1 and 2 must be the hide of MainMenu for MyInfo and then the show of MyInfo.
        Assert.Equal(new[] { "hide MainMenu(Clone) for MyInfo(Clone)", "show MyInfo(Clone)" }, s_calls.GetRange(1, 2));
        // After the switch, the old screen is inactive and the new one active.
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(scene.screen.gameObject.activeSelf);

        // Going back returns the very same MainMenu instance rather than loading a new one, and
        // shows it again.
        Assert.True(scene.DoPrevScreen());
        // Assert.Same proves it is the instance held before the switch.
        Assert.Same(menu, scene.screen);
        // The show after going back is entry 4.
        Assert.Equal("show MainMenu(Clone)", s_calls[4]);

        // The key press is only seen in the following frame, hence the RunFrame.
        EngineHost.PressKey(KeyCode.Escape);
        // Runs the frame that delivers the key to the current screen.
        EngineHost.RunFrame();
        // The back key must reach MainMenu, the current screen, as entry 5.
        Assert.Equal("back MainMenu(Clone)", s_calls[5]);

        // Removing the current screen leaves the back key nowhere to go.
        scene.RemoveScreen("MainMenu");
        // Assert.False(menu) relies on Unity's truth test for objects, which is false once the
        // object is destroyed; the frame lets a deferred destroy take effect.
        EngineHost.RunFrame();
        // The removed MainMenu object must be destroyed.
        Assert.False(menu);
        // The scene manager must have no current screen left.
        Assert.Null(scene.screen);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        // Still six entries: the Escape press with no current screen added no "back" entry.
        Assert.Equal(6, s_calls.Count);

        // Asked for again, a removed screen is loaded anew.
        Assert.True(scene.DoNextScreen("MainMenu"));
        // Unity's truth test again: the new screen exists and is not destroyed.
        Assert.True(scene.screen);
        // The reloaded screen is a new instance, not the removed one.
        Assert.NotSame(menu, scene.screen);
    }

    /// <summary>
    /// Each row is a separate run. An empty name leads to the Nickname screen even after a single
    /// play. START and UI_EXIT_TUTORIAL both lead to the main menu. Each result state leads to its
    /// own result screen, and leaving a multi play leads to the mode screen.
    /// </summary>
    [Theory]
    [InlineData("", CCarrier.STATE.UI_RESULT_SINGLE_PLAY, typeof(CNickname))]
    [InlineData("tester", CCarrier.STATE.START, typeof(CMainMenu))]
    [InlineData("tester", CCarrier.STATE.UI_EXIT_TUTORIAL, typeof(CMainMenu))]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_SINGLE_PLAY, typeof(C1P_ResultPop))]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN, typeof(C2P_ResultWin))]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE, typeof(C2P_ResultLose))]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_SPECIAL_MATCH, typeof(CMission_Match))]
    [InlineData("tester", CCarrier.STATE.UI_EXIT_MULTI_PLAY, typeof(CGameMode))]
    public void TheMainSceneOpensWithTheScreenThePlayLeftFor(string nickName, CCarrier.STATE state, Type first)
    {
        TestEngine.Start();
        // The state is set before Login because Login loads the main scene, which reads the state
        // when it starts.
        CCarrier.Instance.SetState(state);
        Login(nickName);
        // The first screen must have the type given in the row.
        Assert.IsType(first, m_scene.screen);
        // It must also be active.
        Assert.True(m_scene.screen.gameObject.activeSelf);
    }

    /// <summary>
    /// Every screen is opened in turn from whichever screen is current, in the dictionary's
    /// enumeration order.
    /// </summary>
    [Fact]
    public void EveryScreenOpensByNameFromTheStart()
    {
        TestEngine.Start();
        Login("me");
        // The flag is an int, and 1 marks the client's automatic login as finished. It is awaited
        // on top of Login's waits before the screens are opened.
        Assert.True(TestEngine.RunUntil(() => BP2NetClient.Instance.m_bAutoLoginComplete == 1, 3000, 1));
        Dictionary<string, Type> screens = new Dictionary<string, Type>
        {
            { "MainMenu", typeof(CMainMenu) }, { "Nickname", typeof(CNickname) }, { "GameMode", typeof(CGameMode) },
            { "Mount_Item", typeof(CMount_Item) }, { "Management", typeof(CManagement) }, { "Friend", typeof(DayCheckID.CFriend) },
            { "Ranking", typeof(CRanking) }, { "MyInfo", typeof(CMyInfo) }, { "GameSetting", typeof(CGameSetting) },
            { "Level_Up", typeof(CLevelUp) }, { "Mission_Match", typeof(CMission_Match) }, { "Double_Play", typeof(CDouble_Play) },
            { "1P_ResultPop", typeof(C1P_ResultPop) }, { "2P_ResultWin", typeof(C2P_ResultWin) }, { "2P_ResultLose", typeof(C2P_ResultLose) },
        };
        // Each screen is opened by the name the scene manager knows it by.
        foreach (KeyValuePair<string, Type> screen in screens)
        {
            // Opens the screen from whatever screen the previous turn of the loop left current.
            m_scene.DoNextScreen(screen.Key);
            // One frame lets the newly shown screen run its start-up code.
            EngineHost.RunFrame();
            // The screen must have the type listed for its name.
            Assert.IsType(screen.Value, m_scene.screen);
            // activeInHierarchy checks that the screen's parents are active too, not only the
            // screen itself.
            Assert.True(m_scene.screen.gameObject.activeInHierarchy);
        }
    }

    /// <summary>
    /// No login or server here; the hidden menu lives on the intro screen alone. The save data is
    /// loaded first so that the menu has a document to write into.
    /// </summary>
    [Fact]
    public void HiddenMenuOpensOnOneOneFourThreeAndSavesTheServerChosen()
    {
        TestEngine.Start();
        CSaveData.load();
        // The intro scene alone is built.
        CIntroScreen intro = Intro();
        // The hidden menu's five buttons are children of the intro screen's object.
        GameObject screen = intro.gameObject;
        // The touch screen is hidden first so that the final assertion proves that button 5 is
        // what shows it again.
        intro.m_TouchScreen.SetActive(false);
        // The hidden menu component sits on the intro screen's object.
        CHiddenMenu hidden = screen.GetComponent<CHiddenMenu>();

        // The first three presses of the sequence 1, 1, 4, 3.
        foreach (string press in new[] { "1", "1", "4" })
        {
            // Presses the hidden button with that name.
            Click(screen, press);
        }
        // One frame for the menu to react to the presses.
        EngineHost.RunFrame();
        // Three presses alone leave the menu closed.
        Assert.False(hidden.Menu.activeSelf);
        // The fourth press, completing 1, 1, 4, 3.
        Click(screen, "3");
        // The menu opens on the frame after the fourth press.
        EngineHost.RunFrame();
        // The menu must now be open.
        Assert.True(hidden.Menu.activeSelf);

        // With the menu open, button 3 chooses a server rather than counting toward the sequence.
        Click(screen, "3");
        // Dropping the in-memory data forces load to read from storage, so the check proves the
        // choice was saved and not only held in memory.
        CSaveData.data = null;
        // The saved choice must read back as server 1.
        Assert.Equal(1, CSaveData.load()["hiddenCommand"]["server"].AsInt);
        // Choosing the server opens exactly one popup.
        Assert.Equal(1, CPopupManager.Instance.popupCount());

        // Button 5 closes the menu and brings back the touch screen hidden above.
        Click(screen, "5");
        Assert.False(hidden.Menu.activeSelf);
        Assert.True(intro.m_TouchScreen.activeSelf);
    }

    /// <summary>
    /// A play of the player ends with score, reported as the game scene reports it.
    /// </summary>
    private static void Played(uint score)
    {
        // Call waits for EndPlay's callback and returns its retCode; 1 is required. The other
        // values the callback receives are dropped.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.EndPlay(score, 1, 0, new int[4], (retCode, exp, gold, jewel, freeJewel) => done(retCode))));
    }

    /// <summary>
    /// Worked example: "first" has 500 and "third" has 300, and the player then plays 400, which
    /// puts the player second. The world list must show only the other two, with "first" carrying
    /// the rank_1 sprite, while the player's own panel shows rank 2 and 400.
    /// </summary>
    [Fact]
    public void WorldRankingListsTheOtherPlayersScoresInOrderAndThePlayersOwnRank()
    {
        TestEngine.Start();
        Login("me");
        // The scores of the plays the server took.
        lock (m_server.store)
        {
            // Other players' scores go straight into the store under its lock, without playing.
            m_server.store.TakeScore(Player(1, "first"), 500);
            m_server.store.TakeScore(Player(3, "third"), 300);
        }
        // The player's own score is reported through the client, as a play would report it.
        Played(400);

        // Opens the ranking screen from the main menu.
        m_scene.DoNextScreen("Ranking");
        // The ranking screen is now the current screen.
        CRanking ranking = (CRanking)m_scene.screen;
        // The rows of the list are the children of this grid.
        Transform grid = ranking.transform.Find("Window/Scroll View/Grid");
        // The country tab has no scores here; the world tab lists them.
        Click(ranking.gameObject, "1_TopLayout/BtnLocalRank");
        // The country tab must end with no rows.
        Assert.True(TestEngine.RunUntil(() => grid.childCount == 0, 3000, 1));
        // Switches to the world tab.
        Click(ranking.gameObject, "1_TopLayout/BtnWorldRank");
        // The world tab must end with the two other players' rows.
        Assert.True(TestEngine.RunUntil(() => grid.childCount == 2, 3000, 1));

        // "first" is in the top row.
        Assert.Equal("first", grid.GetChild(0).Find("UserNick").GetComponent<UILabel>().text);
        // The top row carries the rank_1 sprite.
        Assert.Equal("rank_1", grid.GetChild(0).Find("Rank_Box/Sprite").GetComponent<UISprite>().spriteName);
        // "third" is in the second row.
        Assert.Equal("third", grid.GetChild(1).Find("UserNick").GetComponent<UILabel>().text);
        // The second row shows third's score of 300.
        Assert.Equal("300", grid.GetChild(1).Find("UserExp").GetComponent<UILabel>().text);
        // The player's own rank is shown apart from the list.
        Transform mine = ranking.transform.Find("Window/MyRankPanel");
        // The player's rank is 2, between 500 and 300.
        Assert.Equal(2, mine.GetComponent<RankData>().rankNum);
        // The panel shows the player's own score of 400.
        Assert.Equal("400", mine.Find("UserExp").GetComponent<UILabel>().text);

        // Closing the ranking returns to the main menu.
        Click(ranking.gameObject, "BtnClose");
        // The current screen is the main menu again.
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);

        // The special match screen opens on the tab of the match's open state.
        BP2Net.Instance.specialMatchInfo["openState"].AsInt = 1;
        // The match screen is reached through the ranking screen here, after the client-side open
        // state was changed.
        m_scene.DoNextScreen("Ranking");
        // The match screen is opened from the ranking screen.
        m_scene.DoNextScreen("Mission_Match");
        // The tab must match the open state of 1 set above.
        Assert.Equal((CMission_Match.TAB)1, ((CMission_Match)m_scene.screen).tab);
    }

    /// <summary>
    /// The name typed into the nickname input is checked as it is typed.
    /// </summary>
    [Fact]
    public void NicknameScreenKeepsTheNameToTheRules()
    {
        TestEngine.Start();
        // An empty name makes the server not know the player, so the scene opens on the Nickname
        // screen.
        Login(string.Empty);
        // The current screen is the Nickname screen.
        CNickname nickname = (CNickname)m_scene.screen;
        // The input the name is typed into.
        UIInput input = nickname.m_inputNick;

        // "ab" is refused when confirmed with Escape. The tooltip label then holds the text key
        // NC_LBL_NICK_BYTE as it stands.
        input.value = "ab";
        // The Escape press is seen in the next frame.
        EngineHost.PressKey(KeyCode.Escape);
        // Runs the frame that takes the press.
        EngineHost.RunFrame();
        // The tooltip shows the key for a name that is too short.
        Assert.Equal("NC_LBL_NICK_BYTE", nickname.transform.Find("02_LblToolTip").GetComponent<UILabel>().text);

        // "rob" is accepted first, so that the next value has a kept value to fall back to.
        input.value = "rob";
        // "rob!" adds a character the rules refuse.
        input.value = "rob!";
        // The input falls back to the kept "rob" instead of taking "rob!".
        Assert.Equal("rob", input.value);
        // A value shorter than the kept one loses its bad characters, here and in the nickname change.
        input.value = "!";
        Assert.Equal(string.Empty, input.value);
        // The nickname-change popup gets the same check.
        CPopNickChange change = new CPopNickChange();
        // Opens the nickname-change popup.
        change.Show();
        // "rob" is kept first here too.
        change.m_inputNick.value = "rob";
        // "!" is shorter than the kept "rob" and made only of a refused character.
        change.m_inputNick.value = "!";
        // Its bad character is dropped, leaving the input empty.
        Assert.Equal(string.Empty, change.m_inputNick.value);

        // A paid change priced in gold is checked against the player's gold.
        lock (m_server.store)
        {
            // The server's base data and the player's record are changed together under the lock.
            m_server.store.BaseData["static_Change_NickName"][0]["changeType"] = 1;
            // The player's change count on the server.
            Me.NickNameChangeCount = 2;
            // Worked numbers: the player holds 10 gold, and after the change Me.Gold must be 0.
            Me.Gold = 10;
        }
        // The client's copies are set to the same values, because the client read them at login
        // and does not fetch them again here.
        BP2Net.Instance.baseData["static_Change_NickName"][0]["changeType"].AsInt = 1;
        // The change count as the client sees it.
        BP2NetUser.Instance.nickNameChangeCount = 2;
        // The gold as the client sees it.
        BP2NetUser.Instance.gold = 10;
        // A new popup, so that it reads the values just set.
        change = new CPopNickChange();
        // Opens the new popup.
        change.Show();
        // The new name, "robin".
        change.m_inputNick.value = "robin";
        // Confirms the paid change; the button is used by its name as it stands.
        Click(change.m_goWindow, "BtnChangeJewel");
        // The new name reaches the client only after the server's reply.
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.nickName == "robin", 3000, 1));
        // The server has taken the 10 gold.
        Assert.Equal(0, Me.Gold);
    }

    /// <summary>
    /// A name typed on a new player's Nickname screen and confirmed must start the tutorial's play.
    /// </summary>
    [Fact]
    public void NamingANewPlayerGoesOnToTheTutorialScreenWhichStartsTheTutorialsPlay()
    {
        TestEngine.Start();
        // An empty name opens the Nickname screen for a new player.
        Login(string.Empty);
        CNickname nickname = (CNickname)m_scene.screen;
        // The name to be given.
        nickname.m_inputNick.value = "robin";
        // The close button is what confirms the name here; the test then waits for the game scene
        // to load.
        Click(nickname.gameObject, "BGPanel/BtnClose");
        // m_game is set when the tutorial's play loads the game scene.
        Assert.True(TestEngine.RunUntil(() => m_game != null, 3000, 1));
        // The client holds the new name.
        Assert.Equal("robin", BP2NetUser.Instance.nickName);
        // Unity's truth test: the Nickname screen has been destroyed.
        Assert.False(nickname);
        // The carrier is in the tutorial's state.
        Assert.Equal(CCarrier.STATE.INGAME_TUTORIAL, CCarrier.Instance.State());
        // The game runs in tutorial mode.
        Assert.True(m_game.m_IsTutorialMode);
    }

    /// <summary>
    /// Built by hand with no login or server: the component is added while its object is inactive,
    /// so that Grid is set before Unity runs its Awake and OnEnable when the object becomes active.
    /// </summary>
    [Fact]
    public void LastWeeksRankingListsSixRowsAroundThePlayersOwn()
    {
        TestEngine.Start();
        // The name that identifies the player's own row.
        BP2NetUser.Instance.nickName = "me";
        // The score the player's row must show.
        BP2NetUser.Instance.exp = 1234;
        GameObject root = new GameObject("LastRank");
        root.SetActive(false);
        // The component under test, added while its object is inactive.
        CLastRank lastRank = root.AddComponent<CLastRank>();
        lastRank.Grid = new GameObject("Grid");
        // The grid lays out the rows the component adds.
        lastRank.Grid.AddComponent<UIGrid>().cellHeight = 100;
        lastRank.Grid.transform.parent = root.transform;
        // Activating the object runs the component's set-up now that Grid is in place.
        root.SetActive(true);
        // The frame lets Start fill the grid.
        EngineHost.RunFrame();

        // The rows are the grid's children.
        Transform grid = lastRank.Grid.transform;
        // The grid must end with seven rows.
        Assert.Equal(7, grid.childCount);
        // The rank labels of every row.
        List<string> ranks = new List<string>();
        Transform mine = null;
        // Collects each row's rank label and finds the player's row by nickname. If no row has
        // "me", mine stays null and the following Find throws.
        foreach (Transform row in grid)
        {
            // Reads the row's rank label.
            ranks.Add(row.Find("Window/Rank_Box/Rank").GetComponent<UILabel>().text);
            // The player's row is the one showing the nickname "me".
            if (row.Find("Window/UserNick").GetComponent<UILabel>().text == "me")
            {
                // Keeps the player's row for the checks that follow.
                mine = row;
            }
        }
        // Sorted by rank, the player's row (rank 3) ties with a placeholder, and the list numbers 1 to 7 go by position.
        ranks.Sort();
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, ranks);
        // Either label is accepted for the player's row, because the player ties at rank 3.
        Assert.Contains(mine.Find("Window/Rank_Box/Rank").GetComponent<UILabel>().text, new[] { "3", "4" });
        // The player's row alone is expected to use the highlighted background sprite.
        Assert.Equal("list_box_on", mine.Find("Window/BG").GetComponent<UISprite>().spriteName);
        // The player's row shows the exp set above.
        Assert.Equal("1234", mine.Find("Window/UserExp").GetComponent<UILabel>().text);

        // The reward of last week's grade counts each medal in its own place.
        lastRank.OnRewardPrize(1, SimpleJSON.JSON.Parse("{\"goldMedal\":1,\"silverMedal\":2,\"bronzeMedal\":3}"));
        // The client's medals come out in the order gold, silver, bronze, taken from the reply's
        // three fields: 1, 2, 3.
        Assert.Equal(new[] { 1, 2, 3 }, BP2NetUser.Instance.medals);

        // Confirming hides the component's object.
        lastRank.onClick_Confirm();
        Assert.False(root.activeSelf);
    }

    /// <summary>
    /// Worked numbers: the player starts with 150 gold and 5 jewels. The card costs 100 gold (150
    /// to 50), the larva costs the 5 jewels (5 to 0), and after the key's draw the server's gold
    /// reads 150 again.
    /// </summary>
    [Fact]
    public void ShopFromTheMainMenuSellsCardsAndLarvaAndDrawsWithAKey()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        lock (m_server.store)
        {
            // The resources are set on the server first.
            Me.Gold = 150;
            Me.Jewel = 5;
            Me.SilverKey = 1;
            Me.GoldKey = 2;
        }
        // RefreshUserData brings the resources set on the server to the client, as the shop reads
        // the client's values.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, code => done(code))));
        CMainMenu menu = (CMainMenu)m_scene.screen;
        // No shop is open before the button.
        Assert.Null(CShop.current);
        // Opens the shop from the main menu.
        Click(menu.gameObject, "BtnShop");
        // The shop that just opened.
        CShop shop = CShop.current;
        // Reads a label inside the shop's window.
        Func<string, string> text = path => shop.m_goWindow.transform.Find(path).GetComponent<UILabel>().text;
        // The newest popup is the last child of the popup manager, so top() always gives the popup
        // opened most recently.
        Func<Transform> top = () => CPopupManager.Instance.transform.GetChild(CPopupManager.Instance.transform.childCount - 1);
        // The silver key count shows the server's value of 1.
        Assert.Equal("1", text("SilverKey/Count"));
        // The gold key count shows the server's value of 2.
        Assert.Equal("2", text("GoldKey/Count"));

        // The lucky offer, RECO's card, takes RECO to its last level for 100 gold; the main menu shows the level.
        Click(shop.m_goWindow, "BtnBuyLucky");
        // The offers popup is kept for the close at the end.
        Transform offers = top();
        // Its first offer is RECO's card.
        offers.Find("Scroll View/Grid").GetChild(0).GetComponent<UIButton>().OnClick();
        // Confirms the purchase in the popup that opened.
        Click(top().gameObject, "BtnOKIcon");
        // The menu's level label changes once the purchase has gone through the server.
        Assert.True(TestEngine.RunUntil(() => menu.CharLevel.GetComponent<UILabel>().text == "2", 3000, 1));
        // The card raised the first character to level 2 on the server.
        Assert.Equal(2, Me.Characters[0]);
        // The server took 100 gold, from 150 to 50.
        Assert.Equal(50, Me.Gold);
        // The client shows the same 50 gold.
        Assert.Equal(50, BP2NetUser.Instance.gold);
        // The newest popup here is the purchase's result, closed first; the offers popup is closed
        // after it.
        Click(top().gameObject, "BtnOK");
        // Closes the offers popup.
        Click(offers.gameObject, "BGPanel/Title/BtnClose");

        // At its last level the card is not for sale.
        Click(shop.m_goWindow, "BtnBuyLucky");
        // The offers popup opened again.
        offers = top();
        // Picks the same card again, now at its last level.
        offers.Find("Scroll View/Grid").GetChild(0).GetComponent<UIButton>().OnClick();
        // Instead of a purchase, the newest popup shows this message key.
        Assert.Equal("LBL_NOT_BUY_REASON_MAXLEVEL", top().Find("LblMessage").GetComponent<UILabel>().text);
        // Closes the message.
        Click(top().gameObject, "BtnOK");
        // Closes the offers popup.
        Click(offers.gameObject, "BGPanel/Title/BtnClose");

        // The store's larva for jewels.
        Click(shop.m_goWindow, "BtnStore");
        // The store popup is kept for its close at the end.
        Transform store = top();
        // The larva items are the children of this grid.
        Transform larva = store.Find("LarvaScroll/Grid");
        // The store fills its larva list only after a server reply, so the test waits for the two
        // items.
        Assert.True(TestEngine.RunUntil(() => larva.childCount == 2, 3000, 1));
        // Buys the first larva item.
        Click(larva.GetChild(0).gameObject, "Btn_Buy");
        // The client's larva reaches 10.
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.larva == 10, 3000, 1));
        // The server's larva is 10 too.
        Assert.Equal(10, Me.Larva);
        // The 5 jewels are spent.
        Assert.Equal(0, Me.Jewel);
        // Closes the purchase's result popup.
        Click(top().gameObject, "BtnOK");
        // Closes the store.
        Click(store.gameObject, "AnchorTop/BGPanel/Title/BtnClose");

        // The normal board (of gold only here, so the draw does not give the key back) takes the silver key; once
        // it is closed the shop shows what is left.
        lock (m_server.store)
        {
            // The board's four cells are given as they stand.
            string[] cells = { "1^0^100^0^0", "1^0^100^0^0", "1^0^100^0^0", "1^0^100^0^0" };
            // The board keyed "N" has four cells, none drawn, and ends an hour after now.
            Me.Boards["N"] = new LotteryBoard { Cells = cells, Drawn = new bool[4], End = DateTime.UtcNow.AddHours(1) };
        }
        // Opens the normal board's draw.
        Click(shop.m_goWindow, "BtnNormalLucky");
        // The draw panel that just opened.
        CLucky_Pannel lucky = CLucky_Pannel.current;
        // restCount is awaited before the draw because it is filled from the server.
        Assert.True(TestEngine.RunUntil(() => lucky.restCount > 0, 3000, 1));
        // Starts the draw with the key.
        Click(lucky.m_goWindow, "Btn_Lucky");
        // Confirms the draw.
        Click(top().gameObject, "BtnOKIcon");
        // The draw is over once one draw is counted and Lucky is false.
        Assert.True(TestEngine.RunUntil(() => lucky.lotteryTimes == 1 && !lucky.Lucky, 3000, 1));
        // Closing the panel lets the shop show what is left.
        Click(lucky.m_goWindow, "BGPanel/Title/BtnClose");
        // The shop's silver key count is 0 after closing the panel.
        Assert.Equal("0", text("SilverKey/Count"));
        // The server has taken the key.
        Assert.Equal(0, Me.SilverKey);
        // The server's gold is 150, up from 50.
        Assert.Equal(150, Me.Gold);

        // Closing the shop leaves no shop and no popup open.
        Click(shop.m_goWindow, "BGPanel/Title/BtnClose");
        // No shop remains after closing.
        Assert.Null(CShop.current);
        // No popup remains either.
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void MyInfoShowsThePlayersRecordAndGoesBackToTheMenu()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // The medal count on the server, which the first-place label must show.
        Me.Medals[0] = 2;
        // The exp on the server, which sets the level bar.
        Me.Exp = 250;
        // RefreshUserData pulls the medal and exp just set on the server, before the screen reads
        // them.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, retCode => done(retCode))));

        // Opens the player's info screen from the main menu.
        Click(m_scene.screen.gameObject, "BtnMyInfo");
        // The info screen is now current.
        CMyInfo info = (CMyInfo)m_scene.screen;
        // The player's name.
        Assert.Equal("me", info.m_lblNickName.text);
        // The player is at level 1.
        Assert.Equal("1", info.m_lblLevel.text);
        // With 250 exp at level 1, the bar must stand at a quarter, compared to three decimal
        // places.
        Assert.Equal(0.25f, info.m_Progress.value, 3);
        // The first-place count shows the 2 medals set on the server.
        Assert.Equal("2", info.m_lblWRMy1stCnt.text);
        // The pet label expected for this player.
        Assert.Equal("KINIRO", info.m_lblPetName.text);
        // The special-match rank label is filled from a later server reply, so it is awaited;
        // without match data it shows LBL_MATCH_NODATA.
        Assert.True(TestEngine.RunUntil(() => info.m_lblSCurRank.text == "LBL_MATCH_NODATA", 3000, 1));

        // Both the back key and the screen's Btn_Back return to the main menu.
        EngineHost.PressKey(KeyCode.Escape);
        // The press is seen in the next frame.
        EngineHost.RunFrame();
        // The back key returned to the main menu.
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);
        // Opens the info screen again.
        Click(m_scene.screen.gameObject, "BtnMyInfo");
        // This time the screen's own back button.
        Click(m_scene.screen.gameObject, "Btn_Back");
        // Btn_Back also returned to the main menu.
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);
    }

    [Fact]
    public void LevelUpShowsTheNewLevelsRewardsThenGoesBackWhereTheResultChose()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");

        // The play raised the player to level 2, the level that opens the versus mode.
        BP2NetUser.Instance.level = 2;
        // Marks that a level-up is pending, as a play would leave it.
        CCarrier.Instance.isLevelUp = true;
        // The level-up screen opens from the main menu.
        m_scene.DoNextScreen("Level_Up");
        // The level-up screen is now current.
        CLevelUp levelUp = (CLevelUp)m_scene.screen;
        // Reads a label inside the level-up screen.
        Func<string, string> text = path => levelUp.transform.Find(path).GetComponent<UILabel>().text;
        // The screen first shows level 1, with the rewards listed under it.
        Assert.Equal("1", text("Anchor_Top/Count_Level"));
        // The first reward label.
        Assert.Equal("+100", text("Reward/Reward_Item1/Panel_Desc/Label"));
        // The second reward label.
        Assert.Equal("+1", text("Reward/Reward_Item2/Panel_Desc/Label"));
        // The third reward label.
        Assert.Equal("FULL", text("Reward/Reward_Item3/Panel_Desc/Label"));
        // The fourth reward label.
        Assert.Equal("+1%", text("Reward/Reward_Item4/Panel_Desc/Label"));
        // The special item pack's label.
        Assert.Equal("LBL_JEWEL 1", text("Special/ItemPack/LblItem"));
        // The pending flag is cleared as soon as the screen opens.
        Assert.False(CCarrier.Instance.isLevelUp);

        // A popup then appears, with the level label at 2, announcing the versus mode.
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 1));
        // The level label has moved to 2.
        Assert.Equal("2", text("Anchor_Top/Count_Level"));
        // The popup's title announces the versus mode.
        Assert.Equal("LBL_UNLOCK_VERSUS", CPopupManager.Instance.transform.GetChild(0).Find("Title").GetComponent<UILabel>().text);

        // The arguments are passed as they stand.
        levelUp.SetBackToMountItem(false, true);
        // First Escape press.
        EngineHost.PressKey(KeyCode.Escape);
        // The press is seen in the next frame.
        EngineHost.RunFrame();
        // Second Escape press.
        EngineHost.PressKey(KeyCode.Escape);
        // Both presses with their frames are needed; only where they end is checked.
        EngineHost.RunFrame();
        // The two presses end on the mode screen.
        Assert.Equal("GameMode(Clone)", m_scene.screen.name);
    }


    [Fact]
    public void MountItemStartsASinglePlayForItsLarvaAndLoadsTheGame()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // The larva before the play, to compare after it.
        int larva = BP2NetUser.Instance.larva;
        // The god mode.
        CCarrier.Instance.mapDifficulty = 2;
        // GetScreen returns the screen instance without showing it, so that its mode is set before
        // DoNextScreen shows it.
        CMount_Item mount = (CMount_Item)m_scene.GetScreen("Mount_Item");
        // The single-play mode, set before the screen is shown.
        mount.SetMode(CMount_Item.MODE.SINGLE_START);
        // Shows the loadout screen.
        m_scene.DoNextScreen("Mount_Item");
        // The single-play start button is shown.
        Assert.True(mount.Btn_Start.activeSelf);
        // The quick-matching button is hidden.
        Assert.False(mount.Btn_QuickMatching.activeSelf);
        // The loadout's grid holds 8 items.
        Assert.Equal(8, mount.grid.transform.childCount);

        // Without the larva the mode costs, an alert and no play.
        string loaded = null;
        // The loader only records the level name, so a start is caught without building the game
        // scene.
        EngineHost.levelLoader = level => loaded = level;
        // No larva at all on the client.
        BP2NetUser.Instance.larva = 0;
        // Tries to start with no larva.
        Click(mount.gameObject, "Btn_Start");
        // An alert popup appears.
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 1, 3000, 1));
        // No level was loaded.
        Assert.Null(loaded);
        // Removes the alert before the second try.
        CPopupManager.Instance.RemoveAll();

        // Restores the client's larva.
        BP2NetUser.Instance.larva = larva;
        // Tries again with the larva back.
        Click(mount.gameObject, "Btn_Start");
        // This time a level is loaded.
        Assert.True(TestEngine.RunUntil(() => loaded != null, 3000, 1));
        // The level loaded is the game's "loading" level.
        Assert.Equal("loading", loaded);
        // The carrier is in the single play's state.
        Assert.Equal(CCarrier.STATE.INGAME_SINGLE_PLAY, CCarrier.Instance.State());
        // With mapDifficulty 2, the play takes 3 larva on the server.
        Assert.Equal(larva - 3, Me.Larva);
        // The client's larva drops by the same 3.
        Assert.Equal(larva - 3, BP2NetUser.Instance.larva);
    }

    [Fact]
    public void GameSettingSavesVolumeVibrationLanguageAndButtonLayout()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Path prefix shared by the settings toggles.
        string box = "Anchor_Center/01_Box_Setting/";
        // Logs in as a player the server already knows.
        Login("me");
        // The BGM object's audio source.
        AudioSource bgm = GameObject.Find("BGM").GetComponent<AudioSource>();
        // The camera's audio source.
        AudioSource music = GameObject.Find("Camera").GetComponent<AudioSource>();
        // Music volume on.
        BP2NetUser.Instance.volumeBgm = 1f;
        // Effect volume on.
        BP2NetUser.Instance.volumeEffect = 0.3f;
        // Vibration on.
        BP2NetUser.Instance.isVibrate = true;

        // Opens the settings screen from the main menu.
        Click(m_scene.screen.gameObject, "BtnGameSetting");
        // The settings screen is now current.
        CGameSetting setting = (CGameSetting)m_scene.screen;
        // Finds a settings toggle by its name.
        Func<string, UIToggle> toggle = check => setting.transform.Find(box + check).GetComponent<UIToggle>();
        // One frame for the screen to set its toggles from the values above.
        EngineHost.RunFrame();
        // The music toggle is on.
        Assert.True(toggle("01_ChkBGM").value);
        // The vibration toggle is on.
        Assert.True(toggle("03_ChkVib").value);
        // The button-layout title.
        UILabel layoutTitle = setting.transform.Find("Anchor_Center/02_Box_Layout/BtnLayout/Title").GetComponent<UILabel>();
        // The layout starts as TYPE A.
        Assert.Equal("TYPE A", layoutTitle.text);

        // Each toggle is clicked once, turning music, effects and vibration off.
        toggle("01_ChkBGM").OnClick();
        // Turns effects off.
        toggle("02_ChkEGM").OnClick();
        // Turns vibration off.
        toggle("03_ChkVib").OnClick();
        // The camera's audio source is silent.
        Assert.Equal(0f, music.volume);
        // The BGM audio source is silent.
        Assert.Equal(0f, bgm.volume);
        // Picks Japanese in the language list.
        setting.transform.Find("Anchor_Center/03_Box_Language/LanguageBox/Language").GetComponent<UIPopupList>().value = "日本語";
        // Worked case: layout 2 is picked and then -1 is passed. The title reads TYPE C and the
        // save holds 2, so -1 leaves the choice as it was.
        setting.OnButtonLayoutCB(2);
        // The -1 that must leave the choice at 2.
        setting.OnButtonLayoutCB(-1);
        // The layout title is TYPE C.
        Assert.Equal("TYPE C", layoutTitle.text);
        // Leaving with Escape returns to the main menu; the values are then read back from
        // storage.
        EngineHost.PressKey(KeyCode.Escape);
        // The press is seen in the next frame.
        EngineHost.RunFrame();
        // The screen left to the main menu.
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);

        // What the next start reads back.
        CSaveData.data = null;
        // Reads the save back from storage, since the in-memory data was dropped.
        SimpleJSON.JSONNode saved = CSaveData.load();
        // Music volume is saved as 0.
        Assert.Equal(0f, saved["volumeBgm"].AsFloat);
        // Effect volume is saved as 0.
        Assert.Equal(0f, saved["volumeEffect"].AsFloat);
        // Vibration is saved as off.
        Assert.False(saved["isVibrate"].AsBool);
        // The Japanese choice is saved as "ja".
        Assert.Equal("ja", (string)saved["Language"]);
        // The layout is saved as 2.
        Assert.Equal(2, saved["btnLayoutType"].AsInt);
    }

    [Fact]
    public void DoublePlayMatchesTwoPlayersThroughTheLiveServerAndStartsTheBattle()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // Matching needs the client's automatic login to have finished.
        Assert.True(TestEngine.RunUntil(() => BP2NetClient.Instance.m_bAutoLoginComplete == 1, 3000, 1));
        // A second client, logged in as "rival", to be matched against.
        BP2NetClient second = SecondClient(OtherPlayer("rival"));

        ((CDouble_Play)m_scene.GetScreen("Double_Play")).SetMode(CDouble_Play.MODE.QUICK_MATCHING);
        // Shows the double-play screen, its mode set just before.
        m_scene.DoNextScreen("Double_Play");
        // The double-play screen is now current.
        CDouble_Play play = (CDouble_Play)m_scene.screen;
        // The screen shows its versus message.
        Assert.Equal("DP_LBL_VS_2P", play.Message.GetComponent<UILabel>().text);
        // Start stays disabled until a rival is matched.
        Assert.False(play.Btn_GameStart.isEnabled);

        // Cancelled (the server's answer to a later request tells it has the cancel), the player is matched with no one.
        Click(play.gameObject, "Matching/Cancel");
        // Set once the friend-state answer arrives.
        bool answered = false;
        // The handler stays subscribed for the rest of the test; with |= a later packet of another
        // kind cannot clear the flag.
        BP2NetClient.Instance.pktManager.onParsed += id => answered |= id == CPacketIDs.AN_FRIEND_STATE;
        // Sends a request whose answer marks that the server has the cancel.
        BP2NetClient.Instance.FriendState();
        // Waits for that answer.
        Assert.True(TestEngine.RunUntil(() => answered, 3000, 1));
        // The rival starts matching after the cancel.
        second.QuickMatching(0);
        // The condition never holds, so this only steps the engine for a fixed span for the
        // rival's matching to play out; the result is ignored.
        TestEngine.RunUntil(() => false, 30, 1);
        // The player was matched with no one.
        Assert.False(play._2Player.activeSelf);

        // Matching again, the player meets the one waiting.
        play.OnClick_Matching();
        // The player meets the rival, who is waiting.
        Assert.True(TestEngine.RunUntil(() => play._2Player.activeSelf, 3000, 1));
        // The rival's name is shown.
        Assert.Equal("rival", play._2P_UserNick.text);
        // Start is now enabled.
        Assert.True(play.Btn_GameStart.isEnabled);

        // Holds the name of a level load, if one happens.
        string loaded = null;
        // Records the load instead of building the game scene.
        EngineHost.levelLoader = level => loaded = level;
        // The player starts the battle.
        Click(play.gameObject, "Btn_GameStart");
        // The rival's client starts too; its callback is ignored, and the test then waits for the
        // player's level load.
        second.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) => { });
        // The battle's level is loaded.
        Assert.True(TestEngine.RunUntil(() => loaded != null, 3000, 1));
        // The level loaded is the game's "loading" level.
        Assert.Equal("loading", loaded);
        // The carrier is in the multi play's state.
        Assert.Equal(CCarrier.STATE.INGAME_MULTI_PLAY, CCarrier.Instance.State());
    }

    [Fact]
    public void AfterASinglePlayTheMainSceneShowsItsResultAndGoesOnToTheModes()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // Reports the play's score of 12345 to the server.
        Played(12345);

        // What the game scene left when its play ended (CGameSystem.OnEndPlay), then the main scene again.
        CCarrier carrier = CCarrier.Instance;
        // The play's score.
        carrier.playResult.score = 12345;
        // The gold the play earned.
        carrier.playResult.obtainGold = 20;
        // The gold the client should end with, 20 above its current gold.
        carrier.retGold = BP2NetUser.Instance.gold + 20;
        // No level-up this time.
        carrier.isLevelUp = false;
        // The score was a best score.
        carrier.isBestScore = true;
        // The state that opens the single play's result.
        carrier.SetState(CCarrier.STATE.UI_RESULT_SINGLE_PLAY);
        // Worked number: the client's larva is set to 1 before the reload, and the result screen
        // is expected to leave it at 5.
        BP2NetUser.Instance.larva = 1;
        // Cleared so that the wait below sees the reloaded scene.
        m_scene = null;
        // The load goes through Login's loader, which builds a new main scene.
        Application.LoadLevel(CSceneManager.SCENE_NAME);
        // Waits for the new scene's first screen.
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null));
        // The single play's result screen opened.
        C1P_ResultPop result = (C1P_ResultPop)m_scene.screen;
        // The score shows with a thousands separator.
        Assert.Equal("12,345", result.Score_Main.GetComponent<UILabel>().text);
        // The gold earned.
        Assert.Equal("20", result.Gold_Score.GetComponent<UILabel>().text);
        // The client's gold is the gold the carrier carried.
        Assert.Equal(carrier.retGold, BP2NetUser.Instance.gold);
        // The best score is kept.
        Assert.Equal(12345, BP2NetUser.Instance.successiveBestScore);
        // The larva went from 1 to 5.
        Assert.Equal(5, BP2NetUser.Instance.larva);
        // One popup is open.
        Assert.Equal(1, CPopupManager.Instance.popupCount());
        // The last rank is filled from a later server reply, hence the wait.
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.lastRank == 1));

        // The back key closes the best score first, then confirms the result.
        EngineHost.PressKey(KeyCode.Escape);
        // The press is seen in the next frame.
        EngineHost.RunFrame();
        // The first press closed the popup.
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        // Second Escape press.
        EngineHost.PressKey(KeyCode.Escape);
        // The press is seen in the next frame.
        EngineHost.RunFrame();
        // The second press leads on to the mode screen.
        Assert.Equal("GameMode(Clone)", m_scene.screen.name);
    }

    [Fact]
    public void AfterALostVersusTheMainSceneShowsBothScoresAndAgainGoesBackToTheDuelLoadout()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");

        // What the versus play left: this player's score and gold, the rival's, and the rival met through the live server.
        CCarrier carrier = CCarrier.Instance;
        // The player's score.
        carrier.playResult.score = 1000;
        // The gold the player earned.
        carrier.playResult.obtainGold = 5;
        // The rival's gold.
        carrier.playResult.otherGold = 10;
        // The gold the client should end with, 5 above its current gold.
        carrier.retGold = BP2NetUser.Instance.gold + 5;
        // The rival's score is read from the game data's second player, not from the carrier.
        Singleton<CGameData>.Instance.m_2P.m_nScore = 3000;
        // The rival's name.
        BP2NetUser.Instance.other.nickname = "rival";
        // The exp before the result, to compare after it.
        ulong exp = BP2NetUser.Instance.exp;
        // The state that opens the lost versus' result.
        carrier.SetState(CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE);
        // Cleared so that the wait below sees the reloaded scene.
        m_scene = null;
        // The load goes through Login's loader, which builds a new main scene.
        Application.LoadLevel(CSceneManager.SCENE_NAME);
        // Waits for the new scene's first screen.
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null));
        // The lost versus' result screen opened.
        C2P_ResultLose result = (C2P_ResultLose)m_scene.screen;
        // The player's score with a thousands separator.
        Assert.Equal("1,000", result.Score_Main_1P.text);
        // The rival's score with a thousands separator.
        Assert.Equal("3,000", result.Score_Main_2P.text);
        // The rival's name.
        Assert.Equal("rival", result.Nick_2p.text);
        // The client's gold is the gold the carrier carried.
        Assert.Equal(carrier.retGold, BP2NetUser.Instance.gold);
        // The exp grows by the player's score of 1000.
        Assert.Equal(exp + 1000, BP2NetUser.Instance.exp);

        // Asks to play again.
        Click(result.gameObject, "Btn_Again");
        // The screen is now the loadout.
        CMount_Item mount = (CMount_Item)m_scene.screen;
        // It is the loadout screen by name.
        Assert.Equal("Mount_Item(Clone)", mount.name);
        // The loadout is set for matching, not for a single start.
        Assert.True(mount.Btn_QuickMatching.activeSelf);
        // The single-play start button is hidden.
        Assert.False(mount.Btn_Start.activeSelf);
    }

    [Fact]
    public void AfterAWonVersusTheRivalsScoreDrainsOneStepATickOnceThePopupsClose()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // The carrier carries the versus result into the main scene.
        CCarrier carrier = CCarrier.Instance;
        // The player's winning score.
        carrier.playResult.score = 12000;
        // The rival's score.
        carrier.playResult.otherScore = 10000;
        // The state that opens the won versus' result.
        carrier.SetState(CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN);
        // Cleared so that the wait below sees the reloaded scene.
        m_scene = null;
        // The load goes through Login's loader, which builds a new main scene.
        Application.LoadLevel(CSceneManager.SCENE_NAME);
        // Waits for the new scene's first screen.
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null));
        // The won versus' result screen opened.
        C2P_ResultWin result = (C2P_ResultWin)m_scene.screen;
        // The rival's score starts at 10,000.
        Assert.Equal("10,000", result.Score_Main_2P.text);
        // Steps a fixed span; the condition never holds. The rival's score must not move while the
        // present popup is open.
        TestEngine.RunUntil(() => false, 120);
        // Still 10,000 while the popup is open.
        Assert.Equal("10,000", result.Score_Main_2P.text);

        // Taking the present closes the only popup and lets the rival's score start to drain.
        Click(CPopupManager.Instance.transform.Find("VS_2P_Present(Clone)").gameObject, "Anchor_Center/Btn_Get");
        // No popup remains.
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        // The rival's score starts to move.
        Assert.True(TestEngine.RunUntil(() => result.Score_Main_2P.text != "10,000", 120));
        // Steps a fixed span after the first change.
        TestEngine.RunUntil(() => false, 3);
        // Three steps after the first change, the rival's score must read 9,900.
        Assert.Equal("9,900", result.Score_Main_2P.text);

        // A rival's score under a hundred drains to zero, and a lead under a hundred counts up to the score.
        carrier.playResult.score = 120;
        // The rival's score.
        carrier.playResult.otherScore = 50;
        // The state that opens the won versus' result again.
        carrier.SetState(CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN);
        // Cleared so that the wait below sees the reloaded scene.
        m_scene = null;
        // The load goes through Login's loader, which builds a new main scene.
        Application.LoadLevel(CSceneManager.SCENE_NAME);
        // Waits for the new scene's first screen.
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null));
        // The new result screen.
        result = (C2P_ResultWin)m_scene.screen;
        // Takes the present so that the drain starts.
        Click(CPopupManager.Instance.transform.Find("VS_2P_Present(Clone)").gameObject, "Anchor_Center/Btn_Get");
        // The rival's 50 drains to 0.
        Assert.True(TestEngine.RunUntil(() => result.Score_Main_2P.text == "0", 600));
        // The win effect appears.
        Assert.True(TestEngine.RunUntil(() => result.Win_Effect.activeSelf, 600));
        // Then it hides again.
        Assert.True(TestEngine.RunUntil(() => !result.Win_Effect.activeSelf, 600));
        // The player's label ends at the full 120.
        Assert.Equal("120", result.Score_Main_1P.text);
    }

    [Fact]
    public void SpecialMatchIsJoinedWithABoughtTicketThatItsPlayTakesAndThePlayIsRankedInItsResult()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // Set on the loaded save data before the mode screen is opened, as the management test
        // also does.
        CSaveData.data["GameModeOverlayHelp"].AsBool = true;
        lock (m_server.store)
        {
            // Worked number: 5 jewels, the price of one ticket, so the purchase leaves 0.
            Me.Jewel = 5;
            // A rival's 500 in the first match, keyed by the rival's Idx, so the result's ranking
            // has a second row.
            m_server.store.SpecialMatches[0].Scores[Player(1, "rival").Idx] = 500;
        }
        // RefreshUserData brings the jewels to the client.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, code => done(code))));
        // The parent of every open popup.
        Transform popups = CPopupManager.Instance.transform;

        // Opens the mode screen from the main menu.
        Click(m_scene.screen.gameObject, "BtnChallengeMode");
        // The mode screen is now current.
        CGameMode mode = (CGameMode)m_scene.screen;
        // Waits for the mode screen's Doing object to appear before the special match is picked.
        Assert.True(TestEngine.RunUntil(() => mode.Doing.activeSelf, 3000, 1));
        // Picks the special match.
        Click(mode.gameObject, "03_SpecialMatch");
        // The match screen is now current.
        CMission_Match match = (CMission_Match)m_scene.screen;
        // It opens on the OPEN tab.
        Assert.Equal(CMission_Match.TAB.OPEN, match.tab);
        // Its title.
        Assert.Equal("SPECIAL MATCH", match.LblTitle.text);
        // No ticket yet.
        Assert.Equal("0", match.LblTicket.text);
        // Its rewards: three ranks, then two percentages under their header.
        Click(match.gameObject, "BtnReward");
        // The rewards list has six children.
        Assert.Equal(6, popups.Find("Special_Reward(Clone)/3_ScrollLayer/Scroll View").childCount);
        // Clears the rewards popup.
        CPopupManager.Instance.RemoveAll();

        // Without a ticket the way in is the store, which sells one for 5 jewels.
        Click(match.gameObject, "Btn_Start");
        // The store popup that opened.
        Transform store = popups.Find("Buy_pop(Clone)");
        // Its button for the match's ticket.
        UIButton buy = store.Find("AnchorTop/SpecialMatch/Btn_Buy").GetComponent<UIButton>();
        // The buy button is clicked only once it has a handler; the test waits for one to be
        // added.
        Assert.True(TestEngine.RunUntil(() => buy.onClick.Count > 0, 3000, 1));
        // Buys the ticket.
        buy.OnClick();
        // Confirms the purchase.
        Click(popups.Find("Alert(Clone)").gameObject, "BtnOKIcon");
        // The client holds the ticket.
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.specialMatchTicket == 1, 3000, 1));
        // The server holds the ticket.
        Assert.Equal(1, Me.SpecialMatchTicket);
        // The 5 jewels are spent.
        Assert.Equal(0, Me.Jewel);
        // Closes the store.
        Click(store.gameObject, "AnchorTop/BGPanel/Title/BtnClose");
        // The match screen shows the ticket.
        Assert.Equal("1", match.LblTicket.text);
        // Clears any popup left open.
        CPopupManager.Instance.RemoveAll();

        // Holding the ticket, the player joins the match, and the loadout starts its play for the ticket.
        Click(match.gameObject, "Btn_Start");
        // Joining leads to the loadout.
        Assert.True(TestEngine.RunUntil(() => m_scene.screen is CMount_Item, 3000, 1));
        // Joining alone leaves the ticket on the server.
        Assert.Equal(1, Me.SpecialMatchTicket);
        // The match screen still shows the ticket.
        Assert.Equal("1", match.LblTicket.text);
        // The loadout starts the play.
        Click(m_scene.screen.gameObject, "Btn_Start");
        // The play's start loads the game scene.
        Assert.True(TestEngine.RunUntil(() => m_game != null, 3000, 1));
        // The ticket is taken only when the play starts.
        Assert.Equal(0, Me.SpecialMatchTicket);
        // The carrier is in the special match's state.
        Assert.Equal(CCarrier.STATE.INGAME_SPECIAL_MATCH, CCarrier.Instance.State());
        // The play is for match 1.
        Assert.Equal(1, CCarrier.Instance.specialMatchIdx);

        // The play's score goes to the match, and the main scene opens on the match with the result and its ranking.
        EngineHost.RunFrame();
        // The player's score in the play.
        m_game.m_Fighter1P.m_PlayerUIData.AddScore(700);
        // Cleared so that the wait below sees the main scene loaded after the play.
        m_scene = null;
        // A bullet at the fighter's position; the test then waits for the main scene, so it
        // expects this to end the play.
        GameScene.EnemyBullet(m_game.m_Fighter1P.m_Transform.position);
        // Waits for the main scene to load after the play.
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null, 3000, 1));
        // The main scene opens on the match screen.
        Assert.IsType<CMission_Match>(m_scene.screen);
        // The server records the play's 700 for the player in the match.
        Assert.Equal(700, m_server.store.SpecialMatches[0].Scores[Me.Idx]);
        // The real-time ranking inside the match's result popup.
        Transform rank = CPopupManager.Instance.transform.Find("Special_Result(Clone)/02_realTimeRank");
        // The result shows the score of 700.
        Assert.Equal("700", rank.parent.Find("01_Amber_Score/Box2/Score_Main").GetComponent<UILabel>().text);
        // The second row appears after a server reply, hence the wait.
        Assert.True(TestEngine.RunUntil(() => rank.Find("RankBox1").gameObject.activeSelf, 3000, 1));
        // With 700 against 500, the player is first.
        Assert.Equal("me", rank.Find("RankBox0/Nickname").GetComponent<UILabel>().text);
        // The rival is second.
        Assert.Equal("rival", rank.Find("RankBox1/Nickname").GetComponent<UILabel>().text);
        // The rival's 500.
        Assert.Equal("500", rank.Find("RankBox1/Score").GetComponent<UILabel>().text);
        // The third box stays hidden: only two scores were taken.
        Assert.False(rank.Find("RankBox2").gameObject.activeSelf);
        // The board shows the player's 700.
        Assert.Equal("700", rank.Find("M_Board/Score").GetComponent<UILabel>().text);

        // The ranking opens on the match's tab, listing the others, and goes back to the match.
        Click(m_scene.screen.gameObject, "BtnRanking");
        // The ranking screen is now current.
        CRanking ranking = (CRanking)m_scene.screen;
        // The rows of the list are the children of this grid.
        Transform grid = ranking.transform.Find("Window/Scroll View/Grid");
        // The list holds one row.
        Assert.True(TestEngine.RunUntil(() => grid.childCount == 1, 3000, 1));
        // The single row is the rival's.
        Assert.Equal("rival", grid.GetChild(0).Find("UserNick").GetComponent<UILabel>().text);
        // The player's own rank is 1.
        Assert.Equal(1, ranking.transform.Find("Window/MyRankPanel").GetComponent<RankData>().rankNum);
        // Closing the ranking returns to the match screen.
        Click(ranking.gameObject, "BtnClose");
        // The match screen is current again.
        match = (CMission_Match)m_scene.screen;
        // It is back on the OPEN tab.
        Assert.Equal(CMission_Match.TAB.OPEN, match.tab);

        // With no ticket left, the loadout's start of a second play is refused.
        Click(match.gameObject, "Btn_Start");
        // Joining still leads to the loadout.
        Assert.True(TestEngine.RunUntil(() => m_scene.screen is CMount_Item, 3000, 1));
        // Reset so that any level load of a second play would show up as non-null.
        m_game = null;
        // The loadout tries to start the play.
        Click(m_scene.screen.gameObject, "Btn_Start");
        // A popup appears instead.
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() > 0, 3000, 1));
        // No game scene was loaded.
        Assert.Null(m_game);
        // The server still holds no ticket.
        Assert.Equal(0, Me.SpecialMatchTicket);
    }

    [Fact]
    public void GameModeOpensOnlyTheModesThePlayersLevelReachesAndAPickGoesToTheLoadout()
    {
        // Starts the engine before the login.
        TestEngine.Start();
        // Logs in as a player the server already knows.
        Login("me");
        // Set on the loaded save data before the mode screen is opened.
        CSaveData.data["GameModeOverlayHelp"].AsBool = true;

        // Opens the mode screen from the main menu.
        Click(m_scene.screen.gameObject, "BtnChallengeMode");
        // The mode screen is now current.
        CGameMode mode = (CGameMode)m_scene.screen;
        // The god mode's count label.
        Assert.Equal("x 3", mode.transform.Find("01_Single/Mode_God/Box/Count").GetComponent<UILabel>().text);
        // The Star object is shown.
        Assert.True(mode.Star.activeSelf);

        // Level 1 opens neither the god mode (level 5) nor the duel (level 2).
        Click(mode.gameObject, "01_Single/Mode_God");
        // Another mode the player's level does not reach.
        Click(mode.gameObject, "02_Versus/Mode_Dual");
        // Each locked mode opens one popup, and neither readies the next page.
        Assert.Equal(2, CPopupManager.Instance.popupCount());
        // Nothing leads on to the next page.
        Assert.False(mode.nextPageReady);
        // Clears both popups.
        CPopupManager.Instance.RemoveAll();

        // Picks the original mode.
        Click(mode.gameObject, "01_Single/Mode_Original");
        // The pick blinks first, and only then does the wait see the loadout.
        Assert.True(mode.Original_Blink.activeSelf);
        // The loadout appears after the blink.
        Assert.True(TestEngine.RunUntil(() => m_scene.screen.name == "Mount_Item(Clone)", 3000, 1));
        // The loadout screen is now current.
        CMount_Item mount = (CMount_Item)m_scene.screen;
        // The single-play start button is shown.
        Assert.True(mount.Btn_Start.activeSelf);
        // The original mode leaves mapDifficulty at 0.
        Assert.Equal(0, CCarrier.Instance.mapDifficulty);

        // Back from the loadout to the modes, and from the modes to the menu.
        mount.OnClickBackToMain();
        // It is the same mode screen instance as before.
        Assert.Same(mode, m_scene.screen);
        // Escape from the mode screen.
        EngineHost.PressKey(KeyCode.Escape);
        // The press is seen in the next frame.
        EngineHost.RunFrame();
        // The Escape returned to the main menu.
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);
    }
}
