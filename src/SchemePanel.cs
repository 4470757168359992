/*
 * Shows a panel of saved paving schemes that opens and closes with tweens, plus a name input popup
 * and a help popup. Open plays the show tweens and hides the Preview. When the alpha tween
 * finishes, _TweenFinish either loads the schemes or deactivates the root, and Close reverses the
 * tweens and reopens the Preview. Loading goes through asynchronous callbacks: in primary mode a
 * slot count is fetched first and every slot is filled or emptied, otherwise only as many items as
 * there are schemes are shown. Both popups follow the same pattern of a flag, forward and reverse
 * tweens, and a finish handler that deactivates the popup once it is closed.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class SchemePanel : MonoBehaviour
{
    public static SchemePanel instance;

    [SerializeField]
    private GameObject _root;

    [SerializeField]
    private List<SchemeItem> _schemeList;

    //帮助按钮
    [SerializeField]
    private GameObject _waht;

    /// <summary>
    /// Number of visible slots in primary mode. It stays 0 if the count request fails.
    /// </summary>
    private int _slotCount = 0;

    [SerializeField]
    private Transform _texParent;

    [SerializeField]
    private UISprite _texSp;

    private UIGrid _mGrid;

    #region 输入方案名称面板
    [Header("输入方案名称面板")]
    [SerializeField]
    private GameObject _inputPanel;

    [SerializeField]
    private TweenAlpha _inputTweenA;

    [SerializeField]
    private TweenScale _intutTweenS;

    [SerializeField]
    private UIInput _input;

    [SerializeField]
    private GameObject _confirm;

    [SerializeField]
    private GameObject _cancel;

    private System.Action<string> _confirmDel;

    private bool _isOpenInput;

    #endregion

    #region 提示面板
    [Header("提示面板")]
    [SerializeField]
    private GameObject _hintPanel;

    [SerializeField]
    private TweenAlpha _hintTweenA;

    [SerializeField]
    private TweenScale _hintTweenS;
    
    [SerializeField]
    private GameObject _hintClose;

    private bool _isOpenHint;
    #endregion
    #region 面板显示隐藏
    [Header("面板显示隐藏")]
    [SerializeField]
    private TweenAlpha _tweenA;

    [SerializeField]
    private TweenScale _tweenS;

    [SerializeField]
    private TweenPosition _tweenP;

    [SerializeField]
    private GameObject _close;

    private bool _isOpen;
    #endregion

    private bool _isPrimary;
    private bool _isShowedproduct;

    /// <summary>
    /// Cleared only inside the load callbacks, so the first-time layout runs again on each open
    /// until one callback has completed.
    /// </summary>
    private bool _isStart = true;

    private List<PaveSchemeListItem> _schemeDataList = new List<PaveSchemeListItem>();

    private void Awake()
    {
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_close).onClick += Close;
        EventDelegate.Add(_tweenA.onFinished, _TweenFinish);

        _AddEvent();
        _HintAddEvent();
    }

    /// <summary>
    /// Items are indexed directly, so every list and the slot count must fit within _schemeList.
    /// </summary>
    void _InitScheme(bool isPrimary, List<PaveSchemeListItem> schemeList)
    {
        if (_isStart)
        {
            if (!isPrimary)
            {
                // The first non-primary load moves the item row and hides the help button.
                _texParent.localPosition = new Vector3(0, 421, 0);
                _waht.SetActive(false);

                AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList((list) =>
                {
                    _isStart = false;
                    int count = list.Count;

                    _SetTexBgWidth(count, 48);
                    for (int i = 0; i < count; i++)
                    {
                        _schemeList[i].InfoSet(list[i]);
                    }
                });
            }
            else
            {
                ModelInfo.GetPaveSchemeCount((kv) =>
                {
                    if (kv.Key)
                    {
                        // On a parse failure TryParse sets _slotCount to 0, which hides every
                        // item.
                        int.TryParse(kv.Value.number, out _slotCount);
                    }
                    // Width follows the slot count rather than the scheme count, so empty slots
                    // stay visible and are filled with null.
                    _SetTexBgWidth(_slotCount, 108);
                    AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList((list) =>
                    {
                        _isStart = false;
                        int count = list.Count;
                        for (int i = 0; i < _slotCount; i++)
                        {
                            if (i < count)
                            {
                                _schemeList[i].InfoSet(list[i]);
                            }
                            else
                            {
                                _schemeList[i].InfoSet(null);
                            }

                        }
                    });
                }, false);


            }
            return;
        }

        // After the first load only primary mode refreshes; a non-primary open keeps the items
        // from its first load.
        if (isPrimary)
        {
            AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList((list) =>
           {
               int count = list.Count;
               if (isPrimary)
               {
                   for (int i = 0; i < _slotCount; i++)
                   {
                       if (i < count)
                       {
                           _schemeList[i].InfoSet(list[i]);
                       }
                       else
                       {
                           _schemeList[i].InfoSet(null);
                       }
                   }
               }
               else
               {
                   _SetTexBgWidth(count, 48);
                   for (int i = 0; i < count; i++)
                   {
                       _schemeList[i].InfoSet(list[i]);
                   }
               }
           });
        }

    }
    /// <summary>
    /// 获取Grid组件
    /// </summary>
    private UIGrid _grid
    {
        get
        {
            // The grid is looked up once and then cached in _mGrid.
            if (null == _mGrid)
            {
                _mGrid = _texParent.GetComponent<UIGrid>();
            }
            return _mGrid;
        }
    }

    /// <summary>
    /// Background width is count cells plus 10, plus extraWidth. For example, 3 cells of width
    /// 100 with extra 48 give 3*100+10+48 = 358.
    /// </summary>
    private void _SetTexBgWidth(int count, int extraWidth = 0)
    {

        // The cast happens before extraWidth is added. With zero items the width is 10 plus
        // extraWidth, and every item is deactivated.
        _texSp.width = (int)(count * _grid.cellWidth + 10) + extraWidth;
 
        for (int i = 0, max = _schemeList.Count; i < max; i++)
        {
            if (i < count)
            {
                _schemeList[i].gameObject.SetActive(true);
            }
            else
            {
                _schemeList[i].gameObject.SetActive(false);
            }
        }
        _grid.Reposition();
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    private void _AddEvent()
    {
        UIEventListener.Get(_confirm).onClick += _OnConfirm;
        UIEventListener.Get(_cancel).onClick += _OnCancel;

        EventDelegate.Add(_inputTweenA.onFinished, _HideInput);
    }

    /// <summary>
    /// Closes the popup first, then passes the current input text to the stored callback. The
    /// callback is kept, not cleared.
    /// </summary>
    private void _OnConfirm(GameObject g)
    {
        _CloseInput();

        if(null != _confirmDel)
        {
            _confirmDel(_input.value);
        }
    }
    private void _OnCancel(GameObject g)
    {
        _CloseInput();

    }

    /// <summary>
    /// The callback is replaced even while the popup is open, so the latest caller gets the result
    /// while the text stays unchanged.
    /// </summary>
    public void OpenInput(string oName, System.Action<string> confirmDel)
    {
        _confirmDel = confirmDel;

        if (_isOpenInput)
        {
            return;
        }
        _input.value = oName;
        _isOpenInput = true;

        _inputPanel.SetActive(true);
        _inputTweenA.Play(true);
        _intutTweenS.Play(true);
    }
    private void _CloseInput()
    {
        if (!_isOpenInput)
        {
            return;
        }
        _isOpenInput = false;

        _inputTweenA.Play(false);
        _intutTweenS.Play(false);

    }
    /// <summary>
    /// onFinished fires after both forward and reverse plays, so the flag tells whether this was a
    /// close and the popup may be deactivated.
    /// </summary>
    private void _HideInput()
    {
        if (!_isOpenInput)
        {
            _inputPanel.SetActive(false);
        }
    }

    #region 提示事件
    /// <summary>
    /// 按钮事件
    /// </summary>
    private void _HintAddEvent()
    {
        UIEventListener.Get(_waht).onClick += _OpenHint;
        UIEventListener.Get(_hintClose).onClick += _CloseHint;

        EventDelegate.Add(_hintTweenA.onFinished, _HideHint);
    }


    /// <summary>
    /// The guard stops repeated clicks from restarting the tweens.
    /// </summary>
    private void _OpenHint(GameObject g)
    {
        if (_isOpenHint)
        {
            return;
        }
        _hintPanel.SetActive(true);

        _isOpenHint = true;
        _hintTweenA.Play(true);
        _hintTweenS.Play(true);
    }

    private void _CloseHint(GameObject g)
    {
        if (!_isOpenHint)
        {
            return;
        }
        _isOpenHint = false;

        _hintTweenA.Play(false);
        _hintTweenS.Play(false);
    }
    /// <summary>
    /// Uses the same finish check as _HideInput, applied to the hint popup.
    /// </summary>
    private void _HideHint()
    {
        if (!_isOpenHint)
        {
            _hintPanel.SetActive(false);
        }
    }
    #endregion

    #region 面板显示隐藏
    /// <summary>
    /// Ignored while the panel is already open. The scheme list is stored, but loading waits until
    /// the alpha tween finishes.
    /// </summary>
    public void Open(bool isPrimary, List<PaveSchemeListItem> schemeList)
    {
        if (_isOpen)
        {
            return;
        }
        _root.SetActive(true);

        _ClosePreview();

        _isPrimary = isPrimary;
        _schemeDataList = schemeList;

        _isOpen = true;
        _tweenA.Play(true);
        _tweenP.Play(true);
        _tweenS.Play(true);
    }

    public void Close(GameObject g)
    {
        Close();
    }
    /// <summary>
    /// Ignored if the panel is not open; the root is deactivated later by _TweenFinish.
    /// </summary>
    public void Close()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _tweenA.Play(false);
        _tweenP.Play(false);
        _tweenS.Play(false);

        _OpenPreview();
    }

    /// <summary>
    /// Handles both opening and closing, because the same alpha tween plays in both directions.
    /// </summary>
    void _TweenFinish()
    {
        if (_isOpen)
        {
            _InitScheme(_isPrimary, _schemeDataList);
        }
        else
        {
            _root.SetActive(false);
        }
    }

    private void _ClosePreview()
    {
        Preview.instance.Close();
    }

    private void _OpenPreview()
    {
        Preview.instance.Open();
    }

    #endregion
}
