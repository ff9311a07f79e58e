using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using RobinGameServer;
using UniPlug;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: a fresh engine stand-in, save data and game state per test, the game server
/// stand-in and the scenes' start objects, and frames pumped until something happens.
/// </summary>
static class TestEngine
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "robin-tests-" + Environment.ProcessId);
    public static readonly string Files = Path.Combine(Root, "files");
    private static GameServer s_server;

    static TestEngine()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
        {
            try
            {
                Directory.Delete(Root, true);
            }
            catch (Exception)
            {
                // Left to the system's temp cleaning.
            }
        };
    }

    public static void Start()
    {
        if (s_server != null)
        {
            s_server.Stop();
            s_server = null;
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Files);
        Directory.CreateDirectory(Files);
        EngineHost.Reset();
        EngineHost.levelLoader = null;
        File.Delete(Path.Combine(Files, "data.bin"));
        // The content cache goes with the save data that records it.
        Directory.Delete(CCache.cachedPath(), true);
        Directory.CreateDirectory(CCache.cachedPath());
        CSaveData.data = null;
        CAES256.Init("test key");
        HSPCore.Reset();
        // The carrier and the play's data outlive a test as they outlive a scene: the next test starts as the app does.
        CCarrier.Instance.SetState(CCarrier.STATE.START);
        CCarrier.Instance.setLoadInfo(0, 0, 0, 0, 0, 0, 0, null);
        CCarrier.Instance.isLevelUp = CCarrier.Instance.isBestScore = false;
        Singleton<CGameData>.Instance = new CGameData();
        CEnemyBase.enemyList.Clear();
    }

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Starts the game server stand-in on free ports for the client's setting; the next Start stops it.
    /// </summary>
    public static GameServer StartServer()
    {
        int port = FreePort();
        s_server = new GameServer();
        s_server.Start(port, 0);
        Environment.SetEnvironmentVariable("ROBIN_SERVER_URL", "http://127.0.0.1:" + port + "/");
        return s_server;
    }

    /// <summary>The player signed in here, as the server keeps it.</summary>
    public static User Me
    {
        get { return s_server.store.Find(BP2NetUser.Instance.userIdx); }
    }

    public static User OtherPlayer(string nickName)
    {
        lock (s_server.store)
        {
            User other = s_server.store.Create("other " + nickName);
            other.NickName = nickName;
            other.Token = nickName;
            return other;
        }
    }

    /// <summary>
    /// A second live client, logged in as another player; like the first, it stays when a level loads.
    /// </summary>
    public static BP2NetClient SecondClient(User player)
    {
        BP2NetClient client = new GameObject("SecondClient").AddComponent<BP2NetClient>();
        UnityEngine.Object.DontDestroyOnLoad(client);
        client.Connect("127.0.0.1", s_server.livePort, player.Idx, player.Token);
        Assert.True(RunUntil(() => client.m_bAutoLoginComplete == 1 && BP2NetClient.Instance.m_bAutoLoginComplete == 1, 3000, 1));
        return client;
    }

    /// <summary>
    /// Sends a request and runs frames until its callback has the answer.
    /// </summary>
    public static T Call<T>(Action<Action<T>> request)
    {
        bool called = false;
        T result = default(T);
        request(answer =>
        {
            result = answer;
            called = true;
        });
        Assert.True(RunUntil(() => called, 3000, 1));
        return result;
    }

    /// <summary>What the level loads of a logged-in program left: the last level and the game scene of a play.</summary>
    public class LoadedScenes
    {
        public string lastLevel;
        public CGameSystem game;
    }

    /// <summary>
    /// Starts the server stand-in and logs in from the intro's touch up to the main scene; a play loads the game scene.
    /// </summary>
    public static LoadedScenes LogIn()
    {
        Start();
        StartServer();
        LoadedScenes scenes = new LoadedScenes();
        EngineHost.levelLoader = level =>
        {
            scenes.lastLevel = level;
            if (level == "loading")
            {
                scenes.game = GameScene.Create();
                return;
            }
            MainScene();
        };
        Intro().OnTouchScreen();
        Assert.True(RunUntil(() => scenes.lastLevel == CSceneManager.SCENE_NAME, 3000, 1));
        return scenes;
    }

    public static CIntroScreen Intro()
    {
        return Scenes.Intro("test key");
    }

    public static CSceneManager MainScene()
    {
        return Scenes.Main("test key");
    }

    /// <summary>
    /// Runs frames until done is true; false if it never was. sleepMs gives threads (sockets, HTTP) real time.
    /// </summary>
    public static bool RunUntil(Func<bool> done, int maxFrames = 2000, int sleepMs = 0)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
            {
                return true;
            }
            EngineHost.RunFrame();
            if (sleepMs > 0)
            {
                Thread.Sleep(sleepMs);
            }
        }
        return done();
    }
}
