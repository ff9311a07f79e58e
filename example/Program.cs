using System;
using System.IO;
using System.Threading;
using RobinGameServer;
using UniPlug;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game's start: builds the intro scene's start objects, runs frames,
/// touches the screen, follows the level load to the main scene and prints each step.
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

        // The intro scene as it is saved: the scene manager, its screen and the touch screen.
        GameObject root = new GameObject("IntroSceneManager");
        root.SetActive(false);
        root.AddComponent<CIntroSceneManager>().m_cryptionKey = "example";
        GameObject screen = new GameObject("IntroScreen");
        screen.transform.parent = root.transform;
        CIntroScreen intro = screen.AddComponent<CIntroScreen>();
        intro.m_TouchScreen = new GameObject("TouchScreen");
        intro.m_TouchScreen.transform.parent = screen.transform;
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
            GameObject mainRoot = new GameObject("SceneManager");
            mainRoot.SetActive(false);
            main = mainRoot.AddComponent<CSceneManager>();
            main.m_cryptionKey = "example";
            mainRoot.SetActive(true);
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
            Console.WriteLine("main scene asks for the screen: " + main.m_firstScreen);
            if (CCache.bundle("UI") == null)
            {
                Console.WriteLine("that screen is a layout of the content package UI (" + CSceneManager.SCREEN_PACKAGE + main.m_firstScreen
                    + "), an engine asset that is not here: not shown");
            }
            result = Play(() => game) ? 0 : 1;
        }
        server.Stop();
        Directory.Delete(temp, true);
        return result;
    }

    /// <summary>
    /// The start button's single play: the game scene from the loadout, until an enemy bullet (placed as a
    /// stage would fire it) ends the play, its report and the main scene again.
    /// </summary>
    private static bool Play(Func<CGameSystem> game)
    {
        BP2Net.Instance.StartPlay(-1, retCode =>
        {
            Console.WriteLine("start play: " + retCode + ", larva " + BP2NetUser.Instance.larva);
            CCarrier.Instance.SetState(CCarrier.STATE.INGAME_SINGLE_PLAY);
            Application.LoadLevel("loading");
        });
        if (!Run(() => game() != null))
        {
            return false;
        }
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
        return true;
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
