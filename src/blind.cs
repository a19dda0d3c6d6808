/*
 * Implements iBlind by disabling the Camera on the object passed in.
 */
using UnityEngine;

public class blind : MonoBehaviour, iBlind {

    public void Blind(GameObject o)
    {
        o.GetComponent<Camera>().enabled = false;
    }
}
