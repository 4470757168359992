/*
 * Buttons sharing one selection marker across all live instances: a tap clears every marker then
 * shows its own, and Rest clears all or marks the default ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectSelfRestGroupBtn : MonoBehaviour
{
	private static readonly List<SelectSelfRestGroupBtn> _group = new List<SelectSelfRestGroupBtn>();

	[SerializeField]
	private GameObject _select;
	[SerializeField]
	private bool _isDefault;

	void Awake()
	{
		_group.Add(this);
		UIEventListener.Get(gameObject).onClick += _OnClick;
	}

	void OnDestroy()
	{
		_group.Remove(this);
	}

	public static void Rest(bool selectDefault)
	{
		foreach (SelectSelfRestGroupBtn btn in _group)
		{
			// With selectDefault true, several buttons flagged default can all show selected.
			btn._select.SetActive(selectDefault && btn._isDefault);
		}
	}

	void _OnClick(GameObject g)
	{
		Rest(false);
		_select.SetActive(true);
	}
}
