/*
 * Switches the screen to auto rotation when enabled and logs the orientation every frame. It warns
 * only when the orientation changes to portrait or to either landscape, using _lastOrientation as
 * the previous frame's value.
 */
using UnityEngine;

public class ScreenRotate : MonoBehaviour
{
	ScreenOrientation _lastOrientation = ScreenOrientation.Portrait;
	
	void OnEnable()
	{
		Screen.orientation = ScreenOrientation.AutoRotation;
		_lastOrientation = Screen.orientation;

		Debug.Log("设为自动旋转");
	}
	
	void Update()
	{
		Debug.Log("orientation = "+Screen.orientation);
		if (Screen.orientation == _lastOrientation) return;
		_lastOrientation = Screen.orientation;

		if (_lastOrientation == ScreenOrientation.Portrait)
		{
			Debug.LogWarning("竖屏");
		}
		else if (_lastOrientation == ScreenOrientation.LandscapeLeft || _lastOrientation == ScreenOrientation.LandscapeRight)
		{
			Debug.LogWarning("横屏");
		}
	}
}
