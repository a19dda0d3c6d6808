/*
 * Tracks each of four players' completion and readiness for one puzzle level, opening the doors
 * once all have completed and, on the master client, loading the next level once all are ready.
 * Update polls GetIsFinished every frame, which also keeps the green lights in step with the
 * completion flags.
 */
using UnityEngine;

public class RulesManager : MonoBehaviour {

    public static RulesManager main = null;

    public int level;
    public string nextLevelName;
    public Material[] playerMaterials;
    public Transform[] objectSpawnPoints;
    private GameObject[] doors;
    public AudioSource[] SFXDoorOpen;
    public GameObject[] greenLights = new GameObject[4];
    public bool[] playerHasCompleted = new bool[4];
    public bool[] playerIsReadyForNextLevel = new bool[4];
    public bool puzzleFinished;

    /// <summary>
    /// Keeps the first instance as main and destroys the GameObject of any later one.
    /// </summary>
    void Awake() {
        if (main == null) {
            main = this;
        } else {
            Destroy(this.gameObject);
        }
    }

    void Start() {
        doors = GameObject.FindGameObjectsWithTag("door");
    }

    /// <summary>
    /// Takes a 1-based player number: i = 1 returns playerMaterials[0].
    /// </summary>
    public Material GetPlayerMaterial(int i) {
        return playerMaterials[i - 1];
    }

    void Update() {
        if (GetIsFinished() && !puzzleFinished) {
            for (int j = 0; j < doors.Length; j++) {
                doors[j].SetActive(false);
            }
            // Emptying the array together with puzzleFinished makes this block run only once.
            doors = new GameObject[0];
            puzzleFinished = true;

            // Plays only the sound slot of the local player, e.g. playerNum 2 plays
            // SFXDoorOpen[1].
            if (SFXDoorOpen.Length >= ServerManager.main.playerNum) {
                if (SFXDoorOpen[ServerManager.main.playerNum - 1] != null) {
                    SFXDoorOpen[ServerManager.main.playerNum - 1].Play();
                }
            }
        }

        if (PhotonNetwork.isMasterClient) {
            bool nextLevel = true;
            for (int k = 0; k < playerIsReadyForNextLevel.Length; k++) {
                if (playerIsReadyForNextLevel[k] == false) {
                    nextLevel = false;
                }
            }
            // Runs every frame while all four flags stay true.
            if (nextLevel) {
                PhotonNetwork.automaticallySyncScene = true;
                PhotonNetwork.LoadLevel(nextLevelName);
            }
        }
    }

    /// <summary>
    /// Side effect: greenLights must have at least as many entries as playerHasCompleted, and once
    /// puzzleFinished is set every light stays on.
    /// </summary>
    public bool GetIsFinished() {
        bool isFinished = true;

        for (int j = 0; j < playerHasCompleted.Length; j++) {
            if (greenLights[j].GetActive() != playerHasCompleted[j]) {
                greenLights[j].SetActive(playerHasCompleted[j] || puzzleFinished);
            }
            if (playerHasCompleted[j] == false) {
                isFinished = false;
            }
        }

        return isFinished;
    }
}
