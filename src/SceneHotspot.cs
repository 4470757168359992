/*
 * Places hotspot markers for the current room. It fetches the room's hotspot list, parses each
 * position and fills two pools, navigation and furniture, reusing pooled objects before creating
 * new ones and hiding the surplus. A click on a navigation spot, routed through the static
 * clickDel set in Start, shows a screenshot transition, closes the current room, downloads the
 * target if needed, opens it and calls InstSpot again. OnSwitchSpot also syncs Preview's hotspot
 * button, while ShowSpots only toggles the root.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using com.sytelor;

public class SceneHotspot : MonoBehaviour
{
	public static SceneHotspot instance;
	
	[SerializeField] GameObject _root;
	[SerializeField] Transform _naviParent;
	[SerializeField] NavigateSpots _naviPrefab;
	[SerializeField] Transform _furnParent;
	[SerializeField] FurnitureSpots _furnPrefab;
	[SerializeField] SceneTransition _transition;

	/// <summary>
	/// Both counters mark the next pool slot during a rebuild and are reset in every InstSpot
	/// callback; e.g. with 5 pooled navigation spots and 3 new ones, slots 0 to 2 are reused and
	/// slots 3 and 4 hidden.
	/// </summary>
	int _fIndex;
	int _nIndex;
	List<NavigateSpots> _naviSpotList = new List<NavigateSpots>();
	/// <summary>
	/// Stops the target room from opening twice, since the download progress callback can report 1
	/// or more more than once.
	/// </summary>
	bool _canOpenScene = true;

	List<FurnitureSpots> _furnSpotList = new List<FurnitureSpots>();
	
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
		NavigateSpots.clickDel = _OnNavigateSpot;

	}

	public void InstSpot()
	{
		if (AppConfig.CurrentRoomSceneInstance == null )
		{
			Debug.LogWarning("空的");
			return;
		}
		// Preview.instance must exist here, because the furniture-toggle sprite is synced before
		// the list is fetched.
		Preview.instance.SetRoomShowState();
		
		ModelManager.OnGetHotSpotListByRoomId(AppConfig.CurrentRoomSceneInstance.id, delegate(List<HotSpotListItem> list)
		{
			OnSwitchSpot(list!=null && list.Count>0);

			_fIndex = 0;
			_nIndex = 0;
			// A null list counts as empty, so every pooled spot gets hidden.
			for (int i = 0, length = list != null ? list.Count : 0; i < length; i++)
			{
				// The server writes coordinates with a dot, whatever the device's culture.
				float x = float.Parse(list[i].world_position_x, CultureInfo.InvariantCulture);
				float y = float.Parse(list[i].world_position_y, CultureInfo.InvariantCulture);
				float z = float.Parse(list[i].world_position_z, CultureInfo.InvariantCulture);
				Vector3 pos = new Vector3(x, y, z);

				if (list[i].GetHotSpotType() == HotSpotType.Navigation)
				{
					NavigateSpots ns = _NavigateSpot(list[i], pos);
					// Each placed spot is registered with HotspotManager, keyed by its transform.
					Singleton<HotspotManager>.Instance.AddToHotSpotDict(ns.transform, ns.model);
					_nIndex++;
				}
				else
				{
					FurnitureSpots fs = _FurnitureSpot(list[i], pos);
					Singleton<HotspotManager>.Instance.AddToHotSpotDict(fs.transform, fs.model);
					_fIndex++;
				}
			}

			// Spots past the ones used this time stay pooled but hidden.
			_CloseNavigateItem(_nIndex);
			_CloseFurnitureItem(_fIndex);
		});
	}
	
	NavigateSpots _NavigateSpot(HotSpotListItem model, Vector3 pos)
	{
		NavigateSpots n;
		if (_nIndex < _naviSpotList.Count)
		{
			n = _naviSpotList[_nIndex];
			n.obj.SetActive(true);
			// A reused spot receives its parent and position through this InfoSet overload; a new
			// one is positioned when it is created.
			if (model != null)
			{
				n.InfoSet(model, _naviParent, pos);
			}
		}
		else
		{
			n = _NavigateSpots(pos);
			if (model != null)
			{
				n.InfoSet(model);
			}
		}

		return n;
	}

	NavigateSpots _NavigateSpots(Vector3 pos)
	{
		NavigateSpots n = Instantiate(_naviPrefab);
		Transform t = n.transform;
		t.parent = _naviParent;
		t.localScale = Vector3.one;
		t.localPosition = pos; 
		t.name = "NavigateName";
		_naviSpotList.Add(n);
		return n;
	}

	void _CloseNavigateItem(int index)
	{
		for (int i = index, length = _naviSpotList.Count; i < length; i++)
		{
			_naviSpotList[i].obj.SetActive(false);
		}
	}

	void _CloseFurnitureItem(int index)
	{
		for (int i = index, length = _furnSpotList.Count; i < length; i++)
		{
			_furnSpotList[i].obj.SetActive(false);
		}
	}

	void _OnNavigateSpot(HotSpotListItem model)
	{
		PopupManager.ShowLoading("加载中……", true);
		
		// Reset on every click so the newly chosen room can open.
		_canOpenScene = true;
		model.GetNavigationRoom(delegate(RoomSceneListItem room)
		{
			// With no room found, loading is closed and a prompt is shown, and the spots stay as
			// they were.
			if (room==null)
			{
				Loading.Close();
				PopupManager.Prompt("该场景数据未加载到，\n请换到其他场景看看!");
				return;
			}

			// Spots are hidden before the screenshot and shown again only if the capture returns
			// null.
			ShowSpots(false);

			ScreenshotUtility.CaptureScreenWithoutUI(delegate(Texture2D tex)
			{
				if (null != tex)
				{
					UIManager.curSceneName = room.code;
					Debug.Log("导航 "+room.code);
				
					_transition.Open(tex);
					RoomSceneInfo.SaveImage(delegate
					{
						AppConfig.CurrentRoomSceneInstance.CloseRoomScene(delegate
						{
							// Downloads when the room is missing or outdated and opens it once
							// progress reaches 1; otherwise it opens straight away.
							if (!room.IsDownLoad() || room.NeedUpdate())
							{
								room.DownloadAsset(delegate(float f)
								{
									if (f >= 1 && _canOpenScene)
									{
										_canOpenScene = false;
										room.OpenRoomScene(delegate
										{
											Loading.Close();
											_transition.Close();
											InstSpot();
											Preview.instance.SetAutoRotate();
										});
									}
								});
							}
							else
							{
								if (!_canOpenScene) return;
					
								_canOpenScene = false;
								room.OpenRoomScene(delegate
								{
									Loading.Close();
									_transition.Close();
									InstSpot();
								});
							}
						}, true);
					});
				}
				else
				{
					Loading.Close();
					ShowSpots(true);
				}
			}, false);
		});
	}
	
	FurnitureSpots _FurnitureSpot(HotSpotListItem model, Vector3 pos)
	{
		FurnitureSpots f;
		if (_fIndex < _furnSpotList.Count)
		{
			f = _furnSpotList[_fIndex];
			f.obj.SetActive(true);
			if (model != null)
			{
				f.InfoSet(model, _furnParent, pos);
			}
		}
		else
		{
			f = _FurnitureSpot(pos);
			if (model != null)
			{
				f.InfoSet(model);
			}
		}

		return f;
	}
	
	FurnitureSpots _FurnitureSpot(Vector3 pos)
	{
		FurnitureSpots f = Instantiate(_furnPrefab);
		Transform t = f.transform;
		t.parent = _furnParent;
		t.localScale = Vector3.one;
		// Converts the world-space hotspot position into _furnParent's local space.
		t.localPosition = _furnParent.InverseTransformPoint(pos);
		t.name = "FurnitureTag";
		_furnSpotList.Add(f);
		return f;
	}
	
	/*     自身管理自身的     */
	public void OnSwitchSpot(bool open)
	{
		// Unlike ShowSpots, this also updates Preview's hotspot button to match.
		_root.SetActive(open);
		Preview.instance.SwitchHotspotBtn(open);
	}
	
	/*     提供外部接口的方法     */
	public void ShowSpots(bool open)
	{
		_root.SetActive(open);
	}
}
