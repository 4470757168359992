/*
 * Colour swatches that stay in step: each live swatch sits in a shared list, so choosing a colour,
 * by tap or by SetSelect, marks every swatch whose colour equals it and tells the listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrickColor : MonoBehaviour
{
	public static Action<Color32> _selectDel;
	public static BrickColor _last;

	private static readonly List<BrickColor> _all = new List<BrickColor>();
	private static Color32 _selectColor;

	[SerializeField]
	private GameObject _select;

	private Color32 _color;
	private string _name;

	void Awake()
	{
		_all.Add(this);
		UIEventListener.Get(gameObject).onClick += _OnClick;
	}

	void OnDestroy()
	{
		_all.Remove(this);
		if (_last == this)
		{
			_last = null;
		}
	}

	public static void SetSelect(Color color)
	{
		_selectColor = color;
		foreach (BrickColor item in _all)
		{
			item._ShowSelect();
		}
	}

	public string GetName()
	{
		return _name;
	}

	public void InfoSet(Color32 color, string name)
	{
		_color = color;
		_name = name;
		GetComponent<UISprite>().color = color;
		_ShowSelect();
	}

	private void _ShowSelect()
	{
		// Color32 equality compares all four channels exactly; if several swatches match, _last
		// ends as the last one in list order, and if none match it keeps its earlier swatch.
		bool isSelect = _color.Equals(_selectColor);
		_select.SetActive(isSelect);
		if (isSelect)
		{
			_last = this;
		}
	}

	private void _OnClick(GameObject g)
	{
		// Selection is updated before the listener runs, so it sees the marks already moved.
		SetSelect(_color);
		if (_selectDel != null)
		{
			_selectDel(_color);
		}
	}
}
