/*
 * A plate that sinks 0.5 units when something enters, or only a player if playerOnly is set, and
 * rises again when it leaves. Entering marks the local player's puzzle finished when the local
 * score equals playerToFinish. Leaving clears that mark unless the whole puzzle is already
 * finished.
 */
using UnityEngine;

public class PressurePlate : MonoBehaviour
{

	public bool playerOnly;
	public int playerToFinish;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
		if (!playerOnly || other.tag.Equals ("Player")) {

			float newPlatformPos = transform.localPosition.y - 0.5f;
			transform.localPosition = new Vector3 (transform.localPosition.x, newPlatformPos, transform.localPosition.z);

			// The local player's score serves as its player number here, the same value
			// NetworkedPlayer uses for indexing.
			if (PhotonNetwork.player.GetScore () == playerToFinish) {
				ServerManager.main.playerRef.
					GetComponent<NetworkedPlayer> ().isFinishedWithPuzzle = true;
			}
		}
    }
    public void OnTriggerExit(Collider other)
    {
		if (!playerOnly || other.tag.Equals ("Player")) {
			float newPlatformPos = transform.localPosition.y + 0.5f;
			transform.localPosition = new Vector3 (transform.localPosition.x, newPlatformPos, transform.localPosition.z);

			if (!RulesManager.main.puzzleFinished) {
				ServerManager.main.playerRef.
					GetComponent<NetworkedPlayer> ().isFinishedWithPuzzle = false;
			}
		}
    }
}
