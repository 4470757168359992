/*
 * A grid cell showing one product's name and thumbnail. Every cell adds itself to a static list so
 * that RefreshImage can retry image loads once the list stops scrolling. InfoSet shows a gray
 * placeholder, then uses the cached local picture, or downloads the 512 image only while the
 * scroll view is moving slowly. Clicking opens ProdDetailsView with the model, the current texture
 * and the index.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class Product : MonoBehaviour
	{
		[SerializeField] private UITexture _image = null;
		[SerializeField] private UILabel _name = null;
		static List<Product> _list = new List<Product>();

		int _index;
		private void Awake()
		{
			_list.Add(this);
		}


		GoodsListItem _model = null;
		private void OnClick()
		{
			Debug.Log("点击产品");

			if (null == _model)
			{
				PopupManager.ShowTitleBtn("该产品数据已丢失，请稍后重试。", "确认", null);
				return;
			}

			ViewManager.Show(ViewName.ProdDetailsView);
			ProdDetailsView.instance.InfoSet(_model, _image.mainTexture, _index);
		}
		/// <summary>
		/// False until a real texture is applied; RefreshImage retries only cells where it is
		/// false.
		/// </summary>
		private bool _isLoadedImage;
		public void InfoSet(GoodsListItem model, int index)
		{
			_model = model;
			_name.text = model.name;
			_index = index;
			_SetDefaultImage();
			_isLoadedImage = false;

			model.IfCached((bool isCache) =>
			{
				if (isCache)
				{
					model.GetLocalPicture((Texture2D tex) =>
					 {
						 if (null != tex)
						 {
							 _SetImage(tex);
						 }
						 else
						 {
							 _isLoadedImage = false;
						 }
					 });
				}
				else
				{
					// While scrolling faster than 50 on y, the download is skipped and left to
					// RefreshImage.
					if (ProductViewControl.instance.prodList.ScrollView.moveValue.y > 50 ||
						ProductViewControl.instance.prodList.ScrollView.moveValue.y < -50)
					{
						_SetDefaultImage();
						_isLoadedImage = false;
						return;
					}
					// The model check drops the image if the cell has been reused for another
					// product before the download finished.
					model.GetPicture_512(tex => { if (_model == model) _SetImage(tex); });
				}
			});
		}

		public static void RefreshImage()
		{
			for (int i = 0, count = _list.Count; i < count; i++)
			{
				if (null == _list[i]._model)
					continue;
				if (_list[i]._isLoadedImage)
					continue;
				Product item = _list[i];
				GoodsListItem model = item._model;
				model.GetPicture_512(tex => { if (item._model == model) item._SetImage(tex); });
			}
		}
		private void _SetImage(Texture2D tex)
		{
			_isLoadedImage = true;
			_image.SetImage(tex, 224);
		}
		private void _SetDefaultImage()
		{
			_image.mainTexture = UIManager.defauleGray;
			_image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_image.width = 224;
			_image.height = 224;
		}
		private void OnDestroy()
		{
			// Clears the whole shared list, dropping every cell's registration, not only this one.
			_list.Clear();
		}
	}
}
