/*
 * Drives a UIScrollBar as a custom indicator for a UIScrollView. The list owner calls
 * `ScrollBarSize` when the content length changes and `ScrollBarPos` on each panel move; these set
 * the bar's size and value and fade it out as motion slows. Dragging the bar's foreground sprite
 * moves the scroll view directly, and releasing it springs the view to the matching position. The
 * foreground's BoxCollider is sized and re-centered to follow the thumb. An optional `_panel` is
 * shown during motion or dragging and hidden afterwards, unless `_isHide` is off.
 */
using UnityEngine;

public class MyScrollBar : MonoBehaviour {

    [SerializeField]
    UIScrollBar _scrollBar;
    [SerializeField]
    UIScrollView _scrillView;
    [SerializeField]
    GameObject _panel;

    [SerializeField]
    bool _isHide = true;

    [SerializeField]
    UISprite _mScrollBarFg;
    /// <summary>
    /// Looks for a child named "Fg", then "Panel/Fg", and otherwise takes the first UISprite under
    /// the scroll bar.
    /// </summary>
    UISprite _scrollBarFg
    {
        get
        {
            if (null == _mScrollBarFg)
            {
                Transform _tran = _scrollBar.transform;
                Transform _bgFg = _tran.Find("Fg");
                if (null == _bgFg)
                {
                    _bgFg = _tran.Find("Panel/Fg");
                }
                if (_bgFg == null)
                {
                    _mScrollBarFg = _tran.GetComponentsInChildren<UISprite>()[0];
                }
                else
                {
                    _mScrollBarFg = _bgFg.GetComponent<UISprite>();
                }
            }
            return _mScrollBarFg;
        }
    }

    BoxCollider _mFgBox;
    /// <summary>
    /// Adds a BoxCollider when the sprite has none, letting the sprite auto-size it.
    /// </summary>
    BoxCollider _scrollFgBox
    {
        get
        {
            if (null == _mFgBox)
            {
                _mFgBox = _scrollBarFg.transform.GetComponent<BoxCollider>();
                if (null == _mFgBox)
                {
                    Debug.LogError("--------------");
                    _mFgBox = _scrollBarFg.gameObject.AddComponent<BoxCollider>();
                    _scrollBarFg.autoResizeBoxCollider = true;
                }
            }
            return _mFgBox;
        }
    }

    /** 列表比显示范围长出的长度 */
    float _exceedLength;

    /// <summary>
    /// After each `ScrollBarSize`, the thumb stays hidden while the bar is full or its value is
    /// still ≤ 0.02; the first larger value ends this state.
    /// </summary>
    bool _isStart = true;

    void Start()
    {
        _isStart = true;
        EventDelegate.Add(_scrollBar.onChange, _OnChange);
        UIEventListener.Get(_scrollBarFg.gameObject).onDrag += _OnDragFg;
        UIEventListener.Get(_scrollBarFg.gameObject).onPress += _OnPressFg;

        if(null == _scrillView)
        {
            return;
        }
        _scrillView.onStoppedMoving += _HideFg;
    }

    private void _OnChange()
    {
        if (_isStart)
        {
            /** 刚开始如果滚动条显示长度为1，则隐藏  */
            if (_scrollBar.barSize >= 1f)
            {
                _scrollBarFg.enabled = false;
            }

            if (_scrollBar.value <= 0.02f)
            {
                _scrollBarFg.enabled = false;
                return;
            }

            _isStart = false;
        }

        _scrollBarFg.enabled = true;
    }

    /// <summary>滚动假的滚动条</summary>
    void _HideFg()
    {
        _InvokeHide();
    }

    /** 是否拖动 */
    bool _isDrag = false;
    /** 是否打开了panel */
    bool _isOpenPanel = false;

