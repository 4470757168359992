/*
 * Indicator dots add themselves to a static list in Awake, so a dot's index is its creation order.
 * A static last-selected reference keeps selection exclusive by switching off the previous dot's
 * foreground.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdsPoint : MonoBehaviour
{
	[SerializeField] GameObject _fg;

	static AdsPoint _last;

	bool _isSelect;

	void Awake()
	{
		_list.Add(this);
	}

	public static void Select(int index)
	{
		// Out-of-range indexes, such as a snap past the last image, are ignored.
		if (index < 0 || index >= _list.Count) return;
		
		_list[index].Select();
	}
	
	public void Select()
	{
		if (null != _last)
		{
			_last._Cancel();
		}
		_Select();

		_last = this;
	}

	void _Select()
	{
		if (_isSelect) return;

		_isSelect = true;
		_fg.SetActive(true);
	}

	void _Cancel()
	{
		if (!_isSelect) return;

		_isSelect = false;
		_fg.SetActive(false);
	}

	void OnDestroy()
	{
		if (_last == this)
		{
			_last = null;
		}
		_list.Clear();
	}

	static List<AdsPoint> _list = new List<AdsPoint>();
}
