/*
 * A background that shows or hides itself and runs the optional callback when tapped.
 */
using System;
using UnityEngine;

public class BgShowHide : MonoBehaviour
{
	public Action clickEvent;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += _OnClick;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void _OnClick(GameObject g)
	{
		if (clickEvent != null)
		{
			clickEvent();
		}
	}
}