    /// <summary>执行隐藏滚动条</summary>
    void _InvokeHide()
    {
        // With `_isHide` off, or while the thumb is held, nothing is hidden.
        if (!_isHide)
        {
            return;
        }

        if (_isDrag)
        {
            return;
        }
        _scrollBarFg.enabled = false;
        _HidePanel();
    }

    public void HideScrollBar()
    {
        _InvokeHide();
    }

    /// <summary>设置滚动条和条子的长度</summary>
    /// <param name="panelRange">正在的显示范围</param>
    /// <param name="allLenght">所有滚动条的长度</param>
    public void ScrollBarSize(float panelRange, float allLenght)
    {
        _isStart = true;

        _scrillView.scrollWheelFactor = 0f;
        _OpenScroll();

        /** 所有条目的长度小于显示列表长度，则滚动条不可见 */
        if (allLenght <= panelRange)
        {
            _exceedLength = 0;
            _scrollBar.barSize = 1;
            _HidePanel();
            return;
        }

        _scrollBar.value = 0;
        _scrollBarFg.enabled = false;

        /** 列表比显示范围长出的长度 */
        _exceedLength = allLenght - panelRange;

        // Example: a range of 600 over 1998 of content gives a bar size of about 0.3 and an
        // overhang of 1398.
        _scrollBar.barSize = panelRange / allLenght;

        // Auto-resize is turned off so the manual collider size sticks. The height is bar size ×
        // sprite height, clamped to at least 80, and the width is at least 40; 0.3 × 200 = 60
        // becomes 80.
        _mScrollBarFg.autoResizeBoxCollider = false;      
        float _x = _scrollFgBox.size.x;
        float _y = _scrollBar.barSize * _scrollBarFg.height;

        /** 右拉的长度不能小于40 */
        if (_x < 40f)
        {
            _x = 40f;
        }

        /** 滚动条长度小于80，设置80 */
        if (_y < 80f)
        {
            _y = 80f;
        }

        _scrollFgBox.size = new Vector3(_x,_y,0);
    }

    void _OpenScroll()
    {
        _scrillView.scrollWheelFactor = 1f;
    }

    /// <summary>
    /// 设置内容的左边位置
    /// </summary>
    /// <param name="panelOffset">内容控件偏移的坐标，高或者宽的</param>
    /// <param name="exceedDis">列表比显示范围长出的长度</param>
    public void ScrollBarPos(float panelOffset, float exceedDis)
    {
        // No overhang means the bar is hidden and reset to the top.
        if (exceedDis <= 0)
        {
            _InvokeHide();
            _scrollBar.value = 0;
            return;
        }

        // Example: an offset of 699 over an overhang of 1398 gives a value of 0.5.
        _scrollBar.value = panelOffset / exceedDis;
        /** 调整滚动条区域碰撞框位置 */
        _UpdateFgBox();

        float _speed = _scrillView.moveValue.y;

        if(_speed < 0f)
        {
            _speed = -_speed;
        }

        // Fast motion (|move| > 4) or an active drag shows the bar at full alpha and opens the
        // panel.
        if (_speed > 4f || _scrillView.isDragging)
        {
            if (_scrollBar.alpha != 1f)
            {
                _scrollBar.alpha = 1f;
            }

            /** 打开滚轮面板 */
            _OpenPanel();
            return;
        }

        /** 不执行的话，则不消失 */
        if (!_isHide)
        {
            return;
        }

        if (_speed < 2.5f)
        {
            _speed = 0f;
        }

        float _alpha = _scrollBar.alpha;

        // Each slow-moving call fades the bar by 0.2, so it reaches 0 after five calls from full.
        _alpha -= 0.2f;
        if (_alpha <= 0f)
        {
            _alpha = 0f;
        }

        if (_scrollBar.alpha != _alpha)
        {
            _scrollBar.alpha = _alpha;
        }
    }

    /// <summary>打开滚动条的界面 </summary>
    void _OpenPanel()
    {
        if (null == _panel)
        {
            return;
        }

        if (_isOpenPanel)
        {
            return;
        }

        _panel.SetActive(true);
        _isOpenPanel = true;
    }

