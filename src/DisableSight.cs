using UnityEngine;

public class DisableSight : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Blanks the entering player's camera by culling every layer; a mask of 0 renders nothing.
    /// </summary>
    public void OnTriggerEnter(Collider other) //when player walks into box you check to see if they have pickup object
        {
            if (other.GetComponent<PickUpObject>() != null)
            {
                PickUpObject pickUpObject = other.GetComponent<PickUpObject>();
                pickUpObject.cam.cullingMask = 0;
            }
        }
}
