/*
 * One house-list cell that shows the house's name and thumbnail; on click it keeps the chosen
 * house in the static houseModel for other views.
 */
using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
	// 设计中心户型列表的一格：点击后打开户型的第一个房间，户型图按钮随之显示
	public class HouseImage : MonoBehaviour
	{
		public static HouseSceneListItem houseModel;

		[SerializeField] UITexture _image;
		[SerializeField] UILabel _name;

		HouseSceneListItem _model;

		public void InfoSet(HouseSceneListItem model)
		{
			_model = model;
			_name.text = model.name;
			_image.mainTexture = UIManager.defauleGray;
			model.GetSmallPicture(tex =>
			{
				// InfoSet may run again on this cell before the thumbnail arrives, and a late
				// thumbnail for an earlier model is then dropped.
				if (null != tex && _model == model) _image.mainTexture = tex;
			});
		}

		void OnClick()
		{
			houseModel = _model;
			// rooms is a comma-separated list of room codes; for example "a1,b2" opens "a1".
			string code = _model.rooms.Split(',')[0];
			UIManager.curSceneName = code;
			PopupManager.ShowLoading("加载中……", true);
			_model.OpenRoomScene(code, go =>
			{
				ViewManager.Show(ViewName.SceneView);
				SceneHotspot.instance.InstSpot();
				ViewManager.Hide(ViewName.DesginView);
				Preview.instance.ShowMapBtn();
				Loading.Close();
			});
		}
	}
}
