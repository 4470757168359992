/*
 * Builds a row of paving-category buttons for a product, with the categories fetched
 * asynchronously through ModelManager. InstPaveCategory skips the fetch when the new product has
 * the same goods_use as the last accepted one and only passes the product on to PavePassPanel.
 * Otherwise the callback fills the rows, reusing existing children and creating extra ones, then
 * forwards the first category to PavePanel.InstPave. Clicking a row calls back into
 * _OnPaveCategory through the row's _selectDel.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class PaveCategoryPanel : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so callers reach this panel only while it is alive.
	/// </summary>
	public static PaveCategoryPanel instance;

	[SerializeField] private Transform _categoryParent;
	[SerializeField] private PaveCategory _categoryPrefab;
	/// <summary>
	/// Rows are read from this list by indexes up to _categoryParent.childCount, so every child
	/// under that parent must be a row added here, in the same order.
	/// </summary>
	private List<PaveCategory> _categoryItem = new List<PaveCategory> ();

	private UIGrid _mGrid;

	/// <summary>
	/// Cached on first use; assigning null makes the next read look the UIGrid up again.
	/// </summary>
	private UIGrid _grid {
		get {
			if (_mGrid == null) {
				_mGrid = _categoryParent.GetComponent<UIGrid> ();
			}
			return _mGrid;
		}
		set {
			_mGrid = value;
		}
	}

	private UIPanel _mPanel;

	/// <summary>
	/// Looked up on the parent of _categoryParent, the clipped panel that scrolls the grid.
	/// </summary>
	private UIPanel _panel {
		get {
			if (_mPanel == null) {
				_mPanel = _categoryParent.parent.GetComponent<UIPanel> ();
			}
			return _mPanel;
		}
		set {
			_mPanel = value;
		}
	}

	private GoodsListItem _lastProduct;

	void Awake () {
		instance = this;
	}

	void Start () {
	}

	void OnDestroy () {
		instance = null;
	}

	public void InstPaveCategory (GoodsListItem product) {
		// Example: if the last product and the new one both have goods_use "3", the categories
		// stay as they are and only the pass info is refreshed.
		if (_lastProduct != null && product.goods_use == _lastProduct.goods_use) {
			PavePassPanel.instance.CurrentPassInfoSet (product);
			return;
		}
		// Stored before the asynchronous fetch completes, so a repeat call with the same use while
		// the fetch is pending also takes the shortcut above.
		_lastProduct = product;
		_InstPaveCategory (product);
	}


	private void _InstPaveCategory (GoodsListItem productModel) {
		ModelManager.OnGetPavingCategoryByGoodUse (productModel, (List<PavingCategoryItem> list) => {
			// On a null or empty result, every row is hidden and _hasMorePave is cleared, and no
			// category is forwarded to PavePanel.
			if (list == null || list.Count < 1) {
				Debug.Log ("该产品没有铺贴样式");
				CurrentPaveGroup.instance._hasMorePave = false;
				foreach (PaveCategory item in _categoryItem) {
					item.ShowVsHeid (false);
				}
				return;
			}
			// goods_use must be integer text, because int.Parse throws inside this callback
			// otherwise.
			InstPaveCategory (list, int.Parse (productModel.goods_use));
			_OnPaveCategory (list[0]);
		});
	}

	private void InstPaveCategory (List<PavingCategoryItem> list, int group) {
		int currentCount = _categoryParent.childCount;
		int aimCount = list.Count;
		// Example: with 5 children and 3 categories, rows 0–2 are shown and filled, rows 3–4 are
		// hidden, and row 0 is selected.
		if (currentCount >= aimCount) {
			for (int i = 0; i < currentCount; i++) {
				bool show = i < aimCount;
				_categoryItem[i].ShowVsHeid (show);
				if (show) {
					_categoryItem[i].InfoSet (list[i], group);
				}
			}
			_categoryItem[0].Select ();
			_RestListPos ();
			return;
		}
		// Example: with 2 children and 4 categories, rows 0–1 are reused and rows 2–3 are created
		// and appended.
		for (int i = 0; i < aimCount; i++) {
			if (i < currentCount) {
				_categoryItem[i].ShowVsHeid (true);
				_categoryItem[i].InfoSet (list[i], group);
				if (i == 0) {
					_categoryItem[0].Select ();
				}
			} else {
				PaveCategory row = _InstCategory ();
				row.InfoSet (list[i], group);
				_categoryItem.Add (row);
				// The select delegate is attached only when a row is created, and reused rows keep
				// it.
				row._selectDel = (PavingCategoryItem category) => {
					_OnPaveCategory (category);
				};
				// A newly created first row named "单片" is not selected, while a reused row 0 is
				// always selected.
				if (i == 0 && list[i].name != "单片") {
					_categoryItem[0].Select ();
				}
			}
		}
		_RestListPos ();
	}

	private PaveCategory _InstCategory () {
		var row = GameObject.Instantiate (_categoryPrefab);
		Transform tran = row.transform;
		// The scale and position are reset after parenting so the UIGrid lays the new row out from
		// a clean local transform.
		tran.parent = _categoryParent;
		tran.localScale = Vector3.one;
		tran.localPosition = Vector3.zero;
		return row;
	}

	/// <summary>
	/// Queues a grid reposition and zeroes the panel position and clip offset together, so the list
	/// and its clipping window return to the start.
	/// </summary>
	private void _RestListPos () {
		_grid.repositionNow = true;
		_panel.transform.localPosition = Vector3.zero;
		_panel.clipOffset = Vector2.zero;
	}

	#region 显示第一分类铺贴面板

	/// <summary>
	/// Sets _hasMorePave to true when the first category has more than one type, or has none while
	/// further categories exist. Example: 3 categories whose first has no types gives true, and
	/// nothing is applied.
	/// </summary>
	private void _GetFirstPave (GoodsListItem productModel) {
		ModelManager.OnGetPavingCategoryByGoodUse (productModel, (List<PavingCategoryItem> list) => {
			if (list == null || list.Count < 1) {
				Debug.Log ("改产品没有铺贴样式");
				CurrentPaveGroup.instance._hasMorePave = false;
				return;
			}
			ModelManager.OnGetPavingTypeByProductType (list[0], (List<PavingTypeItem> pavelist) => {
				if (pavelist == null || pavelist.Count < 1) {
					Debug.Log ("第一分类没有铺贴样式");
					if (list.Count > 1) {
						CurrentPaveGroup.instance._hasMorePave = true;
					} else {
						CurrentPaveGroup.instance._hasMorePave = false;
					}
					return;
				}
				if (pavelist.Count > 1) {
					CurrentPaveGroup.instance._hasMorePave = true;
				} else {
					CurrentPaveGroup.instance._hasMorePave = false;
				}
				CurrentPaveGroup.instance.CurrentPaveingSet (pavelist[0], true);
			});
		});
	}
	#endregion

	private void _OnPaveCategory (PavingCategoryItem model) {
		if (model == null) {
			return;
		}
		PavePanel.instance.InstPave (model);
	}

}
