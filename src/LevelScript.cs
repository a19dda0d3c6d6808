/*
 * For player number 4, removes jumping every frame and marks that player's puzzle finished once
 * players 1 to 3 have completed theirs.
 */
using UnityEngine;

public class LevelScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (ServerManager.main.playerNum == 4)
		{
			ServerManager.main.playerRef.GetComponent<FirstPersonController>().jumpSpeed = 0.0f;

			if (RulesManager.main.playerHasCompleted[0] && RulesManager.main.playerHasCompleted[1] && RulesManager.main.playerHasCompleted[2])
			{
				ServerManager.main.playerRef.GetComponent<NetworkedPlayer>().isFinishedWithPuzzle = true;
			}
		}
	}
}
