using UnityEngine;

/// <summary>
/// Logs orientation changes after enabling auto-rotation.
/// </summary>
public class ScreenRotate : MonoBehaviour
{
	ScreenOrientation _scot = ScreenOrientation.Portrait;
	
	void OnEnable()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;
		// Seeded right after the set, so the first Update compares against the auto-rotation
		// value, not a physical orientation.
		_scot = Screen.orientation;

		Debug.Log("设为自动旋转");
	}
	
	void Update()
	{
		// Logs every frame, not just on change.
		Debug.Log("orientation = "+Screen.orientation);
		if (Screen.orientation == _scot) return;
		_scot = Screen.orientation;

		if (_scot == ScreenOrientation.Portrait)
		{
			Debug.LogWarning("竖屏");
		}
		else if (_scot == ScreenOrientation.LandscapeLeft || _scot == ScreenOrientation.LandscapeRight)
		{
			Debug.LogWarning("横屏");
		}
	}
}
