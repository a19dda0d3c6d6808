/*
 * Reacts to player contact in two ways. Standing on the object sinks it 0.3 units one time. A
 * player entering its trigger loses its view and movement, and if that player is the local one it
 * is flagged ready for the next level.
 */
using UnityEngine;

public class ColliderEvents : MonoBehaviour

{
    private bool once;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnCollisionEnter(Collision collision)
    {

        

    }

    public void OnCollisionStay(Collision collision)
    {
        

        // OnCollisionStay fires on every physics step while contact lasts, so the once flag is
        // what stops the platform from sinking again and again.
        if (collision.gameObject.tag == "Player" && once == false)
        {
            float newPlatformPos = this.transform.localPosition.y - 0.3f;
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, newPlatformPos, this.transform.localPosition.z);
            once = true;
        }
    }

    public void OnCollisionExit(Collision collision)
    {
       
    }
	public void OnTriggerEnter(Collider other) //when player walks into box you check to see if they have pickup object
	{
        Debug.Log(other.gameObject);
        if (other.GetComponent<PickUpObject>() != null)
         {
            PickUpObject pickUpObject = other.GetComponent<PickUpObject>();
            // A culling mask of zero makes the camera render no layers, which blacks out the view.
            pickUpObject.cam.cullingMask = 0;

            FirstPersonController FPC = other.GetComponent<FirstPersonController>();

            // Movement is switched off before the PhotonView check, so this also happens to remote
            // copies of players.
            FPC.enabled = false;

            PhotonView pView = other.gameObject.GetComponent<PhotonView>();

            if (pView == null)
            {
                Debug.Log("WTF man");
                return;
            }

            // Only the owning client sets the flag, and NetworkedPlayer sends it to the other
            // clients through its serialize view.
            if (pView.isMine == true)
            {
                NetworkedPlayer netPlayer = other.GetComponent<NetworkedPlayer>();
                netPlayer.isReadyForNextLevel = true;
            }
            

			
		}
	}

	
}
