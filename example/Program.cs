using System;
using System.IO;
using System.Threading;
using RobinGameServer;
using UniPlug;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game's start: builds the intro scene's start objects, runs frames,
/// touches the screen, follows the level loads to the main scene and the game scene, taps the
/// screens' buttons and prints each step.
/// </summary>
public static class Example
{
    public static int Main()
    {
        // The content cache goes beside persistentDataPath, so both stay under temp.
        string temp = Path.Combine(Path.GetTempPath(), "robin-example-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(temp, "files"));
        int port = RobinGameServer.Program.Port("ROBIN_SERVER_PORT", GameServer.DEFAULT_WEB_PORT);
        if (Environment.GetEnvironmentVariable("ROBIN_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("ROBIN_SERVER_URL", "http://127.0.0.1:" + port + "/");
        }
        GameServer server = new GameServer();
        server.Start(port, RobinGameServer.Program.Port("ROBIN_LIVE_PORT", GameServer.DEFAULT_LIVE_PORT));
        Console.WriteLine("game server stand-in on 127.0.0.1:" + port);

        // The intro scene as it is saved: the scene manager, its screen, the touch screen and the hidden menu's buttons.
        GameObject root = new GameObject("IntroSceneManager");
        root.SetActive(false);
        root.AddComponent<CIntroSceneManager>().m_cryptionKey = "example";
        GameObject screen = new GameObject("IntroScreen");
        screen.transform.parent = root.transform;
        CIntroScreen intro = screen.AddComponent<CIntroScreen>();
        intro.m_TouchScreen = new GameObject("TouchScreen");
        intro.m_TouchScreen.transform.parent = screen.transform;
        CHiddenMenu hidden = screen.AddComponent<CHiddenMenu>();
        hidden.Menu = new GameObject("Menu");
        hidden.Menu.transform.parent = screen.transform;
        hidden.Menu.SetActive(false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject button = new GameObject(i.ToString());
            button.transform.parent = screen.transform;
            EventDelegate.Add(button.AddComponent<UIButton>().onClick, hidden.OnHiddenButton);
        }
        root.SetActive(true);

        CSceneManager main = null;
        CGameSystem game = null;
        EngineHost.levelLoader = level =>
        {
            Console.WriteLine("scene loaded: " + level);
            if (level == "loading")
            {
                game = GameScene.Create();
                return;
            }
            main = MainScene();
        };

        intro.OnTouchScreen();
        Console.WriteLine("touch: login ready, server " + BP2Net.Instance.serverUrl);
        BP2NetResponseHandler handler = BP2NetResponseHandler.Instance;
        handler.termsAgreeReady += retCode => Console.WriteLine("terms agreed: " + retCode);
        handler.resourceDownloadReady += ok => Console.WriteLine("content download: " + ok);
        handler.snsLoginComplete += retCode => Console.WriteLine("signed in: member " + BP2NetUser.Instance.userId);
        handler.gameServerWebLoginComplete += retCode => Console.WriteLine(string.Format("game server login: user {0}, level {1}, gold {2}, jewel {3}, larva {4}",
            BP2NetUser.Instance.userIdx, BP2NetUser.Instance.level, BP2NetUser.Instance.gold, BP2NetUser.Instance.jewel, BP2NetUser.Instance.larva));
        handler.refreshServerLidstComplete += retCode => Console.WriteLine("live server: " + BP2Net.Instance.liveServerIp + ":" + BP2Net.Instance.liveServerPort);
        handler.loadBaseDataComplete += ok => Console.WriteLine("base data: " + BP2Net.Instance.baseData.Count + " tables");
        handler.loadFriendsComplete += ok => Console.WriteLine("friends: " + BP2NetFriends.Instance.mutualFriends.Count);

        int result = 1;
        if (!Run(() => main != null) || !Run(() => BP2NetClient.Instance.m_bAutoLoginComplete == 1))
        {
            Console.WriteLine("the login did not finish");
        }
        else
        {
            Console.WriteLine("live server login done");
            result = Tutorial(() => main, () => game) && Play(() => main, () => game) ? 0 : 1;
        }
        server.Stop();
        Directory.Delete(temp, true);
        return result;
    }

    /// <summary>
    /// The main scene's objects as the scene holds them: the connecting indicator, the music, the camera and the
    /// scene manager, whose start shows the first screen.
    /// </summary>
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
        scene.m_cryptionKey = "example";
        root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// A new player names himself on the first screen, then the tutorial screen starts the tutorial's play; its
    /// round over, the game scene goes back to the main menu.
    /// </summary>
    private static bool Tutorial(Func<CSceneManager> main, Func<CGameSystem> game)
    {
        if (!Run(() => main().screen != null))
        {
            return false;
        }
        CNickname nickname = (CNickname)main().screen;
        Console.WriteLine("main scene shows: " + nickname.GetType().Name);
        Tap(nickname, "BGPanel/BtnClose");
        Console.WriteLine("close with no name: refused (" + nickname.transform.Find("02_LblToolTip").GetComponent<UILabel>().text + ")");
        nickname.m_inputNick.value = "robin";
        Tap(nickname, "BGPanel/BtnClose");
        if (!Run(() => game() != null))
        {
            return false;
        }
        Console.WriteLine("name taken: " + BP2NetUser.Instance.nickName + "; the tutorial screen starts the tutorial's play: " + CCarrier.Instance.State()
            + ", tutorial mode " + game().m_IsTutorialMode);
        CSceneManager first = main();
        EngineHost.RunFrame();
        game().m_Ground.Next(false);
        if (!Run(() => main() != first && main().screen != null))
        {
            return false;
        }
        Console.WriteLine("the tutorial's round is over: " + CCarrier.Instance.State() + ", main scene shows: " + main().screen.GetType().Name);
        return true;
    }

    /// <summary>
    /// A single play from the main menu through the modes and the loadout: the game scene, until an enemy bullet
    /// (placed as a stage would fire it) ends the play, its report and the main scene's result.
    /// </summary>
    private static bool Play(Func<CSceneManager> main, Func<CGameSystem> game)
    {
        CGameSystem tutorial = game();
        CSceneManager menu = main();
        Tap(main().screen, "BtnChallengeMode");
        Tap(main().screen, "GameModeOverlayHelp(Clone)");
        Tap(main().screen, "01_Single/Mode_Original");
        if (!Run(() => main().screen is CMount_Item))
        {
            return false;
        }
        Console.WriteLine("modes: original; loadout: " + ((CMount_Item)main().screen).grid.transform.childCount + " boost items");
        Tap(main().screen, "Btn_Start");
        if (!Run(() => game() != tutorial))
        {
            return false;
        }
        Console.WriteLine("start play: " + CCarrier.Instance.State() + ", larva " + BP2NetUser.Instance.larva);
        EngineHost.RunFrame();
        CFighter fighter = game().m_Fighter1P;
        BP2NetUser.Character character = BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter);
        Console.WriteLine(string.Format("game scene: round {0}, stage {1}, character {2} level {3}, skill gauge {4} s",
            game().m_Ground.m_nRound + 1, game().m_Ground.m_nStage + 1, character.ename, character.level, fighter.m_Character.m_fSkillWaitTime));
        Run(() => !CGameUI.Instance.m_Round.gameObject.activeSelf);
        GameScene.EnemyBullet(fighter.m_Transform.position);
        Run(() => !fighter.m_bAlive);
        Console.WriteLine("an enemy bullet hits the fighter: game over");
        if (!Run(() => Application.loadedLevelName == CSceneManager.SCENE_NAME && CCarrier.Instance.State() == CCarrier.STATE.UI_RESULT_SINGLE_PLAY))
        {
            return false;
        }
        Console.WriteLine(string.Format("play reported: score {0}, round {1}, gold {2} (+{3}), level {4}", CCarrier.Instance.playResult.score,
            CCarrier.Instance.playResult.round, CCarrier.Instance.retGold, CCarrier.Instance.playResult.obtainGold, BP2NetUser.Instance.level));
        if (!Run(() => main() != menu && main().screen != null))
        {
            return false;
        }
        Console.WriteLine("main scene shows: " + main().screen.GetType().Name);
        return true;
    }

    private static void Tap(Component screen, string button)
    {
        screen.transform.Find(button).GetComponent<UIButton>().OnClick();
    }

    private static bool Run(Func<bool> done)
    {
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            EngineHost.RunFrame();
            Thread.Sleep(1);
        }
        return done();
    }
}
