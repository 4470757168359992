/*
 * Holds the product list state: the current category id and search text, whose setters both reload
 * the list. Loaded goods are stored in dataList and fed to MatrixList. MatrixList calls
 * _CacherItemCompoment for each created cell and _SetProductInfo to bind a cell to an index.
 * Category buttons are built by reusing ProductCagory.list entries and instantiating more as
 * needed. Clicking a category sets curId and, when it has children, loads that level.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class ProductViewControl : MonoBehaviour
	{
		public static ProductViewControl instance;
		[SerializeField] private MatrixList _list = null;
		[SerializeField] private GameObject _prompt = null;
		[SerializeField] private Transform _cateParent = null;
		[SerializeField] private ProductCagory _catePrefab = null;

		private string _mCurId = "0";
		private string _mSearchValue = string.Empty;

		private List<GoodsListItem> _prodDataList = new List<GoodsListItem>();
		/// <summary>
		/// "-1" never equals the initial "0" or empty search, so the first InitProduct always
		/// loads.
		/// </summary>
		private string _lastCurId = "-1";
		private string _lastSearchValue = "-1";
		private Dictionary<GameObject, Product> _productItemList = new Dictionary<GameObject, Product>();

		private void Awake()
		{
			instance = this;
		}

		private void OnDestroy()
		{
			instance = null;
		}

		public string curId
		{
			get { return _mCurId; }
			// Reloads on every set, even when the value is unchanged.
			set
			{
				_mCurId = value;
				InstProduct();
			}
		}

		public string searchValue
		{
			get { return _mSearchValue; }
			set
			{
				_mSearchValue = value;
				InstProduct();
			}
		}

		/// <summary>
		/// 搜索时，关闭界面会清空搜索数据
		/// </summary>
		public void SearchRest()
		{
			_mSearchValue = string.Empty;
		}

		public void OnFavorite(System.Action callback)
		{
			ModelManager.OnGetGoodsFavourite((items) =>
			{
				// Favorites are filtered on the client by a case-sensitive substring match on the
				// name.
				if (string.IsNullOrEmpty(_mSearchValue))
				{
					_InstProduct(items);
				}
				else
				{
					items = items.FindAll((com.sytelor.GoodsListItem item) =>
					{
						return item.name.Contains(_mSearchValue);
					});
					_InstProduct(items);
				}

				if (null != callback)
					callback();
			}, false);
		}

		/// <summary>
		/// 产品列表
		/// </summary>
		public MatrixList prodList
		{
			get { return _list; }
		}

		/// <summary>
		/// 产品数据列表
		/// </summary>
		public List<GoodsListItem> dataList
		{
			get { return _prodDataList; }
		}

		/// <summary>
		/// 初始化产品列表
		/// </summary>
		public void InitProduct()
		{
			// Skips only when both id and search match the last completed load; InstProduct always
			// reloads.
			if (_lastCurId.Equals(_mCurId) && _lastSearchValue.Equals(_mSearchValue))
				return;
			_InstProduct(_mCurId, _mSearchValue);
		}

		/// <summary>
		/// 根据参数初始化列表
		/// </summary>
		public void InstProduct()
		{
			_InstProduct(_mCurId, _mSearchValue);
		}

		/// <summary>
		/// 初始化列表
		/// </summary>
		/// <param name="id"></param>
		/// <param name="search"></param>
		private void _InstProduct(string id, string search)
		{
			PopupManager.ShowLoading("正在加载产品，请稍候……", false);

			ModelManager.OnGetGoodsList(true, (list) =>
			{
				_InstProduct(list);
				Loading.Close();

				// Recorded only after the list has been applied, so a load still pending does not
				// count as done.
				_lastSearchValue = search;
				_lastCurId = id;
			}, search, id, false);
		}

		/// <summary>
		/// 初始化产品列表
		/// </summary>
		/// <param name="list"></param>
		private void _InstProduct(List<GoodsListItem> list)
		{
			_prodDataList = list;

			_list.SetItemInfo(list.Count, _SetProductInfo, _CacherItemCompoment);

			_list.RestItemPos();
			_list.RestListTrans();
			_list.RestScrollView();

			// The empty-list prompt is shown when there are no items.
			if (null == list || list.Count <= 0)
				_prompt.SetActive(true);
			else
				_prompt.SetActive(false);
		}

		/// <summary>
		/// 设置产品信息
		/// </summary>
		/// <param name="t"></param>
		/// <param name="index"></param>
		private void _SetProductInfo(UnityEngine.Transform t, int index)
		{
			// The indexer throws if the cell was never cached; the null check catches a cached
			// cell that has no Product component.
			Product item = _productItemList[t.gameObject];
			if (item == null)
			{
				Debug.LogError("没有添加 ItemInfo 组件");
				return;
			}

			item.InfoSet(_prodDataList[index], index);
		}

		/// <summary>
		/// 缓存组件
		/// </summary>
		/// <param name="g"></param>
		private void _CacherItemCompoment(GameObject g)
		{
			// Add throws on a duplicate key, so each cell may be passed in only once.
			_productItemList.Add(g, g.GetComponent<Product>());
		}

		/// <summary>
		/// 初始化分类
		/// </summary>
		/// <param name="parentId"></param>
		public void InstCateGory(string parentId)
		{
			ModelManager.OnGetGoodsCategory(true, (list) =>
			{
				// At root level a synthetic "全部" item with id "0" is put first unless the first
				// item already has that name.
				if (string.Empty == parentId || "0" == parentId)
				{
					if (list[0].name != "全部")
					{
						GoodsCategoryItem item = new GoodsCategoryItem();
						item.name = "全部";
						item.id = "0";
						item.parent_id = "0";
						list.Insert(0, item);
					}
				}

				_InstCategory(list);
			}, parentId, false);
		}

		private void _InstCategory(List<GoodsCategoryItem> list)
		{
			int curCount = ProductCagory.list.Count;
			int serverCount = list.Count;



			// Existing items are reused first. Example: 5 existing and 3 from the server updates 0
			// to 2 and hides 3 and 4; 2 existing and 4 from the server updates 0 and 1 and
			// instantiates 2 and 3.
			if (curCount >= serverCount)
			{
				for (int i = 0; i < curCount; i++)
				{
					if (i < serverCount)
					{
						ProductCagory.list[i].InfoSet(list[i]);
					}
					else
					{
						ProductCagory.list[i].Hide();
					}
				}
			}
			else
			{
				for (int i = 0; i < serverCount; i++)
				{
					if (i < curCount)
					{
						ProductCagory.list[i].InfoSet(list[i]);
					}
					else
					{
						_InstCategory().InfoSet(list[i]);
					}
				}
			}

			// Lays out the grid again after items were shown, hidden or added.
			_cateParent.GetComponent<UIGrid>().Reposition();
		}

		private ProductCagory _InstCategory()
		{
			ProductCagory cate = Instantiate<ProductCagory>(_catePrefab);
			Transform cateTrans = cate.transform;
			cateTrans.parent = _cateParent;
			cateTrans.localScale = Vector3.one;

			// Each new item reports clicks to _ClickCategory.
			cate.clickEvent = this._ClickCategory;
			return cate;
		}

		private void _ClickCategory(GoodsCategoryItem model, bool hasChild)
		{
			Debug.Log("分类名称： " + model.name);
			Debug.Log("分类ID： " + model.id);

			// The setter reloads the products for this category before any child categories are
			// requested.
			curId = model.id;

			if (hasChild)
			{
				Debug.Log("有");
				InstCateGory(model.id);
				// The panel receives the clicked name and parent id so it can step back a level.
				ProdCatePanel.instance.SetLast(model.name, model.parent_id);
			}
			else
			{
				Debug.Log("无");
			}
		}

	}
}
