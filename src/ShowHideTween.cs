/*
 * Shows or hides a root at once and reports taps on its foreground, which is the assigned one or
 * else a child of root named Fg.
 */
using System;
using UnityEngine;

public class ShowHideTween : MonoBehaviour
{
	public GameObject root;
	public Action onFgEvent;

	[SerializeField]
	private GameObject _fg;

	void Awake()
	{
		if (_fg == null && root != null && root.transform.Find("Fg") != null)
		{
			_fg = root.transform.Find("Fg").gameObject;
		}
		if (_fg != null)
		{
			UIEventListener.Get(_fg).onClick += _OnFg;
		}
	}

	public void Show()
	{
		root.SetActive(true);
	}

	public void Hide(Action finish = null)
	{
		root.SetActive(false);
		if (finish != null)
		{
			finish();
		}
	}

	public void HideWithoutCallback()
	{
		Hide();
	}

	void _OnFg(GameObject g)
	{
		if (onFgEvent != null)
		{
			onFgEvent();
		}
	}
}
