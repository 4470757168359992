/*
 * Shows the left product list and reloads it whenever the category, the search text or the
 * favorite view changes. Each reload fetches a GoodsListItem list, stores it in _dataList and
 * tells the MatrixList how many rows to show. The list calls back _CacheCompoment for each new row
 * object and _SetItemInfo to bind a row to an index. The first binding after a reload auto-selects
 * the product at index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class ProductPanel : MonoBehaviour {

    public static ProductPanel instance;

    [Header("显示隐藏左侧面板")]
    [SerializeField]
    ShowHideTween _showHide;

    [Header("实例化产品")]
    [SerializeField]
    MatrixList _prodList;
    private string _mCategoryId = "0";
    private string _mSearchValue = string.Empty;
    private List<GoodsListItem> _dataList = new List<GoodsListItem>();
    private Dictionary<GameObject, ProductForExperience> _itemDic = new Dictionary<GameObject, ProductForExperience>();
    private bool _isInitProdList;

    [Header("搜索")]
    [SerializeField]
    GameObject _search;
    [SerializeField]
    GameObject _cancelSearch;
    [SerializeField]
    UIInput _searchInput;

    [Header("收藏")]
    [SerializeField]
    GameObject _favorite;
    [SerializeField]
    GameObject _cancelFavorite;

    [Header("顶部按钮（产品分类、返回）")]
    [SerializeField]
    GameObject _openCategory;

    [Header("打开产品分类、铺贴样式时产品涌口往左侧移动")]
    [SerializeField]
    TweenPosition _openSeriesPaveTween;
    private bool _isOpenSeriesPave;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start ()
    {
        UIEventListener.Get(_openCategory).onClick += _OnOpenCategory;
        _AddSearchEvent();
        _AddEveneFavorite();
    }

    public void Show()
    {
        _showHide.Show();
    }

    public void Hide()
    {
        _showHide.Hide(null);
    }

    public void OpenRoot()
    {
        _showHide.root.SetActive(true);
    }

    private void _CloseRoot()
    {
        _showHide.root.SetActive(false);
    }

    public MatrixList scrollList
    {
        get { return _prodList; }
    }

    /// <summary>
    /// Every assignment, even of the same value, starts a new fetch with the current search text
    /// and category.
    /// </summary>
    public string categoryId
    {
        get { return _mCategoryId; }
        set 
        {
            _mCategoryId = value;
            _InitProduct();
        }
    }

    public string searchValue
    {
        get { return _mSearchValue; }
        set
        {
            _mSearchValue = value;
            _InitProduct();
        }
    }

    public void InitProduct()
    {
        _InitProduct();
        _prodList.RestScrollView();

        // Besides the immediate reset, the row positions, list transform and scroll view are reset
        // again at 1 and at 1.2 seconds.
        Invoke("_InvokeRest", 1);
        Invoke("_InvokeRest", 1.2f);
    }

    private void _InvokeRest()
    {
        _prodList.RestItemPos();
        _prodList.RestListTrans();
        _prodList.RestScrollView();
    }

    private void _InitProduct()
    {
        ModelManager.OnGetGoodsList(AppConfig.IsLogined, (list)=>
        {
            _InitProduct(list);
        }, _mSearchValue, _mCategoryId, false);
    }

    private void  _InitProduct(List<GoodsListItem> list)
    {
        _isInitProdList = true;
        _dataList = list;
        _prodList.SetItemInfo(list.Count, _SetItemInfo, _CacheCompoment);

        _prodList.RestItemPos();
        _prodList.RestListTrans();
        _prodList.RestScrollView();
    }

    /// <summary>
    /// Rows are looked up in _itemDic, so a row must pass through _CacheCompoment before it is
    /// bound. Only the first binding after a reload checks the flag; if that call is not for index
    /// 0, nothing is auto-selected.
    /// </summary>
    private void _SetItemInfo(Transform t, int index)
    {
        ProductForExperience item = _itemDic[t.gameObject];
        item.InfoSet(_dataList[index]);
        
        if (_isInitProdList)
        {
            _isInitProdList = false;
            if (index == 0)
            {
                item.DefaultClick();
            }
        }
    }

    private void _CacheCompoment(GameObject g)
    {
        // Dictionary.Add throws if the same GameObject is cached twice.
        _itemDic.Add(g, g.GetComponent<ProductForExperience>());
    }

    private void _AddSearchEvent()
    {
        UIEventListener.Get(_search).onClick += _OnSearch;
        UIEventListener.Get(_cancelSearch).onClick += _OnCancelSearch;
        // Each text change assigns searchValue, so every keystroke triggers a fetch.
        EventDelegate.Add(_searchInput.onChange, () =>{
            searchValue = _searchInput.value;
        });
    }

    private void _OnSearch(GameObject g)
    {
        ProdPanelTopBtnSwitch.instance.ShowSearch();
    }

    private void _OnCancelSearch(GameObject g)
    {
        ProdPanelTopBtnSwitch.instance.CloseSearch();
        searchValue = string.Empty;
    }

    private void _AddEveneFavorite()
    {
        UIEventListener.Get(_favorite).onClick += _OnFavorite;
        UIEventListener.Get(_cancelFavorite).onClick += _OnCancelFavorite;
    }

    /// <summary>
    /// Favorites go through the same list path without touching the category or search text, so
    /// cancelling simply refetches with those.
    /// </summary>
    private void _OnFavorite(GameObject g)
    {
        ProdPanelTopBtnSwitch.instance.ShowFavorite();
        ModelManager.OnGetGoodsFavourite((list) =>
        {
            _InitProduct(list);
        }, false);
    }

    private void _OnCancelFavorite(GameObject g)
    {
        ProdPanelTopBtnSwitch.instance.CloseFavorite();
        _InitProduct();
    }

    /// <summary>
    /// Moves the product list aside, opens the category browser and closes the pave panel.
    /// </summary>
    private void _OnOpenCategory(GameObject g)
    {
        OpenSeriesPave();
        ProdCategoryForScene.instance.Open();
        PavePanel.instance.Close();
    }

    /// <summary>
    /// The flag keeps the tween from replaying when the panel is already in the requested state;
    /// CloseSeriesPave mirrors it.
    /// </summary>
    public void OpenSeriesPave()
    {
        if (_isOpenSeriesPave)
        {
            return;
        }
        _isOpenSeriesPave = true;
        _openSeriesPaveTween.Play(true);
        Debug.LogError("OpenSeriesPave");
    } 

    public void CloseSeriesPave()
    {
        if (!_isOpenSeriesPave)
        {
            return;
        }
        _isOpenSeriesPave = false;
        _openSeriesPaveTween.Play(false);
        Debug.LogError("CloseSeriesPave");
    }
}
