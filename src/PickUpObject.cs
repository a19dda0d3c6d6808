using UnityEngine;

/// <summary>
/// Lets a player press E to grab a Pickupable in front of the camera, use an IUsable, or drop what
/// is held.
/// </summary>
public class PickUpObject : MonoBehaviour
{
    //Camera to see whats infront of the player
    GameObject mainCamera;
    public Camera cam;

    //If you are picking up an object or not
    public bool carry;

    //Code for adding the object which is being carried to the obj variable
    public GameObject carriedObject;

    //Code for the range of distance the object should be 
    public float dis;
    public float smooth;
    GameObject go;
    ServerManager sm;
    // Use this for initialization
    void Start()
    {
        go = GameObject.Find("NetworkManager");
    }

    /// <summary>
    /// cam must be assigned here or in the inspector before pickup and carrying run.
    /// </summary>
    public void getCams()
    {
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        Debug.Log("mainCamera " + GetComponent<Camera>());
        cam = mainCamera.GetComponent<Camera>();
        Debug.Log(cam);
    }

    // Update is called once per frame
    void Update()
    {
        

        // One E press either drops or picks up, never both, because of this branch.
        if (carry == true)//if you are carrying obeject
        {
            carrying(carriedObject);
            checkDrop(carriedObject);
        }
        else
        {
            pickup();
        }
    }
    void FixedUpdate()
    {

    }

    void carrying(GameObject o)
    {
        if (o != null)
        {
            Rigidbody orb = o.GetComponent<Rigidbody>();
            orb.useGravity = false;
            // Pulls the held object toward a point dis in front of the camera; larger smooth moves
            // it faster.
            orb.transform.position = Vector3.Lerp(o.transform.position, cam.transform.position + cam.transform.forward * dis, Time.deltaTime * smooth);
        }
        else
        {
            carry = false;
			carriedObject = null;

        }
    }

    void pickup()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {

            int x = Screen.width / 2;
            int y = Screen.height / 2;

            Ray ray = cam.ScreenPointToRay(new Vector3(x, y)); //shoots a ray from the center of the screen in the forward direction
            RaycastHit hit;

            // The ray takes the first hit, so an object behind another cannot be grabbed.
            if (Physics.Raycast(ray, out hit)) // if the ray hits something
            {
                //picking up a Object
                Pickupable p = hit.collider.GetComponent<Pickupable>(); //script that finds pickup and pickupable
                if (p != null) //if the object has the pickup script on it
                {
                    carry = true;
                    carriedObject = p.gameObject;
                    Rigidbody orb = p.GetComponent<Rigidbody>();
                    orb.useGravity = false;
                    // Rotation stays frozen after dropping; only gravity comes back.
                    orb.freezeRotation = true;
                }

                
                //touch other useable object.  Like buttons. doors etc.
                if (hit.collider != null && hit.collider.gameObject.GetComponent<IUsable>() != null)
                {
                    hit.collider.gameObject.GetComponent<IUsable>().Use();
                }
            }
        }
    }

    //drop object and change variables back too normal for further use
void checkDrop(GameObject o)
    {

        if (Input.GetKeyDown(KeyCode.E))
        {
            dropObject(o);
        }
    }

  void dropObject(GameObject o)
    {
        if (o == null)
        {
            carry = false;
        }
        else
        {
            carry = false;
            Rigidbody orb = o.GetComponent<Rigidbody>();
            orb.useGravity = true;
            carriedObject = null;
        }
    }
}
