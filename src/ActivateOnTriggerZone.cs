/*
 * Shows or hides one or two objects while a player stands in this trigger zone. The trigger
 * callbacks only set the private flag, and Update copies that flag onto the targets every frame,
 * so they follow it even if something else toggles them. flipActive inverts the logic and also
 * sets the starting state.
 */
using UnityEngine;

public class ActivateOnTriggerZone : MonoBehaviour {

	private bool active;

	public GameObject objectToActivate;
	public GameObject objectToActivate2;
	public bool flipActive;

	public AudioSource SFXStepOn;
	public AudioSource SFXStepOff;

	// Use this for initialization
	void Start () {
		active = flipActive;
	}
	
	// Update is called once per frame
	void Update () {
		if (objectToActivate.GetActive () != active) {
			objectToActivate.SetActive (active);
		}
		if (objectToActivate2 != null && objectToActivate2.GetActive () != active) {
			objectToActivate2.SetActive (active);
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.tag.Equals ("Player")) {
			if (flipActive) {
				active = false;
			} else {
				active = true;
			}

			PhotonView pView = col.gameObject.GetComponent<PhotonView>();
			// Only the client that owns the colliding player plays the step sound, so remote
			// avatars entering the zone stay silent.
			if (pView.isMine && SFXStepOn != null) {
				SFXStepOn.Play ();
			}
		}
	}
		
	void OnTriggerExit(Collider col) {
		if (col.tag.Equals ("Player")) {
			if (flipActive) {
				active = true;
			} else {
				active = false;
			}

			PhotonView pView = col.gameObject.GetComponent<PhotonView>();
			if (pView.isMine && SFXStepOff != null) {
				SFXStepOff.Play ();
			}
		}
	}
		
}
