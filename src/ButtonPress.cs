/*
 * One-shot button: the first Use sinks it 0.15 units, disables this component and activates the
 * linked platform, and the once flag makes later calls do nothing.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour, IUsable
{
    public bool once;

    public GameObject platform;

	public void Use()
	{
		if (!once)
		{
			float newButtonPos = transform.localPosition.y - 0.15f;
			transform.localPosition = new Vector3(transform.localPosition.x, newButtonPos, transform.localPosition.z);
			gameObject.GetComponent<ButtonPress>().enabled = false;
			once = true;

			platform.SetActive(true);
		}
    }
}
