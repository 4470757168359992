/*
 * Drives the toolbar of the room scene view, with every button wired in Start. Back saves the
 * scene image, closes the room scene and, in that callback, either shows lastView or runs
 * backEvent. Switch toggles between preview and editor mode, tying camera auto rotation to the
 * mode and showing or hiding the product panels. Each OnEnable re-lays the grid, schedules auto
 * rotation, and refreshes the scheme button and the furniture-toggle sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;
using sytelor.ui.tsm;

public class Preview : MonoBehaviour
{
	public static Preview instance;

	/// <summary>
	/// View shown on back when backEvent is null.
	/// </summary>
	public static ViewName lastView = ViewName.DesginView;
	
	[SerializeField] GameObject _root;
	[SerializeField] TweenAlpha _tween;

	[Header("竖屏")] 
	[SerializeField] GameObject _back;
	/// <summary>
	/// When set, back runs this instead of showing lastView.
	/// </summary>
	public Action backEvent;

	[Header("横屏")] 
	[SerializeField] GameObject _switch;
	[SerializeField] TweenRotation _switchIcon;

	[Header("右侧按钮")] 
	[SerializeField] UIGrid _grid;
	[SerializeField] GameObject _scheme;
	[SerializeField] GameObject _map;
	[SerializeField] GameObject _hotspot;
	[SerializeField] GameObject _share;

	bool _showHotspot;
	UISprite _mhotspotSp;
	bool _isRefreshSceneList;
	
	[Header("显示家具相关")] 
	[SerializeField] GameObject _roomShow;
	bool _isOpenRoom = false;

	public bool isPreview = true;
	/// <summary>
	/// Starts true, so _Show does nothing until _Hide has played the tween forward once.
	/// </summary>
	bool _isShow=true;

	[Header("方案")] 
	List<PaveSchemeListItem> _schemeList = new List<PaveSchemeListItem>();
	
	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	void OnEnable()
	{
		_grid.Reposition();
		// Runs at 1 and 5 seconds; each run that finds auto rotation off while in preview mode
		// turns it on and reschedules itself one second later.
		Invoke("_AutoRotate",1);
		Invoke("_AutoRotate",5);

		_SchemeState();
		SetRoomShowState();
	}

	void Start()
	{
		UIEventListener.Get(_back).onClick += _OnBack;
		UIEventListener.Get(_scheme).onClick += _OnScheme;
		UIEventListener.Get(_map).onClick += _OnMap;
		UIEventListener.Get(_share).onClick += _OnShare;
		UIEventListener.Get(_hotspot).onClick += _OnHotsopt;
		UIEventListener.Get(_switch).onClick += _OnSwitch;
		UIEventListener.Get(_roomShow).onClick += _OnRoomShow;

		SetRoomShowState();
	}

	public void Open()
	{
		_root.SetActive(true);
	}

	public void Close()
	{
		_root.SetActive(false);
	}

	void _Show()
	{
		if (_isShow) return;
	
		_isShow = true;
		_tween.Play(false);
	}
	
	void _Hide()
	{
		if (!_isShow) return;
	
		_isShow = false;
		_tween.PlayForward();
	}
	
	void _OnBack(GameObject g)
	{
		PopupManager.ShowLoading("加载中……", false);
		// The image is saved first, the room scene is closed in that callback, and the next view
		// opens only after the close completes; the house map is cleared at once, before either
		// callback runs.
		RoomSceneInfo.SaveImage(delegate
		{
			AppConfig.CurrentRoomSceneInstance.CloseRoomScene(delegate
			{
				_OpenNewViewLogic();
			}, true);
		});

		HouseMap.instance.Clear();
	}

	void _OpenNewViewLogic()
	{
		if (null == backEvent)
		{
			ViewManager.Show(lastView);
			if (_isRefreshSceneList && lastView == ViewName.DesginView)
			{
				Debug.Log("刷新一次");
				_isRefreshSceneList = false;
			}
		}
		else
		{
			backEvent(); 
		}

		SceneHotspot.instance.OnSwitchSpot(false);
		_map.SetActive(false);
		_grid.Reposition();

		if (null!=SearchPanel.instance)
		{
			SearchPanel.instance.Show();
		}
		ViewManager.Hide(ViewName.SceneView);
		Loading.Close();
	}
	
	void _AutoRotate()
	{
		if (isPreview && !AppConfig.IsAutoRotateCamera)
		{
			AppConfig.IsAutoRotateCamera = true;
			Invoke("_AutoRotate",1);
		}
	}
	
	void _OnShare(GameObject g)
	{
		Close();
		CloseSwitchBtn();
		SceneShare.instance.shareType = ShareType.share;
		SceneShare.instance.ShowShareType();
	}
	
	void _OnScheme(GameObject g)
    {
        // Passes the account-type check result together with the scheme list cached by
        // _SchemeState.
        SchemePanel.instance.Open(AppConfig.AccountType == "0",_schemeList);
    }

    void _SchemeState()
    {
        // With no current room the button is hidden at once; otherwise visibility is settled
        // asynchronously, and the fetched list is cached for _OnScheme.
        if (AppConfig.CurrentRoomSceneInstance == null)
        {
            _SchemeDisable();
            return;
        }
        AppConfig.CurrentRoomSceneInstance.GetPaveSchemeList(delegate(List<PaveSchemeListItem> list)
        {
            _schemeList = list;
            // An empty list still shows the button when AccountType is "0".
            if (list.Count > 0 || AppConfig.AccountType=="0")
            {
                _SchemeEnabled();
            }
            else
            {
                _SchemeDisable();
            }
        });

    }

    void _SchemeEnabled()
    {
        _scheme.gameObject.SetActive(true);
        // The grid is re-laid out after every change to a button's active state.
        _grid.Reposition();
    }
    
    void _SchemeDisable()
    {
        _scheme.gameObject.SetActive(false);
        _grid.Reposition();
    }

 	void _OnMap(GameObject g)
	{
		HouseMap.instance.Show();
	}

	public void ShowMapBtn()
	{
		_map.SetActive(true);
		_grid.Reposition();
	}

	/// <summary>
	/// Looks up the hotspot button's sprite on first use and caches it.
	/// </summary>
	UISprite _hotsoptSp
	{
		get
		{
			if (null == _mhotspotSp)
			{
				_mhotspotSp = _hotspot.transform.GetComponent<UISprite>();
			}

			return _mhotspotSp;
		}
	}
	
	void _OnHotsopt(GameObject g)
	{
		// Toggles the spots, using white for shown and UIManager.Color47 for hidden.
		_showHotspot = !_showHotspot;
		
		if (_showHotspot)
		{
			_hotsoptSp.color = Color.white;
		}
		else
		{
			_hotsoptSp.color = UIManager.Color47;
		}
		
		SceneHotspot.instance.ShowSpots(_showHotspot);
	}
	
	public void SwitchHotspotBtn(bool isShow)
	{
		// Returns early only when the flag and the button's visibility already match the request;
		// otherwise it resets the color to white and syncs the flag.
		if (isShow == _showHotspot && isShow == _hotspot.activeSelf) return;
		
		_hotspot.SetActive(isShow);
		_hotsoptSp.color = Color.white;
		_showHotspot = isShow;
		
		_grid.Reposition();
	}

	public void SetAutoRotate()
	{
		// Auto rotation is on only while out of editor mode.
		AppConfig.IsAutoRotateCamera = !_isSwitchToEditor;
	}

	bool _isSwitchToEditor;
	/// <summary>
	/// The product panel and first category are initialized only on the first switch into editor
	/// mode.
	/// </summary>
	bool _isFirstToEditor = true;
	
	void _OnSwitch(GameObject g)
	{
		// isPreview and _isSwitchToEditor start opposite and flip together on each switch.
		isPreview = !isPreview;

		_isSwitchToEditor = !_isSwitchToEditor;
		_switchIcon.Play(_isSwitchToEditor);
		
		AppConfig.IsAutoRotateCamera = !_isSwitchToEditor;
		
		if (_isSwitchToEditor)
		{
			_Hide();
			FunctionGroup.instance.Open();
			ProductPanel.instance.Show();
			if (_isFirstToEditor)
			{
				ProductPanel.instance.OpenRoot();
				ProdCategoryForScene.instance.InitFirstCategory();
				ProductPanel.instance.InitProduct();
				_isFirstToEditor = false;
			}
		}
		else
		{
			_Show();
			FunctionGroup.instance.Close();
			ProductPanel.instance.Hide();
			ProductPanel.instance.CloseSeriesPave();
			SelectSelfRestGroupBtn.Rest(false);
			// Each of these panels may have no instance, so each is checked before closing.
			if (null!= ProdCategoryForScene.instance)
			{
				ProdCategoryForScene.instance.Close();
			}

			if (null != PavePanel.instance)
			{
				PavePanel.instance.Close();
			}
		}
	}
	
	public void ShowSwitchBtn()
	{
		_switch.SetActive(true);
	}

	public void CloseSwitchBtn()
	{
		_switch.SetActive(false);
	}

	void _OnRoomShow(GameObject go)
	{
		_isOpenRoom = !_isOpenRoom;
		if (_isOpenRoom)
			_roomShow.GetComponent<UISprite>().spriteName = "11";
		else
			_roomShow.GetComponent<UISprite>().spriteName = "10";
		// Flips the Box Group and No Furniture Group children of the mesh root's parent. Lightmap
		// and skybox are then refreshed on whichever group is active after the flip, and that
		// choice is saved as IsNoFurniture.
		Transform room = AppConfig.RoomSceneMeshRoot.parent;
		Transform box = room.Find("SceneRender/Box Group");
		Transform noFur = room.Find("SceneRender/No Furniture Group");
		box.gameObject.SetActive(!box.gameObject.activeSelf);
		noFur.gameObject.SetActive(!noFur.gameObject.activeSelf);
		if (noFur.gameObject.activeSelf)
		{
			noFur.Find("Lightmap").GetComponent<SkyboxSetting>().Refresh();
			noFur.Find("Skybox").GetComponent<SkyboxSetting>().Refresh();
			RoomSceneInfo.Read().IsNoFurniture = true;
		}
		else
		{
			box.Find("Lightmap").GetComponent<SkyboxSetting>().Refresh();
			box.Find("Skybox").GetComponent<SkyboxSetting>().Refresh();
			RoomSceneInfo.Read().IsNoFurniture = false;			
		}
	}

	public void SetRoomShowState()
	{
		// Only syncs the sprite with the saved state; the scene groups are left untouched.
		_isOpenRoom = RoomSceneInfo.Read().IsNoFurniture;
		if (_isOpenRoom)
			_roomShow.GetComponent<UISprite>().spriteName = "11";
		else
			_roomShow.GetComponent<UISprite>().spriteName = "10";
	}
}
