using System;
using System.IO;
using System.Threading;
using UniPlug;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: a fresh engine stand-in and save data per test, and frames pumped until
/// something happens.
/// </summary>
static class TestEngine
{
    public static readonly string Root = Path.Combine(Path.GetTempPath(), "robin-tests-" + Environment.ProcessId);
    public static readonly string Files = Path.Combine(Root, "files");

    public static void Start()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Files);
        Directory.CreateDirectory(Files);
        EngineHost.Reset();
        File.Delete(Path.Combine(Files, "data.bin"));
        CSaveData.data = null;
        CAES256.Init("test key");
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

    /// <summary>
    /// Builds a layout (an engine asset that is not here) as the scene's prefab would hold it: under the blank
    /// prefab that Resources.Load gives for path, the objects at each "a/b" path, each with the component
    /// types that follow its path ("" is the prefab itself).
    /// </summary>
    public static GameObject Layout(string path, params object[] parts)
    {
        GameObject root = (GameObject)Resources.Load(path);
        GameObject current = root;
        foreach (object part in parts)
        {
            if (part is Type)
            {
                current.AddComponent((Type)part);
                continue;
            }
            current = root;
            string subPath = path;
            foreach (string name in ((string)part).Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                subPath += "/" + name;
                Transform child = current.transform.Find(name);
                if (child == null)
                {
                    // Another blank asset, so that the layout's scripts do not run before it is instantiated.
                    child = ((GameObject)Resources.Load(subPath)).transform;
                    child.parent = current.transform;
                }
                current = child.gameObject;
            }
        }
        return root;
    }
}
