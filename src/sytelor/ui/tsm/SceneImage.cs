/*
 * One single-room list cell. Its download mark shows while the scene is not downloaded, and
 * opening is skipped if the design view was left during the download.
 */
using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
	// 设计中心单间列表的一格：点击后下载（未下载或有更新时）并打开场景
	public class SceneImage : MonoBehaviour
	{
		[SerializeField] UITexture _image;
		[SerializeField] UILabel _name;
		[SerializeField] GameObject _download;

		RoomSceneListItem _model;
		bool _isOpenScene;

		public void InfoSet(RoomSceneListItem model)
		{
			_model = model;
			_name.text = model.name;
			_download.SetActive(!model.IsDownLoad());
			_image.mainTexture = UIManager.defauleGray;
			model.GetSmallPicture(tex =>
			{
				if (null != tex && _model == model) _image.mainTexture = tex;
			});
		}

		void OnClick()
		{
			RoomSceneListItem room = _model;
			PopupManager.ShowLoading("加载中……", true);
			_isOpenScene = true;
			if (!room.IsDownLoad() || room.NeedUpdate())
			{
				room.DownloadAsset(f =>
				{
					// The progress callback can report many times. The scene opens at the first
					// report of 1 or more, and _isOpenScene, cleared in _Open, stops later reports
					// from opening it twice.
					if (f >= 1 && _isOpenScene) _Open(room);
				});
			}
			else
			{
				_Open(room);
			}
		}

		void _Open(RoomSceneListItem room)
		{
			_isOpenScene = false;
			if (DesginView.instance.isFoceQuit)
			{
				Loading.Close();
				return;
			}
			UIManager.curSceneName = room.code;
			room.OpenRoomScene(delegate
			{
				ViewManager.Show(ViewName.SceneView);
				SceneHotspot.instance.InstSpot();
				ViewManager.Hide(ViewName.DesginView);
				Loading.Close();
			});
		}
	}
}
