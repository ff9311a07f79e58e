/*
 * Tests the UniPlug layer on the test engine: the encrypted save file, the content cache's unzip
 * queue and its records, the web request queue against a local HTTP listener, the native bridge's
 * device answers, and object lookup in the hierarchy. Each test first calls TestEngine.Start, so
 * save data, the cache directory and engine state begin fresh. Answers that come by callback or
 * coroutine are awaited by pumping frames through RunUntil. The tests share static state such as
 * CUniPlug.Instance and CSaveData.data, which is why the assembly turns off parallel test runs.
 */
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using SimpleJSON;
using UniPlug;
using UnityEngine;
using Xunit;

public class UniPlugTests
{
    [Fact]
    public void SaveDataRoundTripsThroughTheEncryptedFile()
    {
        // Start deletes data.bin and sets the key, so this load starts new data, and the
        // assertions show that it writes the file.
        TestEngine.Start();
        JSONNode data = CSaveData.load();
        string file = Path.Combine(TestEngine.Files, "data.bin");
        Assert.True(File.Exists(file));
        Assert.NotNull((string)data["created"]);

        data["logintype"].AsInt = 3;
        CSaveData.save();
        // The field name must not appear in the file's text, which shows that the save is not
        // written in plain text.
        Assert.DoesNotContain("logintype", File.ReadAllText(file));

        // Clearing the in-memory copy makes load read and decrypt the file again.
        CSaveData.data = null;
        Assert.Equal(3, CSaveData.load()["logintype"].AsInt);

        // Another key, or text that is no cipher text at all, gives no data.
        CSaveData.data = null;
        CAES256.Init("another key");
        Assert.Null(CSaveData.load());
        File.WriteAllText(file, "not encrypted");
        Assert.Null(CSaveData.load());
    }

