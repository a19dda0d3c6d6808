using UnityEngine;

/// <summary>
/// On contact with an object carrying tagToFind, uses ItemToActivate or, without one, marks the
/// local player finished.
/// </summary>
public class Connector : MonoBehaviour {

	public string tagToFind;
	public GameObject ItemToActivate;
	public bool fireOnce;
	public bool destroyContactObject;

	private bool isDone;

	public AudioSource SFXOnAccept;

	// Use this for initialization
	void Start () {
		if (ItemToActivate != null && ItemToActivate.GetComponent<IUsable> () == null) {
			Debug.Log ("Warning: " + ItemToActivate.name + " Does not have a IUsable Component!");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col) {
		// With fireOnce, the first accepted contact stops all later ones.
		if (fireOnce && isDone) {
			return;
		}

		PhotonView pView = col.gameObject.GetComponent<PhotonView> ();
		if (pView == null )
			Debug.Log ("Not photonview found on " + col.gameObject.name);

		if (col.gameObject.tag.Equals (tagToFind)) {
			//activate the thing
			if (ItemToActivate != null) {
				if (ItemToActivate.GetComponent<IUsable> () != null) {
					ItemToActivate.GetComponent<IUsable> ().Use ();
				} else {
					Debug.Log ("ERROR: NO IUSABLE COMPONENT FOUND ON " + ItemToActivate.name);
				}
			}

			// This handles puzzles which require less interactivity and performs score actions (sucess/failure) upon object contact 
			else if (ServerManager.main.playerRef != null) {
				if (pView == null || pView.owner == PhotonNetwork.player) {
					ServerManager.main.playerRef.
					GetComponent<NetworkedPlayer> ().isFinishedWithPuzzle = true;
				}
			}
				
			if (destroyContactObject) {
				// The owner removes a networked object for everyone; one without a view goes here.
				if (pView == null)
					Destroy(col.gameObject);
				else if (pView.isMine)
					PhotonNetwork.Destroy(col.gameObject);
			}

			isDone = true;

			if (pView != null && pView.isMine && SFXOnAccept != null) {
				SFXOnAccept.Play ();
			}
		}
	}
}
