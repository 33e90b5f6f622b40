/*
 * Eases the camera each frame so the target settles at the centre of its view.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	
	public Transform target;
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;

	// Update is called once per frame
	void Update ()
	{
		if (target)
		{
			Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);
			// Gap between the target and the world point at screen centre, taken at the target's
			// depth.
			Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		}
	}

}
