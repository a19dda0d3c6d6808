/*
 * Connects to Photon once and keeps a single persistent ServerManager across scene loads. After
 * the lobby is joined it joins or creates a hidden four-player room. On entering the room it
 * claims the lowest free player number 1 to 4, stored as the player's score so other clients see
 * it, and spawns the networked player at the matching spawn point. When a scene change destroys
 * the player object, Update respawns it at the new scene's spawn point for that number.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServerManager : MonoBehaviour {

    static public ServerManager main = null;

    /// <summary>
    /// Passed to ConnectUsingSettings.
    /// </summary>
    private const string version = "V1";

    /// <summary>
    /// Stays 0 until a slot is claimed, and Update does nothing while it is 0.
    /// </summary>
    public int playerNum = 0;
    public GameObject playerRef;
    private GameObject cam;

    public Transform[] SpawnPoints = new Transform[4];

    public Dictionary<string, GameObject> dic = new Dictionary<string, GameObject>();

    public string roomName = "MyRoomName";
    public string playerPrefabName = "NetworkedPlayer";

    void Start() {
        if (main == null) {
            main = this;
            DontDestroyOnLoad(this.gameObject);
            PhotonNetwork.ConnectUsingSettings(version);
        } else {
            Destroy(this.gameObject);
        }
    }

    void OnJoinedLobby() {
        RoomOptions tRoomOptions = new RoomOptions() { IsVisible = false, MaxPlayers = 4 };
        // Every client with the same roomName meets in the same room, since the name only gets a
        // fixed prefix.
        PhotonNetwork.JoinOrCreateRoom("GGJ2018" + roomName, tRoomOptions, TypedLobby.Default);
    }

    void OnJoinedRoom() {
        if (PhotonNetwork.room.PlayerCount == 0) {
            playerNum = 1;
            PhotonNetwork.player.SetScore(1);
        } else {
            // A player's score doubles as their synced slot number. isNumTaken is set when
            // some player already holds slot i.
            for (int i = 1; i <= 4; i++) {
                bool isNumTaken = false;
                for (int j = 0; j < PhotonNetwork.room.PlayerCount; j++) {
                    if (i == PhotonNetwork.playerList[j].GetScore()) {
                        isNumTaken = true;
                    }
                }
                if (isNumTaken == false) {
                    playerNum = i;
                    PhotonNetwork.player.SetScore(i);
                    Debug.Log("SUCCESS: Found Player Number: " + i);
                    // Setting i past 4 ends the loop after the first free slot: with scores 1 and
                    // 3 taken, the player gets 2.
                    i = 5;
                }
            }
            if (playerNum == 0) {
                Debug.Log("ERROR: Was not able to find a player number!");
            }
        }

        Debug.Log("Master Status: " + PhotonNetwork.isMasterClient);

        PhotonNetwork.automaticallySyncScene = true;
        // Spawn point index is playerNum - 1, so slot 1 uses SpawnPoints[0].
        playerRef = PhotonNetwork.Instantiate(playerPrefabName, SpawnPoints[playerNum - 1].position, SpawnPoints[playerNum - 1].rotation, 0);

        dic.Add(playerRef.name, playerRef);
    }

    void Update () {
        if (playerNum != 0 && playerRef == null) {
            // Looks up a tag built from the slot number, e.g. "SpawnPoint3" for player 3, and
            // retries every frame until one exists.
            GameObject spawnPoint = GameObject.FindGameObjectWithTag("SpawnPoint" + playerNum);
            if (spawnPoint != null) {
                playerRef  = PhotonNetwork.Instantiate(playerPrefabName, spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
            }
        }
    }
}
