/*
 * Creates views from Resources prefabs by ViewName and caches them under the UI root found on
 * first use; Show reuses a cached view, Hide deactivates it, Delete destroys it and drops it from
 * the cache.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ViewManager
{
	private static Transform _rootTrans;
	private static readonly Dictionary<ViewName, GameObject> _views = new Dictionary<ViewName, GameObject>();

	public static Transform rootTrans
	{
		get
		{
			if (_rootTrans == null)
			{
				UIRoot root = Object.FindObjectOfType<UIRoot>();
				_rootTrans = root == null ? null : root.transform;
			}
			return _rootTrans;
		}
	}

	public static void Show(ViewName name, float zoomValue = 1f)
	{
		GameObject go;
		// A cached entry whose object was destroyed counts as missing, so the view is loaded
		// again.
		if (!_views.TryGetValue(name, out go) || go == null)
		{
			GameObject prefab = Resources.Load<GameObject>(name.ToString());
			if (prefab == null)
			{
				Debug.LogError("View not found: " + name);
				// A view with no prefab of that name is logged and nothing is shown.
				return;
			}
			go = Object.Instantiate(prefab);
			// The object takes the enum's name, which back buttons parse to find the view to hide.
			go.name = name.ToString();
			go.transform.parent = rootTrans;
			// zoomValue scales only a newly made view; showing a cached one ignores it.
			go.transform.localScale = Vector3.one * zoomValue;
			go.transform.localPosition = Vector3.zero;
			_views[name] = go;
		}
		go.SetActive(true);
	}

	public static void Hide(ViewName name)
	{
		GameObject go;
		if (_views.TryGetValue(name, out go) && go != null)
		{
			go.SetActive(false);
		}
	}

	public static void Delete(ViewName name)
	{
		GameObject go;
		if (_views.TryGetValue(name, out go))
		{
			_views.Remove(name);
			if (go != null)
			{
				Object.Destroy(go);
			}
		}
	}
}
