// Replacement for the networking library's PhotonNetwork: a line protocol over TCP to the game
// server's stand-in (stubs/PhotonServer), pumped inside the engine's frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    public static IPunPrefabPool PrefabPool;
    public static bool automaticallySyncScene;
    public static readonly PhotonPlayer player = new PhotonPlayer();
    public static Room room;

    internal static readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
    static readonly ConcurrentQueue<string> inbox = new ConcurrentQueue<string>();
    static StreamWriter writer;
    static string levelLoading;
    static int lastViewId, frames;

    public static PhotonPlayer[] playerList => players.Values.ToArray();
    // The master client is the one with the lowest actor number in the room.
    public static bool isMasterClient => room != null && players.Keys.First() == player.ID;

    // Connects to the server that PHOTON_SERVER names (host:port) and joins its lobby.
    public static bool ConnectUsingSettings(string gameVersion)
    {
        string server = Environment.GetEnvironmentVariable("PHOTON_SERVER") ?? "127.0.0.1:5055";
        int colon = server.LastIndexOf(':');
        try
        {
            var tcp = new TcpClient(server.Substring(0, colon), int.Parse(server.Substring(colon + 1)));
            writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(tcp.GetStream());
            new Thread(() =>
            {
                try { for (string line; (line = reader.ReadLine()) != null;) inbox.Enqueue(line); }
                catch (IOException) { }
                inbox.Enqueue("closed");
            }) { IsBackground = true }.Start();
        }
        catch (SocketException e)
        {
            Debug.Log("ERROR: cannot reach the game server at " + server + ": " + e.Message);
            return false;
        }
        var handler = new GameObject("PhotonMono");
        UnityEngine.Object.DontDestroyOnLoad(handler);
        handler.AddComponent<PhotonHandler>();
        Send("hello", gameVersion);
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Send("join", roomName, roomOptions.MaxPlayers);
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        int id = player.ID * 1000 + ++lastViewId;
        Send("inst", id, player.ID, prefabName, position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w);
        return Build(id, player, prefabName, position, rotation);
    }

    // Only the owner or the master client removes an object, for every player.
    public static void Destroy(GameObject targetGo)
    {
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view == null || !(view.isMine || isMasterClient))
        {
            Debug.Log("ERROR: cannot destroy " + targetGo.name + ": not its owner nor the master client");
            return;
        }
        Send("destroy", view.viewID);
        Remove(view.viewID);
    }

    // The master client loads the level, and the others follow when automaticallySyncScene is set.
    public static void LoadLevel(string levelName)
    {
        Send("level", levelName);
        Load(levelName);
    }

    internal static void Send(params object[] fields)
    {
        if (writer == null) return;
        try { writer.WriteLine(string.Join(" ", fields.Select(f => Convert.ToString(f, CultureInfo.InvariantCulture)))); }
        catch (IOException) { Debug.Log("ERROR: lost the game server"); writer = null; }
    }

    static void Load(string levelName)
    {
        levelLoading = levelName;
        SceneManager.LoadScene(levelName);
    }

    static GameObject Build(int id, PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject go = PrefabPool.Instantiate(prefabName, position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        view.viewID = id;
        view.owner = owner;
        views[id] = view;
        return go;
    }

    static void Remove(int id)
    {
        if (views.Remove(id, out PhotonView view) && view != null) PrefabPool.Destroy(view.gameObject);
    }

    static PhotonPlayer Player(string actor)
    {
        int id = int.Parse(actor);
        if (!players.TryGetValue(id, out PhotonPlayer p)) players[id] = p = new PhotonPlayer { ID = id };
        return p;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Runs once a frame: applies what arrived, held back while a level loads, and several times
    // a second has each owned view's observers write their state for the other players.
    internal static void Pump()
    {
        if (levelLoading != null && SceneManager.GetActiveScene().name != levelLoading) return;
        levelLoading = null;
        while (levelLoading == null && inbox.TryDequeue(out string line)) Handle(line.Split(' '));

        if (room == null || ++frames % 6 != 0) return;
        foreach (PhotonView view in views.Values.Where(v => v != null && v.isMine && v.gameObject.activeInHierarchy).ToList())
        {
            var stream = new PhotonStream { isWriting = true };
            foreach (IPunObservable observer in view.gameObject.GetComponents<IPunObservable>())
                observer.OnPhotonSerializeView(stream, new PhotonMessageInfo());
            if (stream.values.Count > 0)
                Send("ser", view.viewID, string.Join(" ", stream.values.Select(Encode)));
        }
    }

    static string Encode(object value)
    {
        string R(float f) => f.ToString("R", CultureInfo.InvariantCulture);
        switch (value)
        {
            case Vector3 v: return $"v{R(v.x)},{R(v.y)},{R(v.z)}";
            case Quaternion q: return $"q{R(q.x)},{R(q.y)},{R(q.z)},{R(q.w)}";
            case bool b: return b ? "b1" : "b0";
            case int i: return "i" + i;
            default: throw new ArgumentException("cannot send a " + value?.GetType().Name);
        }
    }

    static object Decode(string token)
    {
        float[] f = token.Length > 1 && (token[0] == 'v' || token[0] == 'q') ? token.Substring(1).Split(',').Select(F).ToArray() : null;
        switch (token[0])
        {
            case 'v': return new Vector3(f[0], f[1], f[2]);
            case 'q': return new Quaternion(f[0], f[1], f[2], f[3]);
            case 'b': return token == "b1";
            default: return int.Parse(token.Substring(1));
        }
    }

    static void Broadcast(string callback)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) go.SendMessage(callback);
    }

    static void Handle(string[] m)
    {
        switch (m[0])
        {
            case "lobby":
                Broadcast("OnJoinedLobby");
                break;
            case "full":
                Debug.Log("ERROR: the room is full");
                break;
            case "player":
                Player(m[1]).score = int.Parse(m[2]);
                break;
            case "joined":
                player.ID = int.Parse(m[1]);
                players[player.ID] = player;
                room = new Room();
                Broadcast("OnJoinedRoom");
                break;
            case "leave":
                players.Remove(int.Parse(m[1]));
                foreach (int id in views.Where(v => v.Value.owner?.ID == int.Parse(m[1])).Select(v => v.Key).ToList()) Remove(id);
                break;
            case "inst":
                Build(int.Parse(m[1]), Player(m[2]), m[3], new Vector3(F(m[4]), F(m[5]), F(m[6])), new Quaternion(F(m[7]), F(m[8]), F(m[9]), F(m[10])));
                break;
            case "owner":
                if (views.TryGetValue(int.Parse(m[1]), out PhotonView owned)) owned.owner = Player(m[2]);
                break;
            case "destroy":
                Remove(int.Parse(m[1]));
                break;
            case "level":
                if (automaticallySyncScene && SceneManager.GetActiveScene().name != m[1]) Load(m[1]);
                break;
            case "ser":
                if (!views.TryGetValue(int.Parse(m[1]), out PhotonView view) || view == null || view.isMine) break;
                var stream = new PhotonStream();
                stream.values.AddRange(m.Skip(2).Select(Decode));
                foreach (IPunObservable observer in view.gameObject.GetComponents<IPunObservable>())
                    observer.OnPhotonSerializeView(stream, new PhotonMessageInfo());
                break;
            case "closed":
                Debug.Log("Disconnected from the game server");
                room = null;
                break;
        }
    }
}

// The library's hidden object that pumps the network inside the engine's frames.
public class PhotonHandler : MonoBehaviour
{
    void Update() => PhotonNetwork.Pump();
}
