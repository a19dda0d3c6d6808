/*
 * Spawns a networked prefab at this object's pose for one chosen player. It retries every frame
 * until ServerManager.main exists and a player number is assigned. The matching client then
 * instantiates the prefab through Photon, and every other numbered client just removes this
 * spawner.
 */
using UnityEngine;

public class SpawnANetworkedObject : MonoBehaviour {
	
	public string prefabName;
	public int WhichPlayerShouldOwnMe = 1;

	// Use this for initialization
	void Start () {
		attemptToSpawn ();
	}
	
	// Update is called once per frame
	void Update () {
		attemptToSpawn ();
	}

	void attemptToSpawn()
	{
		if (ServerManager.main != null)
		{
			if (ServerManager.main.playerNum == WhichPlayerShouldOwnMe)
			{
				GameObject spawnedMe = PhotonNetwork.Instantiate(prefabName, this.transform.position, this.transform.rotation, 0);
				if (spawnedMe != null)
				{
					PhotonView pv = spawnedMe.GetComponent<PhotonView>();
					if (pv != null)
					{
						if (pv.owner != PhotonNetwork.player)
						{
							Debug.Log("Did not gain ownership for " + spawnedMe.name);
							pv.RequestOwnership();
						}
					}
				}
				Destroy (this.gameObject);
				// Destroy only takes effect at the end of the frame, so the number is reset to
				// stop a second spawn if attemptToSpawn runs again before then.
				WhichPlayerShouldOwnMe = 0;

			} else if (ServerManager.main.playerNum != 0)
			{
				Destroy (this.gameObject);
			}
		}
	}
}
