/*
 * Bounces the object vertically at speed units per second, switching to downward above y = 3 and
 * to upward below y = 0.5.
 */
using UnityEngine;


public class Mover : MonoBehaviour {

  
	Vector3 MovingDirection = Vector3.up;
	public float speed;

    private void FixedUpdate()
    {
        transform.Translate(MovingDirection * Time.fixedDeltaTime * speed);

        if (transform.position.y > 3)
        {
            MovingDirection = Vector3.down;
        }
        else if (transform.position.y < .5)
        {
            MovingDirection = Vector3.up;
        }
    }



}
