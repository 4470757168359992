/*
 * Represents one row of the category list. InfoSet binds a GoodsCategoryItem, and a click marks
 * the row selected and raises clickEvent with its id, its name and whether it has children. Static
 * fields shared by all rows hold the selected row, its id and its model, so rows rebound after a
 * refetch relight the selection by id.
 */
using UnityEngine;
using com.sytelor;

public class SceneProdCategory : MonoBehaviour {

    public System.Action<string, string,bool> clickEvent;

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    GameObject _arrow;
    [SerializeField]
    UISprite _select;
    [SerializeField]
    UISprite _bg;

    private GameObject _mObj;
    private GoodsCategoryItem _model;
    private bool _hasChild;
    private static string _lastId;
    private static SceneProdCategory _last;
    private static GoodsCategoryItem _mCurrentModel;
    private UISprite _mArrowSp;

    private GameObject _obj
    {
        get
        {
            if (null == _mObj)
            {
                _mObj = gameObject;
            }
            return _mObj;
        }
    }

    /// <summary>
    /// Write-only, so ProdCategoryForScene can choose which id shows selected on the next InfoSet.
    /// </summary>
    public static string lastId
    {
        set { _lastId = value; }
    }

    public static GoodsCategoryItem currentModel
    {
        get { return _mCurrentModel; }
    }

    private UISprite _arrowSp
    {
        get
        {
            if (null == _mArrowSp)
            {
                _mArrowSp = _arrow.GetComponent<UISprite>();
            }
            return _mArrowSp;
        }
    }

    void OnDestroy()
    {
        _lastId = string.Empty;
        _last = null;
        _mCurrentModel = null;
    }

    /// <summary>
    /// If the row is clicked before HasChild answers, clickEvent receives false for hasChild.
    /// </summary>
    void OnClick()
    {
        _mCurrentModel = _model;
        _OnSelect();
        if (null != clickEvent)
        {
            clickEvent(_model.id, _model.name ,_hasChild);
        }
    }

    private bool _showArrow = true;
    public void InfoSet(GoodsCategoryItem model)
    {
        _model = model;
        // Treated as childless until the async HasChild answer arrives. The entry with id "0"
        // never reports children, so its arrow is hidden.
        _hasChild = false;
        _name.text = model.name;

        if (_lastId == model.id)
        {
            _ShowSelect();
            _last = this;
        }
        else
        {
            _HideSelect();
        }

        _bg.ResetAnchors();
        model.HasChild((has) =>
        {
            if (model.id == "0")
            { _hasChild = false; }
            else
            { _hasChild = has; }
            _SwitchArrow(_hasChild);
        });
    }

    public void _OnSelect()
    {
        if (null != _last)
        {
            _last._HideSelect();
        }
        _ShowSelect();
        _last = this;
        _lastId = _model.id;
    }

    private void _ShowSelect()
    {
        _select.color = UIManager.Select;
        _select.ResetAnchors();
    }

    private void _HideSelect()
    {
        _select.color = UIManager.A1;
    }

    /// <summary>
    /// _showArrow starts true, so the first call changes something only when it hides the arrow.
    /// </summary>
    private void _SwitchArrow(bool isShow)
    {
        if (_showArrow == isShow)
        {
            return;
        }
        _showArrow = isShow;
        _arrow.SetActive(isShow);
        _arrowSp.ResetAnchors();
    }

    private bool _isShow = true;
    /// <summary>
    /// Show and Hide track visibility in _isShow, which avoids repeated SetActive calls.
    /// </summary>
    public void Show()
    {
        if (_isShow)
        {
            return;
        }
        _isShow = true;
        _obj.SetActive(true);
    }

    public void Hide()
    {
        if (!_isShow)
        {
            return;
        }
        _isShow = false;
        _obj.SetActive(false);
    }
}
