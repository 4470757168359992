/*
 * A chip naming the current product category: InfoSet shows it, and a tap hides it before the
 * callback runs, so the listener finds it closed.
 */
using System;
using UnityEngine;

public class CurProdCategory : MonoBehaviour
{
	public Action clickEvent;

	[SerializeField]
	private UILabel _name;

	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += _OnClick;
	}

	public void InfoSet(string name)
	{
		_name.text = name;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	void _OnClick(GameObject g)
	{
		Close();
		if (clickEvent != null)
		{
			clickEvent();
		}
	}
}
