using UnityEngine;

/// <summary>
/// Marker only; PickUpObject lets the player carry objects that have this component.
/// </summary>
public class Pickupable : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
