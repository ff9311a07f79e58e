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
        string files = Path.Combine(Path.GetTempPath(), "robin-example-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", files);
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
        EngineHost.levelLoader = level =>
        {
            Console.WriteLine("scene loaded: " + level);
            GameObject mainRoot = new GameObject("SceneManager");
            mainRoot.SetActive(false);
            main = mainRoot.AddComponent<CSceneManager>();
            main.m_cryptionKey = "example";
            mainRoot.SetActive(true);
        };
        Run(() => true);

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
                    + "), an engine asset that is not here: stopping");
            }
            result = 0;
        }
        server.Stop();
        Directory.Delete(files, true);
        return result;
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
