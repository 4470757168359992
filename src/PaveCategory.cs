/*
 * A pattern category tab: selecting it restores the look of the tab selected before, colours this
 * one with the highlight colour, and passes its category to the listener when both are set.
 */
using System;
using com.sytelor;
using UnityEngine;

public class PaveCategory : MonoBehaviour
{
	private static PaveCategory _last;

	public Action<PavingCategoryItem> _selectDel;

	[SerializeField] private UILabel _name;
	[SerializeField] private UISprite _selectTag;

	private PavingCategoryItem _model;

	void OnDestroy()
	{
		if (_last == this)
		{
			_last = null;
		}
	}

	void OnClick()
	{
		Select();
	}

	public void InfoSet(PavingCategoryItem model, int group)
	{
		_model = model;
		_name.text = model.name;
	}

	public void Select()
	{
		if (_last != null)
		{
			// Only one tab across all instances is highlighted, tracked by the static _last.
			_last._Rest();
		}
		_last = this;
		_name.color = UIManager.Select;
		_selectTag.color = UIManager.Select;
		if (_model != null && _selectDel != null)
		{
			_selectDel(_model);
		}
	}

	private void _Rest()
	{
		// Unselected look: grey 102 text and a white tag.
		_name.color = UIManager.Color102;
		_selectTag.color = Color.white;
	}

	public void ShowVsHeid(bool isShow)
	{
		if (gameObject.activeSelf != isShow)
		{
			gameObject.SetActive(isShow);
		}
	}
}
