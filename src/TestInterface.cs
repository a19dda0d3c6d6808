/*
 * A usable button that sinks 0.15 units when used and rises back after one second through a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
	public class TestInterface : MonoBehaviour, IUsable
{
	IEnumerator routine;

	public void Use()
	{
		routine = PressAndRelease(1.0f);
		StartCoroutine(routine);
	}

	IEnumerator PressAndRelease(float waitTime)
	{
		float posY = this.transform.localPosition.y - 0.15f ;
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, posY, this.transform.localPosition.z );

		yield return new WaitForSeconds(waitTime);

		
		// Adds 0.15 to the current height instead of restoring a stored height, so overlapping
		// presses still return to the start.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + 0.15f, this.transform.localPosition.z);
	}

	}
