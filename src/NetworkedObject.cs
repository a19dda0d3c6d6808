/*
 * Syncs a physics object over Photon and hands it from player to player. The owner sends position,
 * rotation, a one-shot snap flag and the number of the player meant to receive the object. Other
 * clients make the body kinematic and ease toward the received pose each FixedUpdate. Touching a
 * TransferZone names the next player, parks the object far above the scene and takes it out of the
 * holder's hands. The named client then moves it to its own spawn point and requests ownership
 * until it gets it.
 */
using UnityEngine;

public class NetworkedObject : Photon.MonoBehaviour, IPunObservable
{
	private PhotonView myPView;

	/// <summary>
	/// The fraction of the remaining distance that non-owners cover on each FixedUpdate.
	/// </summary>
	private const float smoothing = 0.1f;
	private Vector3 toPositon;
	private Quaternion toRotation;

	private Rigidbody myRBody;

	private int passToPlayer;

	public bool snapToPosition = true;

	public AudioSource SFXOnGiveOwnership;
	public AudioSource SFXOnGetOwnership;
	public AudioSource SFXOnCollision;
	// Use this for initialization
	void Start()
	{
		if (SFXOnCollision != null)
			SFXOnCollision.volume = 0.0f;
		toRotation = this.transform.rotation;
		myPView = this.gameObject.GetComponent<PhotonView>();
		if (myPView == null )
		{
			Debug.Log ("ERROR! " + this.gameObject.name + " needs a photon view component!");
		}

		myRBody = this.gameObject.GetComponent<Rigidbody> ();
		if (myPView.isMine) {
		} else {
			// Non-owners make the body kinematic so that local physics cannot fight the positions
			// streamed from the owner.
			if (myRBody != null)
				myRBody.isKinematic = true;
		}
	}
		
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) {//we own this object, it's not being transfered
			if (myRBody != null && myRBody.isKinematic == true)
				myRBody.isKinematic = false;
			stream.SendNext (transform.position);
			stream.SendNext (transform.rotation);

			stream.SendNext (snapToPosition);
			// The snap flag is sent once and then cleared, so receivers teleport only on the
			// update after a handoff and interpolate the rest of the time.
			snapToPosition = false;

			stream.SendNext (passToPlayer);
		} else {
			if (myRBody != null && myRBody.isKinematic == false)
				myRBody.isKinematic = true;
			toPositon = (Vector3)stream.ReceiveNext ();
			toRotation = (Quaternion)stream.ReceiveNext ();


			bool changeInPosition = (bool)stream.ReceiveNext ();
			if (changeInPosition) {
				transform.position = toPositon;
				transform.rotation = toRotation;
			}
			passToPlayer = (int)stream.ReceiveNext ();
			// Players are numbered from 1, so the spawn point index is playerNum minus 1. For
			// example, player 2 uses objectSpawnPoints[1].
			if (passToPlayer == ServerManager.main.playerNum) {
				toPositon = RulesManager.main.objectSpawnPoints [ServerManager.main.playerNum - 1].position;
				toRotation = RulesManager.main.objectSpawnPoints [ServerManager.main.playerNum - 1].rotation;

				transform.position = toPositon;
				transform.rotation = toRotation;

				myPView.RequestOwnership ();
			}
		}


	}
	void FixedUpdate()
	{
		// The ownership request repeats every physics step until it is granted. Once this client
		// owns the object, passToPlayer is cleared, and it is then sent as 0, which ends the
		// handoff.
		if (passToPlayer == ServerManager.main.playerNum) {
			if (!photonView.isMine) {
				toPositon = RulesManager.main.objectSpawnPoints [ServerManager.main.playerNum - 1].position;
				toRotation = RulesManager.main.objectSpawnPoints [ServerManager.main.playerNum - 1].rotation;

				transform.position = toPositon;
				transform.rotation = toRotation;

				myPView.RequestOwnership ();
			} else {
				passToPlayer = 0;
				if (SFXOnGetOwnership != null)
				{
					SFXOnGetOwnership.Play ();
				}
			}
		}



		if (!myPView.isMine) {
			transform.position = Vector3.Lerp (transform.position, toPositon, smoothing);
			transform.rotation = Quaternion.Lerp (transform.rotation, toRotation, smoothing);
		}
	}

	void OnTriggerEnter(Collider otherCol)
	{
		if (myPView.isMine) {
			if (otherCol.gameObject.tag.Equals ("TransferZone")) {
				// For example, player 4 passes to 5, which wraps to 1.
				passToPlayer = ServerManager.main.playerNum + 1;
				if (passToPlayer > 4) {
					passToPlayer = 1;
				}

				snapToPosition = true;
				// Parking the object 10,000,000 units up keeps it out of play while ownership
				// changes hands.
				transform.position = Vector3.up * 10000000.0f;
				toPositon = Vector3.up * 10000000.0f;

				transform.rotation = RulesManager.main.objectSpawnPoints [passToPlayer - 1].rotation;
				toRotation = transform.rotation;
				PickUpObject myPickupObject = ServerManager.main.playerRef.GetComponent<PickUpObject> ();
				if (myPickupObject.carriedObject == this.gameObject) {
					myPickupObject.carry = false;
					myPickupObject.carriedObject = null;
				}

				if (SFXOnGiveOwnership != null)
				{
					SFXOnGiveOwnership.Play ();
				}
			}
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if (SFXOnCollision != null && myPView.isMine)
		{
			if (col.impulse.magnitude > 3.0f)
			{
				SFXOnCollision.time = 0.0f;
				// Harder hits play louder and lower. An impulse of 8 gives a volume of 0.01 + 5/50
				// = 0.11 and a pitch of 1.2 - 5/20 = 0.95.
				SFXOnCollision.volume = 0.01f + (col.impulse.magnitude - 3.0f) / 50.0f;
				SFXOnCollision.pitch = 1.2f - (col.impulse.magnitude - 3.0f) / 20.0f;
				SFXOnCollision.Play ();
			}
		}
	}
}
