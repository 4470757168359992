/*
 * Shows a slide-in list of the paving types in one category. InstPave fetches the types
 * asynchronously. With zero or one type, no list is shown and CurrentPaveGroup receives that type
 * or null directly. With two or more, rows are refilled or created, and the first row pushes its
 * type to CurrentPaveGroup. A clicked row goes through _ClickPave. Open and _Close are guarded by
 * _isOpenedPavePanel, so repeated calls do nothing.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;
using UnityEngine.UI;

public class PavePanel : MonoBehaviour
{
	public static PavePanel instance;

	[SerializeField] private Transform _paveParent;
	[SerializeField] private Paving _pavePrefab;

	[SerializeField] private TweenPosition _tweenP;
	[SerializeField] private GameObject _root;
	[SerializeField] private GameObject _close;

	private List<Paving> _paveingItem = new List<Paving> ();

	private UIGrid _mGrid;

	private UIGrid _grid {
		get {
			if (_mGrid == null) {
				_mGrid = _paveParent.GetComponent<UIGrid> ();
			}
			return _mGrid;
		}
		set {
			_mGrid = value;
		}
	}

	private UIPanel _mPanel;

	private UIPanel _panel {
		get {
			if (_mPanel == null) {
				_mPanel = _paveParent.parent.GetComponent<UIPanel> ();
			}
			return _mPanel;
		}
		set {
			_mPanel = value;
		}
	}

	private SpringPanel _msPanel;

	/// <summary>
	/// The SpringPanel on the scroll panel is needed so _RestListPos can redirect any running
	/// scroll animation.
	/// </summary>
	private SpringPanel _sPanel {
		get {
			if (_msPanel == null) {
				_msPanel = _paveParent.parent.GetComponent<SpringPanel> ();
			}
			return _msPanel;
		}
		set {
			_msPanel = value;
		}
	}
	/// <summary>
	/// Guards Open and _Close, so neither the tween nor the category reset runs twice in a row.
	/// </summary>
	private bool _isOpenedPavePanel;

	private void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		// Hooked up in Start, which runs once, so the close handler is added only once.
		UIEventListener.Get (_close).onClick += delegate (GameObject g) {
			_Close ();
		};
		EventDelegate.Add (_tweenP.onFinished, _FinishTween);
	}

	void OnDestroy () {
		instance = null;
	}

	public void Open () {
		if (_isOpenedPavePanel) {
			return;
		}
		_isOpenedPavePanel = true;
		_root.SetActive (true);
		// The tween is reset before it plays, so every open slides in from the start position.
		_tweenP.ResetToBeginning ();
		_tweenP.Play (true);
	}

	public void Close () {
		_Close ();
	}

	private void _Close () {
		if (!_isOpenedPavePanel) {
			return;
		}
		Debug.Log ("关闭铺贴面板");
		_isOpenedPavePanel = false;
		// The category in CurrentPaveGroup is reset only on a real close.
		CurrentPaveGroup.instance.RestPaveCategory ();
		_root.SetActive (false);
	}

	private void _FinishTween () {
	}

	/// <summary>
	/// 实例化全部铺贴面板
	/// </summary>
	/// <param name="category">铺贴产品数据 </param>
	public void InstPave (PavingCategoryItem category) {
		ModelManager.OnGetPavingTypeByProductType (category, (List<PavingTypeItem> list) => {
			// Unlike a single-type result, an empty result applies nothing to CurrentPaveGroup and
			// only hides the rows.
			if (list == null || list.Count < 1) {
				CurrentPaveGroup.instance._hasMorePave = false;
				foreach (Paving item in _paveingItem) {
					item.ShowVsHeid (false);
				}
				return;
			}
			_InstPave (list);
		});
	}

	private void _InstPave (List<PavingTypeItem> list) {
		int currentCount = _paveParent.childCount;
		int aimCount = list.Count;
		// Example: with one type, the rows are hidden and that type is applied with true, since
		// there is nothing to choose between. With zero types, null is applied.
		if (aimCount <= 1) {
			CurrentPaveGroup.instance._hasMorePave = false;
			foreach (Paving item in _paveingItem) {
				item.ShowVsHeid (false);
			}
			if (aimCount == 1) {
				CurrentPaveGroup.instance.CurrentPaveingSet (list[0], true);
			} else {
				CurrentPaveGroup.instance.CurrentPaveingSet (null, true);
			}
			return;
		}
		CurrentPaveGroup.instance._hasMorePave = true;
		if (currentCount >= aimCount) {
			for (int i = 0; i < currentCount; i++) {
				bool show = i < aimCount;
				_paveingItem[i].ShowVsHeid (show);
				if (show) {
					// Passing i == 0 makes the first row apply its type to CurrentPaveGroup as the
					// default.
					_paveingItem[i].InfoSet (list[i], i == 0);
				}
			}
			_RestListPos ();
			return;
		}
		for (int i = 0; i < aimCount; i++) {
			if (i < currentCount) {
				_paveingItem[i].ShowVsHeid (true);
				_paveingItem[i].InfoSet (list[i], i == 0);
			} else {
				Paving row = _Inst ();
				row.InfoSet (list[i], i == 0);
				_paveingItem.Add (row);
				// As in the category panel, only new rows get the click delegate.
				row._selectDel = (PavingTypeItem pave) => {
					_ClickPave (pave);
				};
			}
		}
		_RestListPos ();
	}

	private Paving _Inst () {
		var row = GameObject.Instantiate (_pavePrefab);
		Transform tran = row.transform;
		tran.parent = _paveParent;
		tran.localScale = Vector3.one;
		tran.localPosition = Vector3.zero;
		return row;
	}

	/// <summary>
	/// 重置 铺贴面板的偏移位置
	/// </summary> 
	private void _RestListPos () {
		_panel.clipOffset = Vector2.zero;
		_paveParent.parent.localPosition = Vector3.zero;
		_grid.repositionNow = true;
		// The spring target is pointed at the origin and the spring is enabled, so a scroll
		// animation still running heads back to the start.
		_sPanel.target = Vector3.zero;
		_sPanel.enabled = true;
	}

	/// <summary>
	/// A user click applies the type with false, whereas automatic defaults use true.
	/// </summary>
	private void _ClickPave (PavingTypeItem pave) {
		UIManager.SetPave (pave);
		CurrentPaveGroup.instance.CurrentPaveingSet (pave, false);
	}

}
