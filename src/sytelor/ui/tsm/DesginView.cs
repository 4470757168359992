/*
 * Design-centre list screen that switches between single-room scenes and whole-house layouts. It
 * asks ModelManager for the matching list using the public filter fields, optionally keeps only
 * downloaded or only not-downloaded entries, and fills one of two MatrixLists with SceneImage or
 * HouseImage cells. The filters are read anew on each request, so a change applies on the next
 * InitScene, instImage call or mode switch. isFoceQuit is raised by the back button and cleared by
 * InitScene, and SceneImage checks it before opening a scene.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class DesginView : MonoBehaviour
	{
		public static DesginView instance;

		public string sceneSpaceId = "0";
		public string sceneStyleId = "0";
		public List<string> areaIdList = new List<string>();
		public DownloadState sceneDownoad = DownloadState.None;
		public RoomSceneSort sceneSort = RoomSceneSort.Time;
		public bool recommend;
		public string houseId = "0";
		public string houseStyleId = "0";
		public string cityId = "0";
		public string estateId = string.Empty;
		public string houseSortId = "0";
		public string houseDownload = "0";
		public bool isFoceQuit;
		public Action instImage;

		[SerializeField] GameObject _single;
		[SerializeField] GameObject _house;
		[SerializeField] BackView _back;
		[SerializeField] MatrixList _sceneList;
		[SerializeField] MatrixList _houseList;
		[SerializeField] GameObject _prompt;

		bool _isHouse;
		List<RoomSceneListItem> _scenes = new List<RoomSceneListItem>();
		List<HouseSceneListItem> _houses = new List<HouseSceneListItem>();

		void Awake()
		{
			instance = this;
			// Public delegate that reloads the current list with the current filters.
			instImage = _InstImage;
		}

		void Start()
		{
			UIEventListener.Get(_single).onClick += _OnSingle;
			UIEventListener.Get(_house).onClick += _OnHouse;
			// Leaving the design centre stops a scene download from opening the room view.
			_back.clickEcent = () => isFoceQuit = true;
		}

		void OnDestroy()
		{
			instance = null;
		}

		public void InitScene()
		{
			isFoceQuit = false;
			_InstImage();
		}

		void _OnSingle(GameObject g)
		{
			_SwitchMode(false);
		}

		void _OnHouse(GameObject g)
		{
			_SwitchMode(true);
		}

		void _SwitchMode(bool isHouse)
		{
			// Clicking the mode already shown does nothing, so the list is not fetched again;
			// since _isHouse starts false, a first click on the single-room button is ignored.
			if (_isHouse == isHouse) return;
			_isHouse = isHouse;
			if (isHouse)
				DesginMainMenuPanel.instance.InstHouseMainMenuBtns();
			else
				DesginMainMenuPanel.instance.InstSingleMainMenuBtns();
			_InstImage();
		}

		// 按当前筛选加载单间或户型列表，下载状态按本地缓存筛选
		void _InstImage()
		{
			if (_isHouse)
			{
				ModelManager.OnGetHouseSceneList(list =>
				{
					// houseDownload "0" keeps every house and "2" keeps only downloaded ones; any
					// other value keeps the rest. For example, "1" keeps houses whose IsDownLoad
					// is false.
					_houses = houseDownload == "0" ? list : list.FindAll(h => h.IsDownLoad() == (houseDownload == "2"));
					_ShowList(_houseList, _houses.Count, (t, i) => t.GetComponent<HouseImage>().InfoSet(_houses[i]));
				}, houseId, houseStyleId, cityId, estateId, houseSortId);
				return;
			}
			ModelManager.OnGetRoomSceneList(list =>
			{
				// The same rule applies with DownloadState: None keeps all scenes, Cache keeps
				// downloaded ones, and any other state keeps those not downloaded.
				_scenes = sceneDownoad == DownloadState.None ? list : list.FindAll(r => r.IsDownLoad() == (sceneDownoad == DownloadState.Cache));
				_ShowList(_sceneList, _scenes.Count, (t, i) => t.GetComponent<SceneImage>().InfoSet(_scenes[i]));
			}, sceneSpaceId, sceneStyleId, areaIdList, ((int)sceneSort).ToString(), recommend);
		}

		void _ShowList(MatrixList list, int count, Action<Transform, int> itemInfo)
		{
			// Only the scroll view of the list being filled stays active. The empty prompt shows
			// when the filtered count is zero.
			_sceneList.ScrollView.gameObject.SetActive(list == _sceneList);
			_houseList.ScrollView.gameObject.SetActive(list == _houseList);
			list.SetItemInfo(count, itemInfo);
			list.RestItemPos();
			list.RestListTrans();
			list.RestScrollView();
			_prompt.SetActive(count < 1);
		}
	}
}
