/*
 * A back button: a tap runs the optional callback, shows the main view and hides the view that
 * holds the button.
 */
using System;
using UnityEngine;

public class BackView : MonoBehaviour
{
	public Action clickEcent;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick += _OnBack;
	}

	void _OnBack(GameObject g)
	{
		if (clickEcent != null)
		{
			clickEcent();
		}
		Transform view = transform;
		// Climbs to the ancestor just below the UI root, whose name must parse as a ViewName or
		// nothing is hidden.
		while (view.parent != null && view.parent != ViewManager.rootTrans)
		{
			view = view.parent;
		}
		ViewManager.Show(ViewName.MainView);
		ViewName name;
		if (Enum.TryParse(view.name, out name))
		{
			ViewManager.Hide(name);
		}
	}
}