    /// <summary>
    /// leaveOpen true keeps ms usable after the archive is disposed. Disposing writes the zip's
    /// central directory, so ToArray must come after the using block.
    /// </summary>
    private static byte[] MakeZip(string entry, string text)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            using (StreamWriter w = new StreamWriter(zip.CreateEntry(entry).Open()))
            {
                w.Write(text);
            }
        }
        return ms.ToArray();
    }

    /// <summary>
    /// The done flag is a one-element array because iterator methods cannot take ref parameters.
    /// </summary>
    private static IEnumerator Wait(IEnumerator inner, bool[] done)
    {
        yield return inner;
        done[0] = true;
    }

    [Fact]
    public void CacheUnzipsRecordsAndRemovesPackages()
    {
        TestEngine.Start();
        CSaveData.load();
        CCache.clear();
        bool? result = null;
        // The count of 2 matches the two packages written below. The callback keeps the last ok it
        // was given.
        CCache.startUnzip(2, (ok, element) => result = ok);
        Assert.True(CCache.write("pack", 1, "crc1", "t1", MakeZip("pack.assetBundle", "bundle one")));
        Assert.True(CCache.write("other", 1, "crc2", "t2", MakeZip("other.assetBundle", "bundle two")));
        // enqFinish closes the queue, and the coroutine from isUnzipDone is then pumped until it
        // ends.
        CCache.enqFinish();
        bool[] done = { false };
        CUniPlug.Instance.StartCoroutine(Wait(CCache.isUnzipDone(), done));
        Assert.True(TestEngine.RunUntil(() => done[0]));

        string bundle = CCache.cachedPath() + "/pack.assetBundle";
        Assert.True(result);
        Assert.Equal("bundle one", File.ReadAllText(bundle));
        // Once unzipped, the .zip package is deleted and only the bundle remains.
        Assert.False(File.Exists(bundle + ".zip"));
        JSONNode record = CSaveData.data["cached"][0];
        Assert.Equal("crc1", (string)record["crc"]);
        Assert.Equal("t1", (string)record["changeTime"]);
        Assert.Equal(new FileInfo(bundle).Length, record["size"].AsInt);
        Assert.True(CCache.isCached("pack", 1, "crc1", "t1"));
        // isCached also compares the crc, so the same name and version with another crc counts as
        // not cached.
        Assert.False(CCache.isCached("pack", 1, "crc9", "t1"));
        Assert.NotNull(CCache.bundle("pack"));

        CCache.remove("pack");
        Assert.False(File.Exists(bundle));
        // remove drops only pack's record and file; other's entry stays.
        Assert.Equal(1, CSaveData.data["cached"].Count);
        Assert.True(CCache.isCached("other", 1, "crc2", "t2"));

        CCache.clear();
        Assert.False(File.Exists(CCache.cachedPath() + "/other.assetBundle"));
        Assert.False(CCache.isCached("other", 1, "crc2", "t2"));

        // A package that is not a zip ends the wait with a failure and leaves nothing cached.
        CCache.startUnzip(1, (ok, element) => result = ok);
        Assert.True(CCache.write("broken", 1, "crc3", "t3", new byte[] { 1, 2, 3 }));
        CCache.enqFinish();
        done[0] = false;
        CUniPlug.Instance.StartCoroutine(Wait(CCache.isUnzipDone(), done));
        Assert.True(TestEngine.RunUntil(() => done[0]));
        Assert.False(result);
        Assert.False(CCache.isCached("broken", 1, "crc3", "t3"));
    }

    [Fact]
    public void WebQueueReportsSuccessErrorAndTimeout()
    {
        TestEngine.Start();
        // FreePort binds port 0 and releases it, so the listener gets a port that was free at that
        // moment.
        int port = TestEngine.FreePort();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        int slowRequests = 0;
        // /slow requests are counted and never answered, so the client times out. /ok echoes the
        // request body after "hello ", and any other path gets 404 with "no".
        new Thread(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = server.GetContext(); } catch { return; }
                string path = ctx.Request.Url.AbsolutePath;
                if (path == "/slow")
                {
                    Interlocked.Increment(ref slowRequests);
                    continue; // never answered
                }
                ctx.Response.StatusCode = path == "/ok" ? 200 : 404;
                byte[] body = System.Text.Encoding.UTF8.GetBytes(path == "/ok" ? "hello " + new StreamReader(ctx.Request.InputStream).ReadToEnd() : "no");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
        try
        {
            string url = "http://127.0.0.1:" + port;
            string okText = null, missingText = null, slowText = null;
            bool? ok = null, missing = null, slow = null;
            WWWForm form = new WWWForm();
            form.AddField("name", "robin");
            CUniPlug.Instance.web.enq(url + "/ok", form, (s, t) => { ok = s; okText = t; });
            CUniPlug.Instance.web.enq(url + "/missing", null, (s, t) => { missing = s; missingText = t; });
            // With the last two arguments set to 1, the test expects the slow request to be sent
            // twice in all before it fails with a timeout message.
            CUniPlug.Instance.web.enq(url + "/slow", null, (s, t) => { slow = s; slowText = t; }, 1, 1);
            Assert.True(TestEngine.RunUntil(() => slow != null, 2000, 5));
            Assert.True(ok);
            // The form field arrives in the body as name=robin.
            Assert.Equal("hello name=robin", okText);
            Assert.False(missing);
            Assert.Contains("404", missingText);
            Assert.False(slow);
            Assert.StartsWith("request time out", slowText);
            Assert.Equal(2, slowRequests);

            // Suspended and resumed while a request is out, the queue goes on in order and loses no answer.
            CUniPlug.Instance.web.Resume();
            string order = string.Empty;
            // One frame sends the slow request. Suspend and Resume then run while it is still out,
            // and the answers must still come back in queue order, "slow ok ".
            CUniPlug.Instance.web.enq(url + "/slow", null, (s, t) => order += "slow ", 0, 1);
            CUniPlug.Instance.web.enq(url + "/ok", null, (s, t) => order += "ok ");
            EngineHost.RunFrame();
            CUniPlug.Instance.web.Suspend();
            CUniPlug.Instance.web.Resume();
            Assert.True(TestEngine.RunUntil(() => order.Length >= "ok slow ".Length, 2000, 5));
            Assert.Equal("slow ok ", order);
        }
        finally
        {
            server.Close();
        }
    }

    [Fact]
    public void NativeBridgeAnswersThroughTheDevice()
    {
        TestEngine.Start();
        CUniPlug plug = CUniPlug.Instance;
        // Init uses the same key that Start gave CAES256.
        plug.Init("test key");
        uint total = 0, free = 0;
        int memoryCode = -1, localeCode = -1, diskCode = -1;
        string language = null;
        ulong disk = 0;
        bool alerted = false;
        plug.getMemoryInfo((code, t, f, u) => { memoryCode = code; total = t; free = f; });
        plug.getLocaleInfo((code, num, cc, country, lc, lang) => { localeCode = code; language = lc; });
        plug.getAvailableDiskSize(TestEngine.Files, (code, f) => { diskCode = code; disk = f; });
        plug.alert("title", "message", "ok", () => alerted = true);
        Assert.True(TestEngine.RunUntil(() => alerted && memoryCode >= 0 && localeCode >= 0 && diskCode >= 0, 10));
        Assert.Equal(0, memoryCode);
        Assert.True(total > 0 && free <= total);
        Assert.Equal(0, localeCode);
        Assert.False(string.IsNullOrEmpty(language));
        Assert.Equal(0, diskCode);
        Assert.True(disk > 0);

        // Quotes and backslashes reach the device as they were written.
        StringWriter console = new StringWriter();
        // Console output is captured to check what the alert prints. It is restored before the
        // assertions so that a failing check cannot leave it redirected.
        TextWriter stdout = System.Console.Out;
        System.Console.SetOut(console);
        alerted = false;
        plug.alert("say \"hi\"", "C:\\files", "ok", () => alerted = true);
        bool answered = TestEngine.RunUntil(() => alerted, 10);
        System.Console.SetOut(stdout);
        Assert.True(answered);
        // In the C# literal, "C:\\files" holds a single backslash.
        Assert.Contains("[Alert] say \"hi\": C:\\files [ok]", console.ToString());
    }

    [Fact]
    public void FindObjectTakesColonPathsAndFindGoesDepthFirst()
    {
        TestEngine.Start();
        GameObject root = new GameObject("root");
        GameObject a = new GameObject("a");
        a.transform.parent = root.transform;
        GameObject b = new GameObject("b");
        b.transform.parent = a.transform;
        GameObject deep = new GameObject("t");
        deep.transform.parent = b.transform;
        GameObject shallow = new GameObject("t");
        shallow.transform.parent = root.transform;

        // FindObject follows a colon-separated path down from root's children, and any missing
        // step gives null.
        Assert.Same(b, CUniPlug.FindObject("a:b", root));
        Assert.Null(CUniPlug.FindObject("a:x", root));
        // Find goes depth-first, so the "t" under a and b is found before root's direct child "t".
        // The root itself is never matched.
        Assert.Same(deep, CUniPlug.Find("t", root));
        Assert.Null(CUniPlug.Find("root", root));
    }
}
