/*
 * Shows a floor-plan overlay for the current house model, and a tap on one of its hotspots
 * switches the room scene. Show loads the plan through _Open when the model changed or nothing is
 * loaded. Otherwise it only moves the highlight with _SetPointSelect. It then plays the alpha and
 * scale tweens forward. A background click runs _Hide, which plays them backward, and the alpha
 * tween's finish calls _Close. _isShow keeps Show and _Hide from running twice in a row.
 */
using com.sytelor;
using HouseImage = sytelor.ui.tsm.HouseImage;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 户型图
/// </summary>
public class HouseMap : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no HouseMap is alive.
    /// </summary>
    public static HouseMap instance;
    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private BgShowHide _bg;
    [SerializeField]
    private TweenAlpha _tweenA;
    [SerializeField]
    private TweenScale _tweenS;
    /// <summary>
    /// Tint for the current room's hotspot; a hotspot that loses the highlight goes back to white,
    /// with _hoverColor for hover and press.
    /// </summary>
    private Color32 _hotSpotColor = new Color32(104, 255, 0, 255);

    private HouseSceneListItem _model;
    private bool _isShow;

    private UIButtonColor _lastHotSpot;
    private Color32 _hoverColor = new Color32(200, 200, 200, 255);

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
        EventDelegate.Add(_tweenA.onFinished, _Close);
        _bg.clickEvent = _Hide;
    }

    /// <summary>
    /// 点击户型图
    /// </summary>
    public void Show()
    {
        if (_isShow)
        {
            return;
        }

        // A new model, or an empty _parent after Clear, reloads the plan; the same model only
        // refreshes which hotspot is highlighted.
        if (_model != HouseImage.houseModel || _parent.childCount < 1)
        {
            _model = HouseImage.houseModel;
            _Open();
        }
        else
        {
            _SetPointSelect();
        }
        _bg.Show();
        // In preview the plan's holder scales with screen width, e.g. a width of 720 gives 720 /
        // 1440 = 0.5.
        if (Preview.instance.isPreview)
            _parent.parent.localScale = Vector3.one * UIManager.ScreenWidth / 1440f;
        else
            _parent.parent.localScale = Vector3.one;
        _root.SetActive(true);
        // Resetting first makes each Show replay the tweens from their start, even if a hide was
        // still running.
        _tweenA.ResetToBeginning();
        _tweenA.Play(true);
        _tweenS.ResetToBeginning();
        _tweenS.Play(true);
        _isShow = true;
    }

    /// <summary>
    /// 开始隐藏
    /// </summary>
    private void _Hide()
    {
        if (!_isShow)
        {
            return;
        }
        _bg.Hide();
        _tweenA.Play(false);
        _tweenS.Play(false);
        _isShow = false;
    }

    private void _OnClose()
    {
        _root.SetActive(false);
        _isShow = false;
    }

    private void _Close()
    {
        // Only a finish after _Hide has cleared _isShow deactivates the root; a finish after Show
        // leaves it visible.
        if (!_isShow)
        {
            _root.SetActive(false);
        }
    }

    [SerializeField]
    private Transform _parent;
    /// <summary>
    /// 加载户型图
    /// </summary>
    private void _Open()
    {
        if (_parent.childCount > 0)
        {
            Destroy(_parent.GetChild(0).gameObject);
        }
        // The loading popup opens before the null check, so a missing model closes it again
        // before its popup shows.
        PopupManager.ShowLoading("加载中……", true, -15f, 1f);
        if (null == _model)
        {
            Loading.Close();
            PopupManager.ShowTitleBtn("这个场景没有相应的地图", "知道了", null);
            return;
        }
        // The callback gets the loaded plan, whose first child holds one transform per hotspot.
        // Each is wired to _ClickHotSpot and recorded in a fresh _pointList, and the one named
        // after the current room scene's code gets the highlight tint.
        _model.OpenHouseScene(_parent, (go) =>
        {
            Transform t = go.transform.GetChild(0);
            // Cleared so a hotspot from the previous plan is never recolored.
            _lastHotSpot = null;
            _pointList = new List<Transform>();
            for (int i = 0; i < t.childCount; i++)
            {
                UIEventListener.Get(t.GetChild(i).gameObject).onClick += _ClickHotSpot;
                _pointList.Add(t.GetChild(i));
                if (t.GetChild(i).name == AppConfig.CurrentRoomSceneInstance.code)
                {
                    _lastHotSpot = t.GetChild(i).GetComponent<UIButtonColor>();
                    _lastHotSpot.defaultColor = _hotSpotColor;
                    _lastHotSpot.hover = _hotSpotColor;
                    _lastHotSpot.pressed = _hotSpotColor;
                }
            }
            Loading.Close();
        });
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    private List<Transform> _pointList = new List<Transform>();
    private void _SetPointSelect()
    {
        // Every hotspot is checked; when none matches the current room code, the old highlight
        // stays as it is.
        for (int i = 0; i < _pointList.Count; i++)
        {
            if (_pointList[i].name == AppConfig.CurrentRoomSceneInstance.code)
            {
                if (null != _lastHotSpot)
                {
                    _lastHotSpot.defaultColor = Color.white;
                    _lastHotSpot.hover = _hoverColor;
                    _lastHotSpot.pressed = _hoverColor;
                }
                _lastHotSpot = _pointList[i].GetComponent<UIButtonColor>();
                _lastHotSpot.defaultColor = _hotSpotColor;
                _lastHotSpot.hover = _hotSpotColor;
                _lastHotSpot.pressed = _hotSpotColor;
            }

        }
    }

    /// <summary>
    /// Moves the highlight to the tapped hotspot. If a model is loaded, it hides the overlay at
    /// once without tweens and chains screenshot, image save, closing the current room scene and
    /// opening the tapped one, each step starting in the previous step's callback.
    /// </summary>
    void _ClickHotSpot(GameObject g)
    {
        if (null != _lastHotSpot)
        {
            _lastHotSpot.defaultColor = Color.white;
            _lastHotSpot.hover = _hoverColor;
            _lastHotSpot.pressed = _hoverColor;
        }
        else
        {
            Debug.Log("空 了");
        }

        _lastHotSpot = g.GetComponent<UIButtonColor>();
        _lastHotSpot.defaultColor = _hotSpotColor;
        _lastHotSpot.hover = _hotSpotColor;
        _lastHotSpot.pressed = _hotSpotColor;
        if (null != _model)
        {
            _OnClose();
            Debug.Log("开始截图");
            ScreenSprint.instance.Show(() =>
            {
                //切换场景
                Debug.Log("完成截图");
                PopupManager.ShowLoading("加载中……", true, -15f, 1f);
                RoomSceneInfo.SaveImage(() =>
                {
                    AppConfig.CurrentRoomSceneInstance.CloseRoomScene(() =>
                    {
                        // The target scene comes from the hotspot's HotSpotInfo, and curSceneName
                        // is set before that scene opens.
                        string roomSceneCode = g.GetComponent<HotSpotInfo>().RoomSceneCode;
                        UIManager.curSceneName = roomSceneCode;
                        _model.OpenRoomScene(roomSceneCode, obj =>
                        {
                            Loading.Close();
                            ScreenSprint.instance.Hide(() =>
                            {
                                // Scene hotspots and auto-rotation are set up only after the
                                // screenshot overlay has been hidden.
                                SceneHotspot.instance.InstSpot();
                                Preview.instance.SetAutoRotate();
                            });
                        });
                    }, true);
                });
            });
        }
        else
        {
            PopupManager.Prompt("这个户型数据不存在，\n请查看后台数据！", 2f, 1f);
        }

    }

    /// <summary>
    /// 关闭户型图
    /// </summary>
    public void Clear()
    {
        if (_parent.childCount > 0)
        {
            Destroy(_parent.GetChild(0).gameObject);
        }
        // After the plan is destroyed, unused assets are unloaded and a collection is forced; a
        // Show in a later frame finds no child under _parent and loads the plan again.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
