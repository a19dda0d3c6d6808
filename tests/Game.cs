// Runs the game as players do: the game server's stand-in on a free port, and one example
// process a player, fed keys on standard input and read from what it prints.
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

sealed class Game : IDisposable
{
    static readonly string configuration = Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(AppContext.BaseDirectory)))!;
    static readonly string root = Root(new DirectoryInfo(AppContext.BaseDirectory));
    readonly List<Player> running = new();
    readonly string address;
    public readonly Player Server;

    public Game()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = Run("stubs/PhotonServer", "PhotonServer");
        Server.WaitFor("listening");
    }

    static string Root(DirectoryInfo dir) => Directory.Exists(Path.Combine(dir.FullName, "example")) ? dir.FullName : Root(dir.Parent!);

    Player Run(string project, string name)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(root, project, "bin", configuration, "net10.0", name + ".dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = root,
        };
        start.Environment["PHOTON_SERVER"] = address;
        var player = new Player(Process.Start(start)!);
        running.Add(player);
        return player;
    }

    // A player in the menu.
    public Player Menu() => Run("example", "example");

    // A player who clicked Play and took the given slot.
    public Player Join(int slot)
    {
        Player player = Menu();
        player.Send("click Play");
        player.WaitFor("SUCCESS: Found Player Number: " + slot);
        return player;
    }

    public void Dispose()
    {
        foreach (Player player in running) player.Quit();
    }
}

sealed class Player
{
    readonly Process process;
    readonly List<string> lines = new();
    int read;

    public Player(Process process)
    {
        this.process = process;
        process.OutputDataReceived += (_, e) =>
        {
            if (e.Data == null) return;
            lock (lines) { lines.Add(e.Data); Monitor.PulseAll(lines); }
        };
        process.BeginOutputReadLine();
    }

    public void Send(params string[] input)
    {
        foreach (string line in input) process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    // Waits for a line holding text, past the lines already waited for, and returns it.
    public string WaitFor(string text, int seconds = 30)
    {
        var deadline = DateTime.UtcNow.AddSeconds(seconds);
        lock (lines)
        {
            while (true)
            {
                for (; read < lines.Count; read++)
                    if (lines[read].Contains(text)) return lines[read++];
                TimeSpan left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero || !Monitor.Wait(lines, 1000) && process.HasExited)
                    throw new TimeoutException($"no '{text}' in:\n" + string.Join("\n", lines));
            }
        }
    }

    // The screen after the keys sent so far: each camera's view, then what the GUI drew.
    public string Look()
    {
        Send("look");
        WaitFor("--");
        lock (lines)
        {
            int first = read - 1;
            while (first > 0 && Regex.IsMatch(lines[first - 1], "^(camera |  |gui: )")) first--;
            return string.Join("\n", lines.Skip(first).Take(read - 1 - first));
        }
    }

    // Looks every few frames until the screen shows what is wanted.
    public string LookUntil(Func<string, bool> wanted, int tries = 40)
    {
        for (int i = 0; i < tries; i++)
        {
            string screen = Look();
            if (wanted(screen)) return screen;
            Send("10");
        }
        throw new TimeoutException("the screen never showed what was wanted:\n" + Look());
    }

    public int Count(string text)
    {
        lock (lines) return lines.Count(l => l.Contains(text));
    }

    public bool Exits() => process.WaitForExit(10000);

    public void Quit()
    {
        if (!process.HasExited) process.Kill(true);
        process.WaitForExit();
    }

    // Where an object (or a camera, with "camera NAME") stands on a screen.
    public static float[] At(string screen, string name)
    {
        Match m = Regex.Match(screen, Regex.Escape(name) + @" at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
        Assert.True(m.Success, name + " is not on the screen:\n" + screen);
        return new[] { 1, 2, 3 }.Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    // What one camera shows.
    public static string[] Seen(string screen, string camera) =>
        screen.Split('\n').SkipWhile(l => !l.StartsWith("camera " + camera)).Skip(1).TakeWhile(l => l.StartsWith("  ")).ToArray();
}
