/*
 * Drives a sliding category browser whose root opens and closes with a position tween. Category
 * lists are fetched through ModelManager and laid into a reusable pool of SceneProdCategory rows.
 * Every row click sets ProductPanel.instance.categoryId, which reloads the product list, and
 * clicks on categories with children drill down through two breadcrumb levels. The breadcrumb
 * close handlers step back by restoring the stored category ids and refetching the parent list.
 */
using UnityEngine;
using System.Collections;
using com.sytelor;
using System.Collections.Generic;

public class ProdCategoryForScene : MonoBehaviour {

    public static ProdCategoryForScene instance;

    [Header("页面的显示隐藏")]
    [SerializeField]
    GameObject _root;
    [SerializeField]
    TweenPosition _tweenPos;
    [SerializeField]
    GameObject _close;
    private bool _isOpen;

    [Header("分类列表")]
    [SerializeField]
    Transform _parent;
    [SerializeField]
    SceneProdCategory _prefab;

    /// <summary>
    /// Maps each pooled row's transform to its component. _Inst(list) looks rows up here by child
    /// index, so every child under _parent must have been added through _Inst().
    /// </summary>
    private Dictionary<Transform, SceneProdCategory> _cacheItem = new Dictionary<Transform, SceneProdCategory>();
    /// <summary>
    /// Set by RefreshAgin and passed as the last argument of the next fetch; it is cleared once a
    /// non-empty list arrives.
    /// </summary>
    private bool _isRefreshAgin;

    [Header("顶部当前分类标题")]
    [SerializeField]
    GameObject _title;
    [SerializeField]
    CurProdCategory _first;
    [SerializeField]
    CurProdCategory _second;
    
    /// <summary>
    /// Drill-down depth: 0 at the top list, 1 inside a first-level category, 2 inside a second
    /// level.
    /// </summary>
    private int _categoryIndex;
    private string _firstCategoryId = "0";
    private string _secondCategoryId = "0";

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        EventDelegate.Add(_tweenPos.onFinished, _Hide);
        UIEventListener.Get(_close).onClick += _OnClose;
        _AddEvent();
    }

    public void Open()
    {
        if (_isOpen)
        {
            return;
        }
        _root.SetActive(true);
        _tweenPos.Play(true);
        _isOpen = true;
    }

    private void _OnClose(GameObject g)
    {
        CloseAndClosePeod();
    }

    public void CloseAndClosePeod()
    {
        ProductPanel.instance.CloseSeriesPave();
        Close();
    }

    public void Close()
    {
        if (!_isOpen)
        {
            return;
        }
        _tweenPos.Play(false);
        _isOpen = false;
    }

    /// <summary>
    /// Runs on every tween finish, including the forward play in Open, so it deactivates the root
    /// only after the panel has been closed.
    /// </summary>
    private void _Hide()
    {
        if (!_isOpen)
        {
            _root.SetActive(false);
        }
    }

    private void _InitFirstCategory()
    {
        _InstCategory("0");
    }

    public void InitFirstCategory()
    {
        _InstCategory("0");
    }

    private void _InstCategory(string id)
    {
        ModelManager.OnGetGoodsCategory(AppConfig.IsLogined, (list) =>
        {
            if (null == list || list.Count < 1)
            {
                return;
            }
            // For the top level, when the first entry's id is not "0", a synthetic entry with id
            // "0" and parent "-1" is put at the front.
            if (id == "0" && list[0].id != "0")
            {
                GoodsCategoryItem item = new GoodsCategoryItem();
                item.id = "0";
                item.name = "全部";
                item.parent_id = "-1";
                item.sort = "0";
                item.SetIndex(1);

                list.Insert(0, item);
            }

            _isRefreshAgin = false;
            StartCoroutine(_Inst(list));
        }, id, _isRefreshAgin);
    }

    private IEnumerator _Inst (List<GoodsCategoryItem> list)
    {
        int dataCount = list.Count;
        int childCount = _parent.childCount;
        // Reuses existing rows by index. With 5 rows and 3 categories, rows 0-2 are filled and
        // rows 3-4 hidden. With 3 rows and 5 categories, rows 0-2 are filled and shown, and two
        // new rows are instantiated.
        if (childCount > dataCount)
        {
            for (int i = 0; i < dataCount; i++)
            {
                SceneProdCategory item = _cacheItem[_parent.GetChild(i)];
                item.InfoSet(list[i]);
                item.Show();
            }

            for (int i = dataCount; i < childCount; i++)
            {
                SceneProdCategory item = _cacheItem[_parent.GetChild(i)];
                item.Hide();
            }
        }
        else
        {
            for (int i = 0; i < dataCount; i++)
            {
                if (i < childCount)
                {
                    SceneProdCategory item = _cacheItem[_parent.GetChild(i)];
                    item.InfoSet(list[i]);
                    item.Show();
                }
                else
                {
                    _Inst().InfoSet(list[i]);
                }
            }
        }

        UIGrid grid = _parent.GetComponent<UIGrid>();
        grid.Reposition();
        UIScrollView scroll = _parent.parent.GetComponent<UIScrollView>();
        scroll.ResetPosition();
        // Layout runs twice, the second time after 0.2 seconds. Then the clip offset and the
        // scroll view position are zeroed so the list starts at its top.
        yield return new WaitForSeconds(0.2f);
        grid.Reposition();
        _parent.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        _parent.parent.localPosition = Vector3.zero;
        scroll.ResetPosition();
    }

    /// <summary>
    /// Each row is keyed by its transform so the index lookups in the coroutine can find it.
    /// </summary>
    private SceneProdCategory _Inst()
    {
        SceneProdCategory prod = GameObject.Instantiate(_prefab);
        
        Transform t = prod.transform;
        t.parent = _parent;
        t.localScale = Vector3.one;

        prod.clickEvent = _Click;
        _cacheItem.Add(t, prod);

        return prod;
    }

    public void RefreshAgin()
    {
        _isRefreshAgin = true;
    }

    private void _Click(string id, string name, bool hasChild)
    {
        ProductPanel.instance.categoryId = id;
        if (hasChild)
        {
            _InstCategory(id);
            // Depth rises only for categories with children; beyond depth 2 neither breadcrumb
            // changes.
            _categoryIndex += 1;
            Debug.Log("_categoryIndex: " + _categoryIndex);
            if (_categoryIndex == 1)
            {
                _first.InfoSet(name);
                _firstCategoryId = id;
                _title.SetActive(false);
                Debug.LogError("_firstCategoryId: " + _firstCategoryId);
            }
            else if (_categoryIndex == 2)
            {
                _second.InfoSet(name);
                _secondCategoryId = id;
            }
        }
    }

    private void _AddEvent()
    {
        _first.clickEvent = _OnFirstClose;
        _second.clickEvent = _OnSecondClose;
    }

    /// <summary>
    /// Returns to the top list: depth 0, second breadcrumb closed, title shown, and the first
    /// category id marked as the selected row for the refetched list.
    /// </summary>
    private void _OnFirstClose()
    {
        _categoryIndex = 0;
        _second.Close();
        _title.SetActive(true);
        SceneProdCategory.lastId = _firstCategoryId;
        _InstCategory("0");
        ProductPanel.instance.categoryId = _firstCategoryId;
    }

    /// <summary>
    /// Steps back to depth 1 by refetching the first category's children, with the second category
    /// marked as selected.
    /// </summary>
    private void _OnSecondClose()
    {
        _categoryIndex = 1;
        SceneProdCategory.lastId = _secondCategoryId;
        _InstCategory(_firstCategoryId);
        ProductPanel.instance.categoryId = _secondCategoryId;
    }
}
