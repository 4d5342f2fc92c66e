/*
 * Runs the util scene through the test player and checks level loading, asset bundle download and
 * caching, the internet probe and text download, the native bridge, the frame queue, money
 * formatting, the mover, the pool and smaller components. Version parsing, money format and the
 * pool are then called directly. Each request is answered by an in-process HTTP server that gets
 * each body from a function and counts every target it receives. A default proxy sends each host
 * other than loopback to the server started last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.quavovel.captivate;
using com.quavovel.util;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The maker's library and the small components through the util scene, then the
/// rules they rest on. Every request goes to a server the test starts on 127.0.0.1: the proxy
/// setting sends the probe's outside host there too.
/// </summary>
public class UtilTests
{
    /// <summary>
    /// Requests through a proxy carry the full URL, so the server sees the probe as this whole
    /// string.
    /// </summary>
    const string Probe = "http://www.google.com/";
    static readonly byte[] Ok = Encoding.UTF8.GetBytes("ok");
    /// <summary>
    /// One proxy is shared by all tests; each new server points it at itself.
    /// </summary>
    static readonly LocalProxy s_Proxy = new LocalProxy();

    public UtilTests()
    {
        // xUnit builds a new instance for each test, so the proxy is set again before every test.
        HttpClient.DefaultProxy = s_Proxy;
    }

    [Fact]
    public void LoadLevelLoadsByIndexByTheAssetsAnswerByNameAndOnStart()
    {
        // Each case starts the scene fresh, configures the host one way and then loads; the last
        // case loads the level as the scene starts.
        foreach (var (setup, scene) in new[] { ("levelByIndex 2", "sticktest"), ("levelByState throw", "swipethrow"), ("levelByName sticktest", "sticktest") })
        {
            var player = TestKit.Start("util");
            player.Execute("call UtilHost." + setup);
            player.Execute("call LoadLevel.loadLevel");
            Assert.Equal(scene, Engine.ActiveScene);
        }
        TestKit.Start("util").Execute("call UtilHost.levelOnStart swipethrow");
        Assert.Equal("swipethrow", Engine.ActiveScene);
    }

    [Fact]
    public void LoadAssetBundleLoadsADownloadedAndAShippedBundle()
    {
        var player = TestKit.Start("util");
        // The server answers only the zipped bundle's path; any other target gets a 404.
        using (var server = new LocalServer(t => t == "/ver2/notes.zip" ? Zip("notes.txt", "Served notes") : null))
        {
            string url = server.Url + "/ver2/notes.zip";
            player.Execute("call LoadAssetBundle.downloadAssetBundle " + url);
            Assert.Contains("=>  (AssetBundle)", player.Execute("call LoadAssetBundle.getAssetBundle " + url));
            player.Execute("call UtilHost.loadAsset " + url + " notes");
            player.Execute("call UtilHost.loadAssetAsync " + url + " notes");
            // The synchronous and the asynchronous load each log the asset's text once.
            Assert.Equal(2, Player.Log.Count(l => l == "Asset notes: Served notes"));
            player.Execute("call LoadAssetBundle.Unload " + url + " 2 true");
            // After Unload the bundle is gone, and the server saw a single download, so both loads
            // used the bundle already held.
            Assert.Contains("=> null", player.Execute("call LoadAssetBundle.getAssetBundle " + url));
            Assert.Equal(1, server.Hits("/ver2/notes.zip"));
        }
        // A name without a URL loads the bundle shipped with the app.
        player.Execute("call LoadAssetBundle.downloadAssetBundle hello");
        player.Execute("call UtilHost.loadAsset hello hello");
        Assert.True(TestKit.Logged("Asset hello: Hello from the shipped bundle"));
    }

    [Fact]
    public void NetworkInspectorWaitsForInternetChecksItAndDownloadsText()
    {
        var player = TestKit.Start("util");
        int probes = 0;
        // The probe gets a 404 on its first two hits and "ok" from the third. The counter is
        // changed on the server's thread.
        using (var server = new LocalServer(t => t == Probe ? (++probes > 2 ? Ok : null) : t == "/notes.txt" ? Encoding.UTF8.GetBytes("Served notes") : null))
        {
            player.Execute("call NetworkInspector.onInternetWorking connected");
            // The callback has not run before time passes; after 0.1 s it has, once the probe has
            // been hit three times.
            Assert.False(TestKit.Logged("connected()"));
            player.Execute("wait 0.1");
            Assert.True(TestKit.Logged("connected()"));
            Assert.Equal(3, server.Hits(Probe));
            player.Execute("call NetworkInspector.isInternetWorking online");
            Assert.True(TestKit.Logged("online(True)"));
            player.Execute("call NetworkInspector.downloadTextFile " + server.Url + "/notes.txt notes");
            Assert.True(TestKit.Logged("notes(Served notes)"));
        }
    }

    [Fact]
    public void NativeBridgeRelaysPurchasesAndReachesTheDevice()
    {
        var player = TestKit.Start("util");
        player.Execute("call NativeBridge.loadStore gems bought");
        player.Execute("call NativeBridge.onPurchase done");
        Assert.True(TestKit.Logged("bought(done)"));
        var device = AndroidUtil.getInstance();
        // The bridge returns what the device object gives when called directly.
        Assert.Contains("=> " + device.CheckActiveInternetConnection(null), player.Execute("call NativeBridge.CheckInternetStatus"));
        // −1 shows a dialog without registering; 1 registers.
        player.Execute("call NativeBridge.registerForPushNotification -1");
        Assert.True(TestKit.Logged("AndroidUtil: dialog"));
        Assert.False(TestKit.Logged("AndroidUtil: registered"));
        player.Execute("call NativeBridge.registerForPushNotification 1");
        Assert.True(TestKit.Logged("AndroidUtil: registered for push notifications"));
        player.Execute("call NativeBridge.hideNavigationBar");
        Assert.True(TestKit.Logged("AndroidUtil: navigation bar hidden"));
        Assert.Contains("=> " + device.getCountryCode(null), player.Execute("call NativeBridge.getCountryCode"));
    }

    [Fact]
    public void LoomMoneyFormatAndMoveTowardTarget()
    {
        var player = TestKit.Start("util");
        player.Execute("call UtilHost.queueFromThread work");
        // Work queued from a thread on one frame runs on the main loop on the next frame.
        Assert.True(TestKit.Logged("Queued work on frame " + (Time.frameCount - 1)));
        Assert.True(TestKit.Logged("Loom ran work on frame " + Time.frameCount));
        // 1250 is 1.25 thousand, which rounds to one decimal as 1.3K.
        Assert.Contains("=> 1.3K", player.Execute("call MoneyFormat.toMillionFormat 1250"));

        var mover = Object.FindObjectOfType<MoveTowardTarget>();
        // The mover heads for z = 10 over one second: at 0.9 s it is still short of 9.5 and
        // enabled, and at 1 s it is at 10 and disabled.
        player.Execute("call MoveTowardTarget.updateTarget 0,0,10 1");
        player.Execute("wait 0.9");
        Assert.True(mover.enabled);
        Assert.True(mover.transform.position.z < 9.5f);
        player.Execute("wait 0.1");
        Assert.False(mover.enabled);
        Assert.Equal(10f, mover.transform.position.z, 2);
    }

    [Fact]
    public void SmallComponentsWorkAsTheScriptsUseThem()
    {
        var player = TestKit.Start("util");
        Assert.Equal("Opened by EasyTween", TestKit.Shown("Panel"));
        Assert.Equal(0.01f, Shader.GetGlobalFloat("_CurveStrength"));

        Assert.Contains("=> Ball(Clone)", player.Execute("call Pool.GetObject"));
        for (int i = 0; i < 3; i++) player.Execute("call UtilHost.takeFromObjectPool");
        // After three takes from the pool, the object named Ball_2 shows "ball" and the on-screen
        // log names it.
        Assert.Equal("ball", TestKit.Shown("BallPool/Ball_2"));
        Assert.Contains("GUI: Log: ObjectPool gave Ball_2", Player.Snapshot());

        var spinner = GameObject.Find("Spinner").transform;
        float angle = spinner.eulerAngles.y;
        player.Execute("call Toast.ShowText Hello");
        Assert.Contains("GUI: Hello", Player.Snapshot());
        player.Execute("call MoveTowardTarget.updateTarget 0,0,10 0.5");
        player.Execute("wait 0.5");
        Assert.True(TestKit.Logged("Gate touched by Mover"));
        Assert.Equal(angle + 32 * 100f / 60, spinner.eulerAngles.y, 1);
        player.Execute("wait 4");
        // Four more seconds later the toast's text is no longer shown.
        Assert.DoesNotContain("GUI: Hello", Player.Snapshot());
    }

    [Fact]
    public void GetVersionReadsTheNumberAfterVerUpToTheNextSlash()
    {
        TestKit.Start("util");
        var bundles = LoadAssetBundle.Instance;
        // "VER" matches regardless of case, and the digits run up to the next slash.
        Assert.Equal(12, bundles.getVersion("http://127.0.0.1/bundles/VER12/a.zip"));
        Assert.Equal(4, bundles.getVersion("http://fileserver/drivers/ver4/a.zip"));
        // Each malformed URL gives 0 and logs its own warning.
        foreach (var (url, warning) in new[]
        {
            ("http://127.0.0.1/a.zip", "ver Key not find in url"),
            ("http://127.0.0.1/ver3", "/ Key not find in url"),
            ("http://127.0.0.1/ver/a.zip", "Version number is not present"),
            ("http://127.0.0.1/verX/a.zip", "Version Number error"),
        })
        {
            Assert.Equal(0, bundles.getVersion(url));
            Assert.True(TestKit.Logged(warning), warning);
        }
    }

    [Fact]
    public void MoneyFormatPicksTheUnitByTheRoundedNumber()
    {
        // The unit depends on the rounded number: 999.6 rounds to 1000, which shows as 1K, while
        // 999.4 stays 999.
        Assert.Equal("999", MoneyFormat.toMillionFormat(999.4));
        Assert.Equal("1K", MoneyFormat.toMillionFormat(999.6));
        // 2.45 million rounds to one decimal as 2.5M.
        Assert.Equal("2.5M", MoneyFormat.toMillionFormat(2450000));
        Assert.Equal("7B", MoneyFormat.toMillionFormat(7e9));
        // A trillion has no unit and is written out in full.
        Assert.Equal("1000000000000", MoneyFormat.toMillionFormat(1e12));
    }

    [Fact]
    public void DownloadTextFileTriesOnceMoreThanItsRetriesThenGivesNull()
    {
        var player = TestKit.Start("util");
        using (var server = new LocalServer(t => t == Probe ? Ok : null))
        {
            // With 2 retries the missing file is requested 3 times before the callback gets null.
            player.Execute("call NetworkInspector.downloadTextFile " + server.Url + "/missing.txt text 2");
            player.Execute("wait 0.2");
            Assert.True(TestKit.Logged("text(null)"));
            Assert.Equal(3, server.Hits("/missing.txt"));
            Assert.Equal(2, server.Hits(Probe));
        }
    }

    [Fact]
    public void PoolGivesNullWhileEveryObjectIsInUse()
    {
        TestKit.Start("util");
        var pool = Object.FindObjectOfType<Pool>();
        // The pool holds two objects: a third request gives null, and deactivating one makes the
        // same object available again.
        var taken = new[] { pool.GetObject(), pool.GetObject() };
        Assert.NotSame(taken[0], taken[1]);
        Assert.Null(pool.GetObject());
        taken[1].SetActive(false);
        Assert.Same(taken[1], pool.GetObject());
    }

    static byte[] Zip(string name, string text)
    {
        var bytes = new MemoryStream();
        // leaveOpen keeps the memory stream readable after the archive is disposed, which finishes
        // the zip before ToArray.
        using (var zip = new ZipArchive(bytes, ZipArchiveMode.Create, true))
        using (var writer = new StreamWriter(zip.CreateEntry(name).Open())) writer.Write(text);
        return bytes.ToArray();
    }

    /// <summary>The proxy setting: every host but this machine goes to the running test server (or
    /// a closed local port).</summary>
    sealed class LocalProxy : IWebProxy
    {
        /// <summary>
        /// Port 9 on this machine is used until a server starts and replaces this address.
        /// </summary>
        public static Uri Address = new Uri("http://127.0.0.1:9/");
        public ICredentials Credentials { get; set; }
        public Uri GetProxy(Uri destination) { return Address; }
        /// <summary>
        /// Loopback hosts bypass the proxy, so direct requests reach the server's own port.
        /// </summary>
        public bool IsBypassed(Uri host) { return host.IsLoopback; }
    }

    /// <summary>An HTTP server on 127.0.0.1, one request at a time: answer(target) gives the body for
    /// the request line's target (a path, or a proxied full URL), null for 404.</summary>
    sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; the port actually used is read back for Url.
        /// </summary>
        readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Func<string, byte[]> m_Answer;
        readonly List<string> m_Requests = new List<string>();
        public readonly string Url;

        public LocalServer(Func<string, byte[]> answer)
        {
            m_Answer = answer;
            m_Listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            LocalProxy.Address = new Uri(Url);
            // A background thread does not keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The lock is needed because the server thread adds requests while tests read them.
        /// </summary>
        public int Hits(string target) { lock (m_Requests) return m_Requests.Count(r => r == target); }

        void Serve()
        {
            try
            {
                while (true)
                    using (var client = m_Listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var head = new StringBuilder();
                        int b;
                        while (!head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0) head.Append((char)b);
                        // The second word of the request line is the target: a path when called
                        // directly, or a full URL when the request came through the proxy.
                        string target = head.ToString().Split(' ')[1];
                        lock (m_Requests) m_Requests.Add(target);
                        byte[] body = m_Answer(target);
                        // "Connection: close" matches disposing the client after each reply, so
                        // each request uses a new connection.
                        var reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + (body != null ? "200 OK" : "404 Not Found") +
                            "\r\nContent-Length: " + (body ?? new byte[0]).Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(reply, 0, reply.Length);
                        if (body != null) stream.Write(body, 0, body.Length);
                    }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose() { m_Listener.Stop(); }
    }
}