    /// <summary>隐藏滚动条的界面 </summary>
    void _HidePanel()
    {
        if (!_isHide)
        {
            return;
        }

        if (_isDrag)
        {
            return;
        }

        if (null == _panel)
        {
            return;
        }

        if (!_isOpenPanel)
        {
            return;
        }

        _panel.SetActive(false);
        _isOpenPanel = false;
    }

    void _OnPressFg(GameObject g , bool isPress)
    {
        // `_isDrag` blocks every hide path while the thumb is held.
        _isDrag = isPress;

        if (!isPress)
        {
            _HidePanel();
            SpringPanel _spring = _scrillView.transform.GetComponent<SpringPanel>();
            if (null == _spring)
            {
                _spring = _scrillView.gameObject.AddComponent<SpringPanel>();
            }
            // On release, the view springs to value × overhang; 0.5 × 1398 = 699.
            float value = _scrollBar.value * _exceedLength;

            _spring.target = new Vector3(_scrillView.transform.localPosition.x, value, 0);
            _spring.enabled = true;
        }
    }

    void _OnDragFg(GameObject g, Vector2 v2)
    {
        if (_exceedLength <= 0f)
        {
            return;
        }
        float _value = _scrollBar.value;

        // Turns the drag delta into a value fraction; 70 over an overhang of 1398 adds about 0.05,
        // clamped to 0–1.
        _value += v2.y / _exceedLength;

        if (_value <= 0f)
        {
            _value = 0f;
        }
        else if (_value >= 1f)
        {
            _value = 1f;
        }

        _OpenPanel();

        _scrollBar.value = _value;

        /** 调整滚动条区域碰撞框位置 */
        _UpdateFgBox();

        float y = _scrollBar.value * _exceedLength;

        // Moves the view and sets the opposite clip offset, so the visible content follows the
        // thumb.
        _scrillView.transform.localPosition = new Vector3(_scrillView.transform.localPosition.x, y, 0);
        _scrillView.panel.clipOffset = new Vector2(_scrillView.panel.clipOffset.x, -y);

        /** 自动打开碰撞和滚动条区域显示 */
        if(!_scrollFgBox.enabled)
        {
            _scrollFgBox.enabled = true;
        }
        if (!_scrollBarFg.enabled)
        {
            _scrollBarFg.enabled = true;
        }
        if (_scrollBarFg.alpha < 1f)
        {
            _scrollBarFg.alpha = 1f;
        }
    }

    /** 调整滚动条区域碰撞框位置 */
    void _UpdateFgBox()
    {
        UIWidget _w = _scrollBarFg;
        Vector4 _drawRegion = _w.drawRegion;
        // When the sprite draws only part of its region, the center comes from its drawing
        // dimensions; otherwise it is the midpoint of its corners.
        if (_drawRegion.x != 0f || _drawRegion.y != 0f || _drawRegion.z != 1f || _drawRegion.w != 1f)
        {
            Vector4 _drawingDimensions = _w.drawingDimensions;
            _scrollFgBox.center = new Vector3((_drawingDimensions.x + _drawingDimensions.z) * 0.5f, (_drawingDimensions.y + _drawingDimensions.w) * 0.5f);
        }
        else
        {
            var corners = _w.localCorners;
            _scrollFgBox.center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        }
    }

    /** 设置滚动条和条子的长度 */
    [ContextMenu("设置值")]
    void _Test_SetPos()
    {
        // Applies the current bar value to the view, using the same mapping as a thumb release.
        float value = _scrollBar.value * _exceedLength;
        Debug.Log(_scrollBar.value + "  pos: " + value);
        _scrillView.transform.localPosition = new Vector3(_scrillView.transform.localPosition.x, value, 0);
        _scrillView.panel.clipOffset = new Vector2(_scrillView.panel.clipOffset.x, -value);
    }
}
