// Replacement for the networking library's views, players, room, stream and extensions: the
// members that the scripts call, compiled with src/.
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner;

    public bool isMine => owner == PhotonNetwork.player;

    // The requester becomes the owner, here at once and for every other player.
    public void RequestOwnership()
    {
        owner = PhotonNetwork.player;
        PhotonNetwork.Send("owner", viewID, owner.ID);
    }
}

public class PhotonPlayer
{
    public int ID;
    internal int score;

    public override string ToString() => "Player #" + ID;
}

public class Room
{
    public int PlayerCount => PhotonNetwork.players.Count;
}

public class RoomOptions
{
    public bool IsVisible = true;
    public byte MaxPlayers;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class PhotonMessageInfo { }

// Values go out in the order the owner writes them and are read back in that order.
public class PhotonStream
{
    internal readonly List<object> values = new List<object>();
    int next;

    public bool isWriting { get; internal set; }

    public void SendNext(object obj) => values.Add(obj);
    public object ReceiveNext() => values[next++];
}

public static class ScoreExtensions
{
    // The score is a player property that every player in the room sees.
    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        player.score = newScore;
        PhotonNetwork.Send("score", newScore);
    }

    public static int GetScore(this PhotonPlayer player) => player.score;
}

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target) => target.activeInHierarchy;
}
