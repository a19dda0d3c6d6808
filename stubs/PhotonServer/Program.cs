// Plain stand-in for the networking library's game server: a console program on loopback at the
// port that PHOTON_SERVER (host:port) names. Rooms by version and name, actor numbers, MaxPlayers,
// player scores, and the instantiations and level that later joiners get; everything else is
// relayed to the room's other players.
using System.Net;
using System.Net.Sockets;

string setting = Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1:5055";
var listener = new TcpListener(IPAddress.Loopback, int.Parse(setting[(setting.LastIndexOf(':') + 1)..]));
listener.Start();
Console.WriteLine("game server listening on " + listener.LocalEndpoint);
var rooms = new Dictionary<string, GameRoom>();
var gate = new object();
while (true)
{
    TcpClient tcp = listener.AcceptTcpClient();
    new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
}

void Serve(TcpClient tcp)
{
    var me = new Peer(new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" });
    var reader = new StreamReader(tcp.GetStream());
    string version = "";
    GameRoom? room = null;
    try
    {
        for (string? line; (line = reader.ReadLine()) != null;)
        {
            string[] m = line.Split(' ');
            lock (gate)
            {
                if (m[0] == "hello")
                {
                    version = m[1];
                    me.Send("lobby");
                }
                else if (m[0] == "join" && room == null)
                {
                    if (!rooms.TryGetValue(version + "/" + m[1], out room))
                        rooms[version + "/" + m[1]] = room = new GameRoom { Key = version + "/" + m[1], Max = int.Parse(m[2]) };
                    if (room.Max > 0 && room.Peers.Count >= room.Max)
                    {
                        room = null;
                        me.Send("full");
                        continue;
                    }
                    me.Actor = room.NextActor++;
                    foreach (Peer other in room.Peers)
                    {
                        me.Send($"player {other.Actor} {other.Score}");
                        other.Send($"player {me.Actor} 0");
                    }
                    room.Peers.Add(me);
                    me.Send("joined " + me.Actor);
                    if (room.Level != null) me.Send("level " + room.Level);
                    foreach (string[] inst in room.Instantiated) me.Send(string.Join(" ", inst));
                    Console.WriteLine($"actor {me.Actor} joined {m[1]} ({version})");
                }
                else if (room != null)
                {
                    switch (m[0])
                    {
                        case "score": me.Score = int.Parse(m[1]); line = $"player {me.Actor} {m[1]}"; break;
                        case "inst": room.Instantiated.Add(m); break;
                        case "owner": room.Instantiated.Where(i => i[1] == m[1]).ToList().ForEach(i => i[2] = m[2]); break;
                        case "destroy": room.Instantiated.RemoveAll(i => i[1] == m[1]); break;
                        case "level": room.Level = m[1]; room.Instantiated.Clear(); break;
                    }
                    foreach (Peer other in room.Peers.Where(p => p != me)) other.Send(line);
                }
            }
        }
    }
    catch (IOException) { }
    lock (gate)
    {
        if (room == null || !room.Peers.Remove(me)) return;
        room.Instantiated.RemoveAll(i => i[2] == me.Actor.ToString());
        foreach (Peer other in room.Peers) other.Send("leave " + me.Actor);
        if (room.Peers.Count == 0) rooms.Remove(room.Key);
        Console.WriteLine($"actor {me.Actor} left");
    }
}

class GameRoom
{
    public int Max, NextActor = 1;
    public string Key = "";
    public string? Level;
    public List<Peer> Peers = new();
    public List<string[]> Instantiated = new();
}

class Peer(StreamWriter writer)
{
    public int Actor, Score;

    public void Send(string line)
    {
        try { writer.WriteLine(line); } catch (IOException) { } catch (ObjectDisposedException) { }
    }
}
