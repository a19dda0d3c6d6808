using UnityEngine;

/// <summary>
/// Force-driven movement on a Rigidbody, with mouse look applied to Camera.main.
/// </summary>
public class FPS : MonoBehaviour
{
    
    private Rigidbody rb;
    public Camera cam;

    public float speed = 15;
    public float maxSpeed = 30;
    
    public float verticalRotation;

 
    public float walkDeaccelerationOnX;
    public float walkDeaccelerationOnZ;
    public float mouseSensitivity = 5f;
    public float upDownRange = 60f;
     public float walkDeacceleration = 5.0f;
	public int drag = 7;
	bool jump;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
		Cursor.lockState = CursorLockMode.Locked; 
    }
    // Update is called once per frame
    void Update()
    {


		

        float rotLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;
        transform.Rotate(0, rotLeftRight, 0);

        verticalRotation -= Input.GetAxis("Mouse Y") * mouseSensitivity;
        verticalRotation = Mathf.Clamp(verticalRotation, -upDownRange, upDownRange);
        Camera.main.transform.localRotation = Quaternion.Euler(verticalRotation, 0, 0);

		// GetKeyDown is read per frame, so the press is kept here for the next physics step.
		if (Input.GetKeyDown(KeyCode.Space))
			jump = true;
    }
    void FixedUpdate()
    {

		// Forces go in FixedUpdate so push does not depend on frame rate.
		if (Input.GetAxis ("Vertical") > 0)
		{
			rb.AddForce(transform.forward * speed);
		}
		if (Input.GetAxis ("Vertical") < 0)
		{

			rb.AddForce(transform.forward * -speed);
		}
		if (Input.GetAxis ("Horizontal") < 0)
		{
			rb.AddRelativeForce ( new Vector3(-speed, 0, 0));
		}
		if (Input.GetAxis ("Horizontal") > 0)
		{
			rb.AddRelativeForce ( new Vector3(speed, 0, 0));
		}

		// Below 0.01 the body is stopped outright to end slow drift.
		if (rb.velocity.magnitude < 0.01) {
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}

		if(jump) {
			rb.AddForce (new Vector3 (0, 200, 0));
			jump = false;
		}

        // Drag is the constant that pulls the object backwards this is the same for all weights 

        if ( Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
        {
            // Drag is set only when idle and is never set back after moving.
            rb.drag = drag;
        }
        
    }

}
