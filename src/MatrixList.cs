/*
 * Recycles a fixed grid of `_Column`×`_Line` child objects to show a longer data list in a
 * vertically scrolling panel. The first `SetItemInfo` call runs one-time setup, which collects the
 * children, hooks the panel's clip-move and stop events and ensures a SpringPanel exists. Each
 * later call fills the visible items and sizes the optional MyScrollBar. On every clip move,
 * children that leave the window are wrapped by a whole grid height to the opposite side and
 * refilled for their new row. The trailing partial row's slots are hidden or shown at the list's
 * ends. Move speed is checked on each move so that `falloffAction` fires when scrolling settles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 瀑布流列表
/// </summary>
public class MatrixList : WrapContent {

    /// <summary>拉动结束的回调</summary>
    public Action falloffAction;

    /// <summary>单张图片的大小的高</summary>
    [SerializeField]
    int _ItemSize = 333;
    /// <summary>排与排之间的距离</summary>
    [SerializeField]
    int _rankDistance = 664;
    /// <summary>列数</summary>
    [SerializeField]
    int _Column = 4;
    /// <summary>行数</summary>
    [SerializeField]
    int _Line = 4;
    /// <summary>显示几行</summary>
    [SerializeField]
    int _showLine = 2;
    /// <summary>上面显示的图片位置的高</summary>
    [SerializeField]
    float _redundantHighly = 21f;
    /// <summary>拖拽拉回的速度</summary>
    [SerializeField]
    float _dragStrength = 2f;


    [SerializeField]
    MyScrollBar _myScrollBar;

    [SerializeField]
    SpringPanel _sPanel;

    /// <summary>
    /// Recomputed as `_Column * _Line` in `StartInit`; 16 matches the default 4×4.
    /// </summary>
    int _AllItem = 16;
    int _AllLine = 0;
    /// <summary>
    /// Half the grid's height; with the defaults, 333 × 16 / 4 × 0.5 = 666.
    /// </summary>
    float _ListHalfLength = 1f;
    int _DataCount = 0;
    /// <summary>
    /// Children sitting in the final partial row's empty column slots; `SwitchItem` toggles them at
    /// the list ends.
    /// </summary>
    List<Transform> _surplusItems = new List<Transform>();
    int _surplusItemCount = 0;
    /// <summary>
    /// Both start at 0; while they are equal, `WrapContent` accepts every wrapped row index.
    /// </summary>
    int minIndex, maxIndex;

    /** 是否已經運行了Start */
    bool _isStart = true;
    /** 上次開關狀態 */
    bool _LastState = true;
    bool _isDestroy = false;

    void OnEnable()
    {
        _mIsMove = false;
        _isDestroy = false;
    }

    void OnDestroy()
    {
        _isDestroy = true;
    }

    void _MyStart(Action<GameObject> listItemInfo = null)
    {
        StartInit(listItemInfo);
    }

    /// <summary>初始化</summary>
    void StartInit(Action<GameObject> listItemInfo = null)
    {
        /** 场景被釋放後，防止Start被調用 */
        if (_isDestroy)
        {
            return;
        }
        // A non-null `_Trans` means setup already ran, so later calls return here.
        if (_Trans != null)
        {
            return;
        }
        _AllItem = _Column * _Line;
        _Trans = transform;
        _ScrollView.dampenStrength = _dragStrength;

        Panel = _ScrollView.panel;
        if (Panel == null)
        {
            Panel = _ScrollView.transform.GetComponent<UIPanel>();
        }

        Panel.onClipMove += _WrapContent;
        if (_ScrollView.onStoppedMoving != _ToStopMove)
        {
            _ScrollView.onStoppedMoving += _ToStopMove;
        }

        _sPanel = _ScrollView.GetComponent<SpringPanel>();
        if (_sPanel == null)
        {
            _sPanel = _ScrollView.gameObject.AddComponent<SpringPanel>();
        }

        _ListHalfLength = (_ItemSize * _AllItem * 1f / _Column) * 0.5f;
        _mChildren.Clear();

        // This transform needs at least `_AllItem` children, in grid order; `GetChild` throws for
        // a missing index.
        for (int i = 0; i < _AllItem; ++i)
        {
            Transform ch = _Trans.GetChild(i);
            _mChildren.Add(ch);

            if (null != listItemInfo)
            {
                listItemInfo(ch.gameObject);
            }
        }
    }

    /// <summary>设置图片的位置</summary>
    public override void RestItemPos()
    {
        _isRestList = true;
        for (int i = 0; i < _mChildren.Count; i++)
        {
            // Example with 4 columns: child 5 goes to column 1, row 1, that is x = 664 and y =
            // -333. Integer division truncates, so children 0–3 stay at y = 0.
            _mChildren[i].localPosition = new Vector3((i % _Column) * _rankDistance, (-i / _Column) * _ItemSize, 0);
        }

        // Resets the panel to the top so the grid layout and the clip window line up again.
        Panel.clipOffset = Vector2.zero;
        PanelTrans.localPosition = Vector3.zero;
        _ScrollView.ResetPosition();
        _isRestList = true;
    }

    /// <summary>设置信息 , 物品信息，列表控件下标，item序号</summary>
    void _WrapContent(UIPanel panel)
    {
        WrapContent(panel);
        _SetMoveValue();
    }

    public virtual void WrapContent(UIPanel panel)
    {
        if (null != _myScrollBar)
        {
            _myScrollBar.ScrollBarPos(PanelTrans.localPosition.y,_exceedPanelDis);
        }

        /** 物品总数小于总的数目 */
        if (_DataCount < _AllItem)
        {
            _ScrollView.restrictWithinPanel = true;
            _ScrollView.InvalidateBounds();
            return;
        }

        float halfSize = _ListHalfLength;

        // Converts the panel corners into this grid's space, so child y positions can be compared
        // with the clip center.
        Vector3[] corners = Panel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            corners[i] = _Trans.InverseTransformPoint(corners[i]);
        }

        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        bool allWithinRange = true;

        float ext = halfSize * 2f;
        for (int i = 0; i < _AllItem; ++i)
        {
            Transform t = _mChildren[i];
            float boundary = halfSize;
            float distance = t.localPosition.y - center.y;

            // The child is more than half a grid below the center, so it moves up by one grid
            // height. Its row is `-pos.y / _ItemSize`: row 0 is at y 0 and row 2 at y -666. A
            // positive `realIndex` would lie above the first row, so wrapping stops there.
            if (distance < -boundary)
            {
                /** 下移的情況 */

                Vector3 pos = t.localPosition;
                pos.y += ext;
                distance = pos.y - center.y;

                int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);
                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    // Re-shows the partial-row slots when scrolling back toward the top.
                    SwitchItem(true);

                    if (realIndex > 0)
                    {
                        _ScrollView.restrictWithinPanel = true;
                        return;
                    }
                    else
                    {
                        t.localPosition = pos;
                        UpdateItem(t, -realIndex, i);
                    }
                }
                else
                {
                    allWithinRange = false;
                }
            }
            else if (distance > boundary)
            {
                /** 上移情況 */

                Vector3 pos = t.localPosition;
                pos.y -= ext;
                distance = pos.y - center.y;

                int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);
                if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                {
                    if (-realIndex > _AllLine)
                    {
                        SwitchItem(false);
                    }

                    if (-realIndex + 1 > _AllLine)
                    {
                        SwitchItem(false);
                        _ScrollView.restrictWithinPanel = true;
                        return;
                    }
                    else
                    {
                        t.localPosition = pos;
                        UpdateItem(t, -realIndex, i);
                    }
                }
                else
                {
                    allWithinRange = false;
                }
            }
        }
        // Panel restriction is enabled only when some wrapped row fell outside
        // `minIndex`–`maxIndex`.
        _ScrollView.restrictWithinPanel = !allWithinRange;
        _ScrollView.InvalidateBounds();
    }

    /// <summary>设置图片</summary>
    void UpdateItem(Transform item, int realIndex, int childIndex)
    {
        if (realIndex < 0)
        {
            return;
        }
        // Data index = row × columns + the child's column; row 5 with child 6 in 4 columns gives
        // 22. An index past the data hides the surplus slots instead of filling them.
        int dataIndex = realIndex * _Column + childIndex % _Column;
        if (dataIndex >= _DataCount)
        {
            SwitchItem(false);
            return;
        }
        _PictureListDel(item, dataIndex);
    }

    public void SetItemInfo(int listLength, Action<Transform, int> itemInfo, Action<GameObject> listItemInfo = null)
    {
        _DataCount = listLength;
        // Example: 18 items in 4 columns gives ceil(4.5) = 5 rows.
        _AllLine = Mathf.CeilToInt((float)listLength / _Column);
        _PictureListDel = itemInfo;

        // One-time setup runs on the first call, so the children are collected before
        // `SetItemInfo()` fills them.
        if (_isStart)
        {
            _MyStart(listItemInfo);
            _isStart = false;
        }

        SetItemInfo();

        if (null == _myScrollBar)
        {
            return;
        }

        // Content height is rows × item height; `_exceedPanelDis` is how far it overhangs
        // `PanelRange` and is later passed to `ScrollBarPos`.
        _listLenght = _AllLine * _ItemSize;

        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    public override void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null, bool noRunInStart = false)
    {
        _DataCount = listLength;
        _AllLine = Mathf.CeilToInt((float)listLength / _Column);
        _PictureListDel = itemInfo;

        if (_isStart)
        {
            _MyStart(listItemInfo);
            _isStart = false;
        } 
        
        SetItemInfo();

        if (null == _myScrollBar)
        {
            return;
        }

        _listLenght = _AllLine * _ItemSize;

        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>设置物品信息</summary>
    void SetItemInfo()
    {
        // When the data fits within the slots, only the first `_DataCount` children are shown and
        // filled.
        if (_DataCount < _AllItem)
        {
            for (int i = 0; i < _AllItem; ++i)
            {
                if (i < _DataCount)
                {
                    _mChildren[i].gameObject.SetActive(true);
                    _PictureListDel(_mChildren[i], i);
                }
                else
                {
                    _mChildren[i].gameObject.SetActive(false);
                }
            }
        }
        else 
        {
            for (int i = 0; i < _AllItem; ++i)
            {
                _PictureListDel(_mChildren[i], i);
                _mChildren[i].gameObject.SetActive(true);
            }
            _LastState = true;

            // Finds the final partial row's empty slots. For 18 items and 16 slots the remainder
            // is 2, which falls in grid row 0, so children 2 and 3 become surplus, matching the
            // empty columns of data row 4.
            int _surplusIndex = _DataCount % _AllItem;
            _surplusItems.Clear();

            for (int i = 0; i < _Line; i++)
            {
                if(_surplusIndex >= i * _Column && _surplusIndex < (i+ 1) * _Column)
                {
                    for (int j = _surplusIndex; j < (i + 1) * _Column; j++)
                    {
                        _surplusItems.Add(_mChildren[j]);
                    }

                    _surplusItemCount = _surplusItems.Count;

                    break;
                }
            }
        }
    }

    void SwitchItem(bool isOpen)
    {
        // There is nothing to toggle without surplus slots; `_LastState` avoids repeating the same
        // SetActive call.
        if (_surplusItemCount < 1)
        {
            return;
        }

        if (_LastState == isOpen)
        {
            return;
        }

        _LastState = isOpen;

        for (int i = 0; i < _surplusItemCount; i++)
        {
            _surplusItems[i].gameObject.SetActive(isOpen);
        }
    }

    /// <summary>回到到指定的物品
    /// index:从0开始
    /// </summary>
    
    public override void BackToList(int index, Transform t)
    {
        // One-based row of `index`; for example, index 5 in 4 columns gives ceil(6/4) = 2.
        float _itemLine = Mathf.Ceil((index + 1) / (float)_Column);

        Vector3[] corners = Panel.worldCorners;
        float top = _Trans.InverseTransformPoint(corners[1]).y;
        float bottom = _Trans.InverseTransformPoint(corners[0]).y;

        float _itemY = _Trans.InverseTransformPoint(t.position).y;
        float _halfItemSize = _ItemSize * 0.5f;

        // An item already fully inside the clip window needs no scrolling.
        if (_itemY - _halfItemSize >= bottom && _itemY + _halfItemSize < top)
        {
            return;
        }
        
        // 是第一行时, 设置为0
        if (_itemLine == 1f)
        {
            Panel.transform.localPosition = Vector3.zero;
            Panel.clipOffset = Vector2.zero;
            return ;
        }

		float _finalResult = 0f;

		// An item cut off at the top is scrolled to the top edge; otherwise it is placed as the
		// `_showLine`-th visible row, less `_redundantHighly`. For row 5 with the defaults that is
		// 4 × 333 = 1332, or 3 × 333 − 21 = 978.
		if(_itemY + _halfItemSize > top)
		{
			_finalResult = (_itemLine - 1) * _ItemSize;
		}
		else
		{
			_finalResult = (_itemLine - _showLine) * _ItemSize - _redundantHighly;
		}

        Panel.transform.localPosition = new Vector3(0, _finalResult, 0);
        // The clip offset mirrors the panel position, so the visible window moves over the
        // content.
        Panel.clipOffset = new Vector2(0, -_finalResult);

        // 对其位置
        SpringPanel sp = Panel.transform.GetComponent<SpringPanel>();
        // A running SpringPanel keeps pulling toward its target, so the target is moved to the new
        // position.
        if (null != sp)
        {
            sp.target = new Vector3(0f, _finalResult, 0f);
        }
    }
    
    /// <summary>整理列表为规律位置</summary>
    public override void RestListTrans()
    {
        _FinishSpringPanel();
    }

    /// <summary>运行插值弹簧</summary>
    void _FinishSpringPanel()
    {
        // Springs and drag effects are off while the base realigns and the children are put back
        // on the grid; the drag effect returns 0.2 s later.
        _sPanel.enabled = false;
        _ScrollView.dragEffect = UIScrollView.DragEffect.None;
        // 对其位置
        base.RestListTrans();

        for (int i = 0; i < _AllItem; i++)
        {
            _mChildren[i].transform.localPosition = new Vector3(((float)i % _Column) * _rankDistance, (i / _Column) * -_ItemSize,0);
        }

        Invoke("_SetScrollDragEffect",0.2f);
    }

    /** 设置列表拖到语句为阻尼效果 */
    void _SetScrollDragEffect()
    {
        _ScrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
    }

    /** 拖拽滑动后停止的回调 */
    void _ToStopMove()
    {
        _mIsMove = false;

        if (falloffAction != null)
        {
            falloffAction();
        }
    }

    /** 设置是否进行运动的值 */
    void _SetMoveValue()
    {
        // A small vertical move value (≤ 10) or a pending `RestItemPos` counts as settled:
        // `falloffAction` fires and the reset flag clears.
        if (_ScrollView.moveValue.y <= 10f || _isRestList)
        {
            _isRestList = false;
            if (falloffAction != null)
            {
                falloffAction();
            }

            _mIsMove = false;
        }
        else
        {
            _mIsMove = true;
        }
    }
}
