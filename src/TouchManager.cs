/*
 * Reads mouse input as single touches: left button down, up, held with or without movement, the
 * scroll wheel as pinch, and a ray from the pointer into the scene.
 */
using UnityEngine;

public static class TouchManager
{
	public static bool IsOverUI { get { return UICamera.isOverUI; } }

	public static bool IsSingleTouchBegan { get { return Input.GetMouseButtonDown(0); } }

	public static bool IsSingleTouchEnded { get { return Input.GetMouseButtonUp(0); } }

	public static bool IsSingleTouchMoved { get { return _IsHeld() && _IsMoving(); } }

	public static bool IsSingleTouchStationary { get { return _IsHeld() && !_IsMoving(); } }

	public static float PinchScale { get { return Input.GetAxis("Mouse ScrollWheel"); } }

	public static bool HasScale { get { return PinchScale != 0f; } }

	public static RaycastHit? GetRaycastHit(Camera camera, int layerMask)
	{
		RaycastHit hit;
		// The ray reaches 10000 units and tests only layers in layerMask; no hit gives null.
		if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 10000, layerMask))
		{
			return hit;
		}
		return null;
	}

	private static bool _IsHeld()
	{
		// Held excludes the frames where the button goes down or up, so moved and stationary never
		// overlap with began or ended.
		return Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0);
	}

	private static bool _IsMoving()
	{
		return Input.GetAxis("Mouse X") != 0f || Input.GetAxis("Mouse Y") != 0f;
	}
}
