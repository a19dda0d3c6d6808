/*
 * Moves a CharacterController from mouse and keyboard input for first-person play, draws a centred
 * crosshair, and blinds anything it bumps into that has an iBlind component. Update turns the body
 * horizontally and tilts Camera.main vertically within ±upDownRange. It then builds a velocity
 * from input plus accumulated gravity, rotates it into the body's facing and moves the controller.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]

public class FirstPersonController : MonoBehaviour
{
	public Texture2D crosshairImage;

    public float movementSpeed = 5f;
    public float mouseSensitivity = 5f;
    public float jumpSpeed = 20.0f;
    public float upDownRange = 60f;

    float verticalRotation;
    float verticalVelocity;

    CharacterController characterController;

    PhotonView photonView;

    ServerManager sm;
    GameObject go;
    // Use this for initialization
    void Start()
    {
        Screen.lockCursor = true;

        characterController = GetComponent<CharacterController>();

        photonView = GetComponent<PhotonView>();
        go = GameObject.Find("NetworkManager");

       

    }
	void OnGUI(){
		// Centres the texture. For example, on a 1920-wide screen with a 64-pixel image, xMin =
		// 960 - 32 = 928.
		float xMin = (Screen.width / 2) - (crosshairImage.width / 2);
		float yMin = (Screen.height / 2) - (crosshairImage.height / 2);
		GUI.DrawTexture(new Rect(xMin, yMin, crosshairImage.width, crosshairImage.height), crosshairImage);
	}

    void Update()
    {
       
        float rotLeftRight = Input.GetAxis("Mouse X") * mouseSensitivity;
        transform.Rotate(0, rotLeftRight, 0);

        // Mouse Y is subtracted, so moving the mouse up lowers the pitch angle, which tilts the
        // camera upward.
        verticalRotation -= Input.GetAxis("Mouse Y") * mouseSensitivity;
        verticalRotation = Mathf.Clamp(verticalRotation, -upDownRange, upDownRange);
        Camera.main.transform.localRotation = Quaternion.Euler(verticalRotation, 0, 0);

        float forwardSpeed = Input.GetAxis("Vertical") * movementSpeed;
        float sideSpeed = Input.GetAxis("Horizontal") * movementSpeed;

        // Gravity builds up only in the air: on the ground the fall starts again from zero.
        if (characterController.isGrounded && verticalVelocity < 0)
            verticalVelocity = 0;
        // Gravity is added once per frame. For example, with a y gravity of -9.81 and 0.02 s
        // frames, the fall speed grows by about 0.196 each frame.
        verticalVelocity += Physics.gravity.y * Time.deltaTime;


        if (characterController.isGrounded && Input.GetButton("Jump"))
        {
            // A jump replaces the vertical velocity outright instead of adding to it.
            verticalVelocity = jumpSpeed;
        }

        Vector3 speed = new Vector3(sideSpeed, verticalVelocity, forwardSpeed);

        // Rotating by the body's orientation turns the local input vector into world space.
        speed = transform.rotation * speed;


        // Multiplying by deltaTime turns the per-second speed into this frame's displacement.
        characterController.Move(speed * Time.deltaTime);

    }
    public void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject);
        iBlind hold = collision.gameObject.GetComponent<iBlind>();
         if (hold != null)
         {
             hold.Blind(collision.gameObject);
         }
    }
}
