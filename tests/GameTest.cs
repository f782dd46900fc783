/*
 * Every test class derives from GameTest. Its constructor points the game's save folder at a new
 * temporary directory, captures console output into a buffer and clears static switches left by
 * earlier tests, and Dispose undoes those steps. Tests drive the game through Commands.Run scripts
 * and read results back through scene paths. Proxy is started once when the assembly loads; it
 * serves every download from a local listener and records the addresses asked for. StartGame may
 * be called again inside one test to simulate a relaunch, because the temporary folder lasts until
 * Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>Each test starts the game as the example does, on a fresh persistent data folder, with the
/// console captured and downloads going through a proxy on this machine.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A fresh GUID name for each instance, so no test sees files saved by another. Saved and
    /// Dispose both work on this folder.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "card-game-test-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The real console, kept so Dispose can restore it after output has captured everything
    /// written during the test.
    /// </summary>
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        // Set before the first StartGame, so every save and load in the test lands in this
        // instance's folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Console.SetOut(output);
        // Static switches outlive a test: Job17 and Job19 set Fail and Job14 makes the ad fail, so
        // each test resets them to success.
        Proxy.Fail = false;
        Advertisement.result = ShowResult.Finished;
    }

    /// <summary>A new start of the program: nothing left from a former run but the saved game.</summary>
    protected void StartGame()
    {
        // Clearing the engine and the shown popup before MainScene.Start makes a second call act
        // as a relaunch that keeps only the files in the folder.
        Engine.Reset();
        MNPopup.shown = null;
        MainScene.Start();
    }

    protected void Do(params string[] commands)
    {
        // Commands run strictly in order. A "wait" step lets queued animations and coroutines
        // advance before the next tap.
        foreach (string command in commands) Commands.Run(command);
    }

    protected GameObject Find(string path) { return Commands.Find(path); }
    protected string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
    protected PlayerM Player { get { return PlayerManager.instance.p; } }
    protected RoundData[] Catalogue { get { return PlayerGenerator.instance.allRoundData; } }
    protected List<RoundData> Collection { get { return SaveLoadCards.instance.cardToSave; } }
    /// <summary>
    /// Only active children count, so slots that are present but hidden are left out. Names come in
    /// child order.
    /// </summary>
    protected string[] ShownIn(string grid) { return Find(grid).transform.Children().Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray(); }
    protected bool Saved(string file) { return File.Exists(Path.Combine(folder, file)); }

    protected void Register(string name = "Tigers")
    {
        // With this club the saved Club_Id becomes "202", which later tests use for the crest and
        // the profile picture.
        Do("wait 0.5", "tap Choose League", "wait 0.5", "tap Southern League", "wait 0.5", "tap Olive Athletic", "type club_name " + name, "tap Register");
    }

    /// <summary>Taps the armed pack, then its revealed best card, then Save.</summary>
    protected void OpenPack() { Do("tap Pack_sprite", "wait 6", "tap best_card", "wait 3", "tap Save"); }

    public void Dispose()
    {
        // The engine is reset before the console is restored and the folder deleted, so nothing
        // from this scene writes into the next test.
        Engine.Reset();
        Console.SetOut(console);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}

static class TransformExtensions
{
    /// <summary>
    /// Children are listed in index order and copied into an array, so callers can still walk them
    /// after the hierarchy changes.
    /// </summary>
    public static Transform[] Children(this Transform t) { return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray(); }
}

/// <summary>An HTTP proxy on the loopback address: it answers every GET with a 2 x 3 PNG header, or 404
/// while Fail is set, and keeps the addresses asked for.</summary>
public static class Proxy
{
    /// <summary>
    /// Volatile because the listener thread reads it while the test thread sets it.
    /// </summary>
    public static volatile bool Fail;
    /// <summary>
    /// Holds the second token of each request line. Because the request comes through a proxy, that
    /// token is the full URL, so tests match it with EndsWith.
    /// </summary>
    public static readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
    public static readonly byte[] Picture = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 2, 0, 0, 0, 3, 8, 6, 0, 0, 0 };

    /// <summary>
    /// ModuleInitializer runs once as the test assembly loads, before any test creates a WWW, so
    /// the proxy variables are already set.
    /// </summary>
    [ModuleInitializer]
    internal static void Start()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        foreach (string name in new[] { "http_proxy", "HTTP_PROXY" }) Environment.SetEnvironmentVariable(name, address);
        // An empty no_proxy leaves no host exempt, so every request goes through this listener.
        foreach (string name in new[] { "no_proxy", "NO_PROXY" }) Environment.SetEnvironmentVariable(name, "");
        // Clients are answered one at a time. The thread is a background thread so it never keeps
        // the test process alive.
        new Thread(() => { while (true) Answer(listener.AcceptTcpClient()); }) { IsBackground = true }.Start();
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine() ?? "";
            // Skips the remaining header lines up to the blank line that ends them. A request line
            // with no target enqueues null.
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            Requests.Enqueue(request.Split(' ').ElementAtOrDefault(1));
            byte[] head = Encoding.ASCII.GetBytes(Fail ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"
                : "HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: " + Picture.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            // The body goes out only on success, matching the Content-Length sent in the head.
            if (!Fail) stream.Write(Picture, 0, Picture.Length);
        }
    }
}
