/*
 * Edits the tile gap of one paving area. PavingManager's area-setting event hands over a Renderer,
 * and when tile gaps are enabled the panel opens and loads that renderer's gap type, gap image
 * direction, color and width into its controls. Each control writes straight back through
 * ShaderUtility to the cached renderer, and a direction change may also download a renamed gap
 * texture. The color list comes from ModelInfo.GetSeamColorList and is built once while
 * isUpdateGapColor is set. Closing plays the tweens backward, folds the color list and calls
 * PavingManager.OnAdjustEnded and backEvent; the alpha tween's finish then deactivates the root.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 砖缝面板
/// </summary>
public class TileGapPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static TileGapPanel instance;
    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private TweenAlpha _tweenAlpha;
    [SerializeField]
    private TweenScale _tweenScale;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private GameObject _bg;
    [SerializeField]
    private GameObject _close;

    [SerializeField]
    private UISlider _slider;
    [SerializeField]
    private UILabel _sliderValue;
    [SerializeField]
    private TweenScale _bgSprite;
    [SerializeField]
    private TweenScale _brickColorGroup;
    [SerializeField]
    private UISprite _currentColor;

    /// <summary>
    /// backEvent fires on every close; openEvent fires only when the panel opens from the
    /// area-setting event, not when OpenBrickSetting is called directly.
    /// </summary>
    public System.Action backEvent;
    public System.Action openEvent;

    /// <summary>
    /// Set only by _OnBrickSetting and read by the ShaderUtility calls below, so the panel always
    /// edits the last area handed over.
    /// </summary>
    private Renderer _cachedRenderer;
    /// <summary>
    /// True from _CloseSetting until the closing alpha tween ends, so only that finish deactivates
    /// the root.
    /// </summary>
    private bool _isClose;
    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        // Drops the subscription made in Start so the manager stops calling into a destroyed
        // panel.
        if (null != PavingManager.Instance)
        {
            PavingManager.Instance.onAreaSettingEvent -= _OnBrickSetting;
        }
        instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_bg).onClick += _CloseSetting;
        UIEventListener.Get(_close).onClick += _CloseSetting;
        EventDelegate.Add(_tweenAlpha.onFinished, _TweenFinish);
        EventDelegate.Add(_slider.onChange, _SetBrickSize);
        UIEventListener.Get(_currentColor.gameObject).onClick += _SwitchMoreColor;
        // This is a plain assignment: color items report a pick to this panel's _SetBrickColor,
        // replacing whatever handler was there before.
        BrickColor._selectDel = _SetBrickColor;

        PavingManager.Instance.onAreaSettingEvent += _OnBrickSetting;

        #region 砖缝新增部分

        UIEventListener.Get(_normalBtn).onClick += _ClickNormalBtn;
        UIEventListener.Get(_uBtn).onClick += _ClickUBtn;
        UIEventListener.Get(_vBtn).onClick += _ClickVBtn;

        // The slider must have children named Fg and Bg; SetSliderInfo resizes their sprites.
        _sliderFg = _slider.transform.Find("Fg").GetComponent<UISprite>();
        _sliderBg = _slider.transform.Find("Bg").GetComponent<UISprite>();
        #endregion

        #region 砖缝图操作
        UIEventListener.Get(_horizontal).onClick += _ClickHorizontal;
        UIEventListener.Get(_vertical).onClick += _ClickVertical;
        UIEventListener.Get(_cross).onClick += _ClickCross;
        #endregion
    }

    /// <summary>
    /// 开启砖缝设置
    /// </summary>
    /// <param name="render"></param>
    private void _OnBrickSetting(Renderer render)
    {
        // Cached even when tile gaps are disabled, so a later OpenBrickSetting works on this
        // renderer.
        _cachedRenderer = render;
        if (AppConfig.IsEnableTileGap)
        {
            OpenBrickSetting();
            if (null != openEvent)
            {
                openEvent();
            }
        }
    }

    /// <summary>
    /// 打开砖缝设置
    /// </summary>
    public void OpenBrickSetting()
    {
        _isClose = false;
        _root.SetActive(true);
        _tweenAlpha.Play(true);
        _tweenPos.Play(true);
        _tweenScale.Play(true);
        // The gap type is applied first, which sets the slider layout, before the direction, color
        // and width are read back from the renderer.
        SetGapTitleInfo();
        SetGapImageInfo();
        _InitBrickColor();
        _InitBrickSize();
    }

    /// <summary>
    /// 关闭砖缝颜色设置面板
    /// </summary>
    private void _CloseSetting(GameObject g)
    {
        _isClose = true;
        _tweenAlpha.Play(false);
        _tweenPos.Play(false);
        _tweenScale.Play(false);

        _CloseMoreColor(g);

        // Runs on every close, including when the color list was already folded.
        PavingManager.Instance.OnAdjustEnded();
        if (null != backEvent)
        {
            backEvent();
        }

    }

    private void _TweenFinish()
    {
        if (_isClose)
        {
            _root.SetActive(false);
            _isClose = false;
        }
    }

    private void _InitBrickSize()
    {
        // The width is shown at ten times its value with one decimal, e.g. 0.25 shows as "2.5 ".
        var v = ShaderUtility.GetGapWidth(_cachedRenderer);
        _slider.value = v;
        _sliderValue.text = (v * 10f).ToString("f1") + " ";
    }

    /// <summary>
    /// 刷新砖缝宽度
    /// </summary>
    private void _SetBrickSize()
    {
        float v = _slider.value;
        _sliderValue.text = (v * 10f).ToString() + " ";
        // Every slider change is written to the renderer at once.
        ShaderUtility.SetGapWidth(_cachedRenderer, v);
    }

    /// <summary>
    /// 打开更多颜色
    /// </summary>
    /// <param name="g"></param>
    private void _SwitchMoreColor(GameObject g)
    {
        // _canOpenMoreColor is true while the list is folded, so true opens it
        // and false closes it.
        if (_canOpenMoreColor)
        {
            _OpenMoreColor(g);
        }
        else
        {
            _CloseMoreColor(g);
        }
    }

    /// <summary>
    /// 初始化砖色
    /// </summary>
    private void _InitBrickColor()
    {
        // The swatch is set right away. The name arrives later from the seam color list, matched
        // by exact Color32 equality, and stays empty when no entry matches.
        _currentColor.color = ShaderUtility.GetGapColor(_cachedRenderer).ToColor32();
        ModelInfo.GetSeamColorList(kv =>
        {
            if (kv.Key)
            {
                SeamColorItem current = kv.Value.list.Find(item => item.GetColor().Equals(_currentColor.color.ToColor32()));
                if (current != null)
                {
                    _colorName.text = current.name;
                }
                else
                {
                    _colorName.text = string.Empty;
                }
            }
            else
            {
                // When the list request fails, its error message is shown and the name label is
                // left as it was.
                PopupManager.Prompt(kv.Value.errmsg);
            }
        });
    }

    /// <summary>
    /// 设置当前砖色
    /// </summary>
    /// <param name="color"></param>
    private void _SetBrickColor(Color32 color)
    {
        ShaderUtility.SetGapColor(_cachedRenderer, color.ToColor());
        _currentColor.color = color.ToColor();
        // The name is read from BrickColor._last rather than derived from the color passed in.
        _colorName.text = BrickColor._last.GetName();
    }

    #region
    private bool _canOpenMoreColor = true;
    /// <summary>
    /// 打开更多颜色
    /// </summary>
    /// <param name="g"></param>
    private void _OpenMoreColor(GameObject g)
    {
        if (!_canOpenMoreColor)
        {
            return;
        }
        _canOpenMoreColor = false;
        _brickColorGroup.Play(true);
        // Opening and closing each rotate the arrow 180 degrees, so it flips back on close; the
        // _canOpenMoreColor guards keep the two in step.
        _currentColor.transform.Find("Arrow").Rotate(0, 0, 180, Space.Self);
        // Passes the current swatch color to BrickColor.SetSelect before the list is built.
        BrickColor.SetSelect(_currentColor.color);
        _InstBrickColor();
    }

    /// <summary>
    /// 关闭更多颜色
    /// </summary>
    /// <param name="g"></param>
    private void _CloseMoreColor(GameObject g)
    {
        if (_canOpenMoreColor)
        {
            return;
        }
        _canOpenMoreColor = true;
        _brickColorGroup.Play(false);
        _currentColor.transform.Find("Arrow").Rotate(0, 0, 180, Space.Self);
    }

    [SerializeField]
    private Transform _parent;
    [SerializeField]
    private BrickColor _prefab;
    /// <summary>
    /// Once a list build succeeds this turns false, and later openings reuse the existing items
    /// until something sets it true again.
    /// </summary>
    public bool isUpdateGapColor = true;


    private void _InstBrickColor()
    {
        if (!isUpdateGapColor)
        {
            return;
        }
        ModelInfo.GetSeamColorList(kv =>
        {
            if (kv.Key)
            {
                // Old items are destroyed before the new ones are instantiated.
                for (int i = 0, imax = _parent.childCount; i < imax; i++)
                {
                    Destroy(_parent.GetChild(i).gameObject);
                }

                Resources.UnloadUnusedAssets();
                System.GC.Collect();

                List<SeamColorItem> sciList = kv.Value.list;
                for (int i = 0, imax = sciList.Count; i < imax; i++)
                {
                    BrickColor brickColor = Instantiate(_prefab);
                    Transform t = brickColor.transform;
                    // Reparenting keeps the world scale, so the local scale is reset to one to fit
                    // the grid.
                    t.parent = _parent;
                    t.localScale = Vector3.one;
                    brickColor.InfoSet(sciList[i].GetColor(), sciList[i].name);
                }
                // The grid lays out the new items. The flag is cleared only here, so a failed
                // request leaves it set and the next opening retries.
                _parent.GetComponent<UIGrid>().Reposition();
                isUpdateGapColor = false;
            }
            else
            {
                PopupManager.Prompt(kv.Value.errmsg);
            }
        });
    }
    #endregion

    #region 操作砖缝图

    /// <summary>
    /// 横向砖缝
    /// </summary>
    /// <param name="go"></param>
    private void _ClickHorizontal(GameObject go)
    {
        Debug.Log("点击横");
        UISprite sprite = _horizontal.transform.Find("Select").GetComponent<UISprite>();
        // Re-tapping the selected direction does nothing. Horizontal maps to image type 2,
        // vertical to 3 and cross to 1, the same codes SetGapImageInfo reads.
        if (_last == sprite)
            return;
        SetBorder(sprite);
        SetGapDirection(2);
    }

    /// <summary>
    /// 竖向砖缝
    /// </summary>
    /// <param name="go"></param>
    private void _ClickVertical(GameObject go)
    {
        Debug.Log("点击竖");
        UISprite sprite = _vertical.transform.Find("Select").GetComponent<UISprite>();
        if (_last == sprite)
            return;
        SetBorder(sprite);
        SetGapDirection(3);
    }

    /// <summary>
    /// 十字砖缝
    /// </summary>
    /// <param name="go"></param>
    private void _ClickCross(GameObject go)
    {
        Debug.Log("点击十字");
        UISprite sprite = _cross.transform.Find("Select").GetComponent<UISprite>();
        if (_last == sprite)
            return;

        SetBorder(sprite);
        SetGapDirection(1);
    }

    /// <summary>
    /// 设置边框
    /// </summary>
    /// <param name="sprite"></param>
    private void SetBorder(UISprite sprite)
    {
        // Shows the new selection sprite and hides the previous one by alpha, then remembers it in
        // _last.
        sprite.alpha = 1;
        if (_last != null && _last != sprite)
        {
            _last.alpha = 0;
        }
        _last = sprite;
    }

    /// <summary>
    /// 设置砖缝方向
    /// </summary>
    /// <param name="type"></param>
    private void SetGapDirection(int type)
    {
        ShaderUtility.SetGapImageType(_cachedRenderer, type);
        Texture tex = _cachedRenderer.sharedMaterial.GetTexture(_cGapTex);
        // A renamed texture is fetched only when the current texture name does not already fit the
        // new type; otherwise only the shader's image type changes.
        if (CheckNeedUpdateGapImage(type, tex))
        {
            string name = tex.name;
            // The name gets ".png" appended when it contains none anywhere, e.g. "tile" becomes
            // "tile.png".
            if (!tex.name.Contains(".png"))
            {
                name += ".png";
            }
            string gapImageName = ResetGapImageName(name, type);
            Debug.Log("最终名:" + gapImageName);
            // The texture is downloaded asynchronously and applied to the renderer that asked
            // for it, even if another area is selected by then.
            Renderer target = _cachedRenderer;
            PavingManager.Instance.DownloadImage(tex2D =>
            {
                tex2D.name = gapImageName;
                ShaderUtility.SetGapTexture(target, tex2D);
            }, gapImageName);
        }
    }

    /// <summary>
    /// 检查是否需要更新砖缝图
    /// </summary>
    /// <param name="type"></param>
    /// <param name="tex"></param>
    /// <returns></returns>
    private bool CheckNeedUpdateGapImage(int type, Texture tex)
    {
        // No texture means no rename, so only the image type set by the caller applies.
        if (tex == null)
        {
            Debug.Log("没有砖缝图，完蛋了");
            return false;
        }
        Debug.Log("砖缝类型：" + type);
        Debug.Log("起始名称：" + tex.name);
        string texName = tex.name;
        if (!tex.name.Contains(".png"))
        {
            texName += ".png";
        }
        // Cross needs a change only when the name has a Horizon or Vertical marker to remove.
        // Horizontal needs one only when the Horizon marker is missing, and vertical only when the
        // Vertical marker is missing. Any other type returns true.
        if (type == 1)
        {
            if (!texName.Contains(AppConfig.Horizon) && !texName.Contains(AppConfig.Vertical))
            {
                Debug.Log("1111111111111111111111");
                return false;
            }
        }
        else if (type == 2)
        {
            if (texName.Contains(AppConfig.Horizon))
            {
                Debug.Log("222222222222222222222222222");
                return false;
            }
        }
        else if (type == 3)
        {
            if (texName.Contains(AppConfig.Vertical))
            {
                Debug.Log("33333333333333333333333333333");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 设置砖缝图的起始名称
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private string ResetGapImageName(string name, int type)
    {
        string gapImageName = string.Empty;
        // Any "_v" in the name selects "_v" as versionSuffix; otherwise it is null and the rename
        // keys on the dot alone.
        if (name.Contains("_v"))
        {
            Debug.Log("包含版本号");
            gapImageName = GetGapImageName(type, name, "_v");
        }
        else
        {
            Debug.Log("不包含版本号");
            gapImageName = GetGapImageName(type, name, null);
        }
        return gapImageName;
    }

    /// <summary>
    /// 获得砖缝的最终名
    /// </summary>
    /// <param name="type"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    private string GetGapImageName(int type, string name, string versionSuffix)
    {
        string finalName = string.Empty;
        // Cross removes the marker, checking Horizon before Vertical, e.g. "tile<Horizon>_v.png"
        // becomes "tile_v.png". A type other than 1, 2 or 3 returns an empty string.
        if (type == 1)
        {
            Debug.Log("44444444444444444444444444444");
            if (name.Contains(AppConfig.Horizon))
            {
                finalName = name.Replace(AppConfig.Horizon, string.Empty);
            }
            else if (name.Contains(AppConfig.Vertical))
            {
                finalName = name.Replace(AppConfig.Vertical, string.Empty);
            }
        }
        else if (type == 2)
        {
            Debug.Log("5555555555555555555555555555555");
            // Type 2 swaps a Vertical marker for Horizon, or else inserts Horizon before the dot.
            // For example, with no suffix "tile.png" becomes "tile<Horizon>.png".
            if (name.Contains(AppConfig.Vertical))
            {
                Debug.Log("这里的名称:" + name);
                // Swaps the vertical marker before "<versionSuffix>." for the horizontal one; with a
                // null versionSuffix Format renders it as empty, giving "<Vertical>.".
                finalName = name.Replace(string.Format("{0}{1}.", AppConfig.Vertical,versionSuffix), string.Format("{0}{1}.", AppConfig.Horizon, versionSuffix));
                Debug.Log("替换后的名称:" + finalName);
            }
            else
            {
                Debug.Log("这里的名称:" + string.Format("{0}.", versionSuffix));
                Debug.Log("这里的名称:" + string.Format("{0}{1}.", AppConfig.Horizon, versionSuffix));
                // With no marker the horizontal one goes before the first "<versionSuffix>." match;
                // Replace changes every match, not only the last.
                finalName = name.Replace(string.Format("{0}.", versionSuffix), string.Format("{0}{1}.", AppConfig.Horizon,versionSuffix));
                Debug.Log("替换后的名称:" + finalName);
            }
        }
        else if (type == 3)
        {
            Debug.Log("66666666666666666666666666666");
            // Mirrors type 2 with the markers swapped: a Horizon marker before "<versionSuffix>."
            // becomes Vertical, otherwise Vertical is inserted before the dot.
            if (name.Contains(AppConfig.Horizon))
            {
                finalName = name.Replace(string.Format("{0}{1}.",AppConfig.Horizon,versionSuffix), string.Format("{0}{1}.", AppConfig.Vertical, versionSuffix));
            }
            else
            {
                finalName = name.Replace(string.Format("{0}.", versionSuffix), string.Format("{0}{1}.", AppConfig.Vertical, versionSuffix));
            }
        }
        return finalName;
    }

    /// <summary>
    /// 根据材质初始化砖缝图方向
    /// </summary>
    private void SetGapImageInfo()
    {
        // Replays the matching direction click, so opening the panel can also start a texture
        // download when the texture name does not fit the material's image type. This does not
        // happen if that direction is still selected from an earlier opening, because the click
        // then returns early. Unknown types fall back to cross.
        switch (ShaderUtility.GetGapImageType(_cachedRenderer.sharedMaterial))
        {
            case 1:
                _ClickCross(gameObject);
                break;
            case 2:
                _ClickHorizontal(gameObject);
                break;
            case 3:
                _ClickVertical(gameObject);
                break;
            default:
                _ClickCross(gameObject);
                break;
        }
    }
    #endregion

    #region 砖缝设置

    #region 砖缝部分

    /// <summary>
    /// 普通按钮
    /// </summary>
    /// <param name="go"></param>
    private void _ClickNormalBtn(GameObject go)
    {
        // Normal gap writes gap type 1 and shows the color controls with the shorter slider; the U
        // and V buttons write types 3 and 2 and hide those controls.
        SetTitleName(null);
        SetSliderInfo(true);
        ShaderUtility.SetGapType(_cachedRenderer, 1);
    }

    /// <summary>
    /// 横缝按钮
    /// </summary>
    /// <param name="go"></param>
    private void _ClickUBtn(GameObject go)
    {
        SetTitleName("方向");
        SetSliderInfo(false);
        ShaderUtility.SetGapType(_cachedRenderer, 3);
    }

    /// <summary>
    /// 竖缝按钮
    /// </summary>
    /// <param name="go"></param>
    private void _ClickVBtn(GameObject go)
    {
        SetTitleName("切割方向");
        SetSliderInfo(false);
        ShaderUtility.SetGapType(_cachedRenderer, 2);
    }

    private void SetTitleName(string name)
    {
        _gapDorectionTitle.text = name;
    }

    private void SetSliderInfo(bool isShow)
    {
        _currentColor.gameObject.SetActive(isShow);
        if (isShow)
        {
            // The positions and widths are fixed layout values for the two slider lengths;
            // ForceUpdate redraws the slider at its new width.
            _maxWidth.transform.localPosition = new Vector3(447, _maxWidth.transform.localPosition.y, _maxWidth.transform.localPosition.z);
            _sliderFg.width = 815;
            _sliderBg.width = 815;
            _brickColorGroup.gameObject.SetActive(true);
        }
        else
        {
            _maxWidth.transform.localPosition = new Vector3(564, _maxWidth.transform.localPosition.y, _maxWidth.transform.localPosition.z);
            _sliderFg.width = 939;
            _sliderBg.width = 939;
            _brickColorGroup.gameObject.SetActive(false);
        }
        _slider.ForceUpdate();
    }

    /// <summary>
    /// 根据材质初始化砖缝类型
    /// </summary>
    private void SetGapTitleInfo()
    {
        // The material's gap type sets the matching toggle and replays that button's handler. An
        // unknown type only sets the normal toggle, leaving the title, slider layout and shader
        // gap type untouched.
        int type = ShaderUtility.GetGapType(_cachedRenderer.sharedMaterial);
        Debug.Log(type);
        switch (type)
        {
            case 1:
                _normalBtn.GetComponent<UIToggle>().value = true;
                _ClickNormalBtn(gameObject);
                break;
            case 2:
                _vBtn.GetComponent<UIToggle>().value = true;
                _ClickVBtn(gameObject);
                break;
            case 3:
                _uBtn.GetComponent<UIToggle>().value = true;
                _ClickUBtn(gameObject);
                break;
            default:
                _normalBtn.GetComponent<UIToggle>().value = true;
                break;
        }
    }
    #endregion
    #endregion

    #region 砖缝新增

    /// <summary>
    /// 普通按钮
    /// </summary>
    [Header("砖缝新增部分")]
    [SerializeField]
    private GameObject _normalBtn;

    /// <summary>
    /// 竖缝按钮
    /// </summary>
    [SerializeField]
    private GameObject _vBtn;

    /// <summary>
    /// 横缝按钮
    /// </summary>
    [SerializeField]
    private GameObject _uBtn;

    /// <summary>
    /// 砖缝方向标题
    /// </summary>
    [SerializeField]
    private UILabel _gapDorectionTitle;

    /// <summary>
    /// 滑动条最右边的数字
    /// </summary>
    [SerializeField]
    private GameObject _maxWidth;
    private UISprite _sliderFg;
    private UISprite _sliderBg;
    #endregion

    #region 砖缝图操控
    /// <summary>
    /// Material texture property that SetGapDirection reads to get the current gap image.
    /// </summary>
    private const string _cGapTex = "_GapTex";

    [Header("砖缝图部分")]
    /// <summary>
    ///横缝
    /// </summary>
    [SerializeField]
    private GameObject _horizontal;

    /// <summary>
    /// 竖缝
    /// </summary>
    [SerializeField]
    private GameObject _vertical;

    /// <summary>
    /// 十字
    /// </summary>
    [SerializeField]
    private GameObject _cross;

    /// <summary>
    /// Selection sprite of the chosen direction; it is null until the first direction is applied
    /// and is kept across openings.
    /// </summary>
    private UISprite _last;
    #endregion

    #region 砖缝颜色名称
    /// <summary>
    /// 颜色名称
    /// </summary>
    [Header("砖缝颜色名称")]
    [SerializeField]
    private UILabel _colorName;
    #endregion
}
