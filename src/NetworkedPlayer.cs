using UnityEngine;

/// <summary>
/// Syncs a player's transform and puzzle flags and copies them into RulesManager by player number.
/// </summary>
public class NetworkedPlayer : Photon.MonoBehaviour, IPunObservable
{
	public PhotonView myPView;

	private int playerNumber;
	
	public Camera myCamera;
	public FirstPersonController myFPSC;
	public MeshRenderer myMRender;
	public AudioListener myListener;

	public bool isFinishedWithPuzzle;

	public bool isReadyForNextLevel;
	// Use this for initialization
	void Start ()
	{
		myMRender = this.gameObject.GetComponent<MeshRenderer>();
		// The owner's score holds their player number, 1 to 4, and picks the colour.
		myMRender.material = RulesManager.main.GetPlayerMaterial( myPView.owner.GetScore());

		if(photonView.isMine)
		{				//this is my local player
		}
		else
		{				//this is not my player, it's a networked player
			// Remote copies must not read input, render or listen, or they would fight the local
			// player.
			myCamera.enabled = false;
			myFPSC.enabled = false;
			myListener.enabled = false;

			PickUpObject pObj = this.gameObject.GetComponent<PickUpObject>();
			if (pObj != null)
			{
				pObj.enabled = false;
			}

			//also disable the character controller
			CharacterController ch = this.gameObject.GetComponent<CharacterController>();
			
			if(ch != null)
			{
				ch.enabled = false;
			}
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		int currentLevel = RulesManager.main.level;

		// Read order must match write order exactly: position, rotation, finished, ready.
		if(stream.isWriting)
		{			//this is the local player, send position and rotation
			stream.SendNext(this.transform.position);
			stream.SendNext(this.transform.rotation);
			stream.SendNext(isFinishedWithPuzzle);
			stream.SendNext(isReadyForNextLevel);

			if (currentLevel == 0)
			{
				//nothing for level 0 at this point
			}
		}
		else
		{			//this is a networked player (an editor copy), collect position and rotation
			this.transform.position = (Vector3)stream.ReceiveNext();
			this.transform.rotation = (Quaternion)stream.ReceiveNext();
			isFinishedWithPuzzle = (bool)stream.ReceiveNext();
			isReadyForNextLevel = (bool)stream.ReceiveNext();

			if (currentLevel == 0)
			{
				//nothing for level 0 at this point
			}
		}
	}

	void Update()
	{
		// Score 1 to 4 maps to index 0 to 3; a score of 0 would index -1.
		RulesManager.main.playerHasCompleted[myPView.owner.GetScore() - 1] = isFinishedWithPuzzle;
		RulesManager.main.playerIsReadyForNextLevel[myPView.owner.GetScore() - 1] = isReadyForNextLevel;
	}
}
