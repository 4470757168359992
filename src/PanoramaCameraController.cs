/*
 * Turns the camera while the left button drags: X motion turns about Y, Y motion pitches, roll
 * stays zero; IsRotating reports this and clears when disabled.
 */
using UnityEngine;

public class PanoramaCameraController : MonoBehaviour
{
	public static bool IsRotating { get; private set; }

	public float speed = 2f;

	void LateUpdate()
	{
		float x = Input.GetAxis("Mouse X"), y = Input.GetAxis("Mouse Y");
		IsRotating = Input.GetMouseButton(0) && (x != 0f || y != 0f);
		if (IsRotating)
		{
			Vector3 e = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3(e.x - y * speed, e.y + x * speed, 0f);
		}
	}

	void OnDisable()
	{
		IsRotating = false;
	}
}
