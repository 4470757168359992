/*
 * Shows one product's image, name, use, category, size and price in a detail panel, with
 * previous/next navigation through ProductViewControl.instance.dataList and a favorite toggle.
 * Other code reaches the open panel through the static instance and calls InfoSet on it. Start
 * then reads the favorite status of _model, so InfoSet must have run before Start. Navigation
 * moves _index and reloads the fields through _InfoSet, which tries the 1024, then the 512, then
 * the original image. The enabled state of the last/next buttons is cached in two flags, so each
 * button is written only when its state changes.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class ProdDetailsView : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null while no panel exists.
		/// </summary>
		public static ProdDetailsView instance;
		[SerializeField] private GameObject _close = null;
		[SerializeField] private UITexture _image = null;
		[SerializeField] private UILabel _name = null;
		[SerializeField] private UILabel _use = null;
		[SerializeField] private UILabel _category = null;
		[SerializeField] private UILabel _size = null;
		[SerializeField] private UILabel _price = null;
		[SerializeField] private GameObject _last = null;
		[SerializeField] private GameObject _next = null;
		[SerializeField] private GameObject _favorite = null;
		[SerializeField] MyInvoke _myInvoke = null; // 避免Loading卡死一直转圈圈

		/// <summary>
		/// Product currently displayed; navigation replaces it, and the favorite calls use its id.
		/// </summary>
		private GoodsListItem _model;

		/// <summary>
		/// Both flags start true, so a first request to enable a button leaves it untouched and
		/// only a disable is actually written.
		/// </summary>
		private bool _isEnabledLast = true;
		private bool _isEnabledNext = true;
		/// <summary>
		/// Position of _model inside ProductViewControl.instance.dataList.
		/// </summary>
		private int _index;

		private void Awake()
		{
			instance = this;
		}

		private void OnDestroy()
		{
			instance = null;
		}
		// Use this for initialization
		void Start()
		{
			UIEventListener.Get(_close).onClick += _OnClose;

			UIEventListener.Get(_last).onClick += _OnLast;
			UIEventListener.Get(_next).onClick += _OnNext;
			UIEventListener.Get(_image.gameObject).onClick += _OpenBigImage;

			UIEventListener.Get(_favorite).onClick += _OnFavorite;

			// Needs _model, which is only assigned by InfoSet or navigation.
			_model.CheckInFavouriteList((bool b) =>
			{
				_FavoriteStartState(b);
			});
		}

		/// <summary>
		/// tex is the thumbnail from the list cell and is shown and sized at once. When it is the
		/// gray placeholder, a loading popup is opened and closed when the 1024 image callback
		/// returns, whether or not that image is null.
		/// </summary>
		public void InfoSet(GoodsListItem model, Texture tex, int index)
		{
			_index = index;
			_model = model;

			_SetImage(tex);
			_name.text = "名称：" + model.name;
			_size.text = "尺寸：" + model.size;
			_price.text = "价格：" + model.price;

			model.GetGoodsUseName((string str) =>
			{
				_use.text = "用途：" + str;
			});
			model.GetGoodsTypeName(true, (str) =>
			{
				_category.text = "系别：" + str;
			});

			// Captured by the callback so only the placeholder case closes the loading popup.
			bool isDefault = false;
			if (UIManager.defauleGray == tex)
			{
				PopupManager.ShowLoading("正在加载，请稍候……", false);
				isDefault = true;
			}

			model.GetPicture_1024((Texture2D image) =>
			{
				if (null != image)
				{
					// Swaps the texture only; the widget keeps the size that _SetImage computed
					// from the thumbnail's aspect ratio.
					_image.mainTexture = image;
				}
				if (isDefault)
				{
					Loading.Close();
				}
			}, 0);

			_SetLastNextBtn(index);
		}

		/// <summary>
		/// Used by navigation and leaves _index alone. callback runs only after one of the three
		/// images has been applied, so if all three come back null it is never called.
		/// </summary>
		private void _InfoSet(GoodsListItem model, System.Action callback)
		{
			_model = model;
			_name.text = "名称：" + model.name;
			_size.text = "尺寸：" + model.size;
			_price.text = "价格：" + model.price;

			model.GetGoodsUseName((string str) =>
			{
				_use.text = "用途：" + str;
			});
			model.GetGoodsTypeName(true, (str) =>
			{
				_category.text = "系别：" + str;
			});

			model.GetPicture_1024((Texture2D image) =>
			{
				if (null != image)
				{
					_SetImage(image);
					if (null != callback)
					{
						callback();
					}
				}
				else
				{
					model.GetPicture_512((Texture2D tex512) =>
					{
						if (tex512 != null)
						{
							_SetImage(tex512);
							if (null != callback)
								callback();
						}
						else
							model.GetOriImage((Texture2D o) =>
							{
								if (null != o)
								{
									_SetImage(o);
									if (null != callback)
									{
										callback();
									}
								}
							});
					});
				}
			}, 0);
		}

		/// <summary>
		/// Fits the longest side to 736. Example: 1200x800 gives scale 1.5, so width 736 and height
		/// (int)(736 / 1.5) = 490; 600x900 gives scale about 0.667, so height 736 and width 490.
		/// </summary>
		private void _SetImage(Texture tex)
		{
			_image.mainTexture = tex;
			float scale = (float)tex.width / tex.height;
			if (scale >= 1)
			{
				_image.width = 736;
				_image.height = (int)(736 / scale);
			}
			else
			{
				_image.height = 736;
				_image.width = (int)(736 * scale);
			}
		}

		private void _OnClose(GameObject g)
		{
			ViewManager.Delete(ViewName.ProdDetailsView);
		}

		/// <summary>
		/// Registers a Loading.Close callback with _myInvoke, then calls Stop on it once the
		/// original image arrives.
		/// </summary>
		private void _OpenBigImage(GameObject g)
		{
			PopupManager.ShowLoading("正在获取大图，请稍候……", false);
			_myInvoke.Set(() =>
			{
				Loading.Close();
			});
			_model.GetOriImage((Texture2D tex) =>
			{
				_myInvoke.Stop();
				// Show runs first because the preview's static _instance is used on the next line.
				ViewManager.Show(ViewName.BigPicturePreview);
				// The preview starts from the current widget and is then given the full-size
				// texture.
				BigPicturePreviewPanel._instance.InitPicture(_image, false);
				BigPicturePreviewPanel._instance.LoadBigPicture(tex);
				Loading.Close();
			});
		}

		private UIButton _mLastBtn;
		/// <summary>
		/// Looks up the UIButton on _last once and caches it.
		/// </summary>
		private UIButton _lastBtn
		{
			get
			{
				if (null == _mLastBtn)
				{
					_mLastBtn = _last.GetComponent<UIButton>();
				}
				return _mLastBtn;
			}
		}

		private void _OnLast(GameObject g)
		{
			// Decremented before indexing; staying in range relies on the last button being
			// disabled at index 0.
			_index--;

			PopupManager.ShowLoading("加载中……", false);
			_model = ProductViewControl.instance.dataList[_index];

			_InfoSet(_model, () =>
			{
				Loading.Close();
			});

			_model.CheckInFavouriteList((bool b) =>
			{
				_FavoriteStartState(b);
			});

			// Moving back always leaves a later item, so next is enabled again.
			_SetNextBtnState(true);

			// Disable last once index 0 is reached.
			if (_index < 1)
			{
				_SetLastBtnState(false);
			}
		}

		private UIButton _mNextBtn;
		private UIButton _nextBtn
		{
			get
			{
				if (null == _mNextBtn)
				{
					_mNextBtn = _next.GetComponent<UIButton>();
				}
				return _mNextBtn;
			}
		}

		private void _OnNext(GameObject g)
		{

			List<GoodsListItem> list = ProductViewControl.instance.dataList;

			_index++;

			PopupManager.ShowLoading("加载中……", false);
			_model = list[_index];

			_InfoSet(_model, () =>
			{
				Loading.Close();
			});
			_model.CheckInFavouriteList((bool b) =>
			{
				_FavoriteStartState(b);
			});

			// Moving forward always leaves an earlier item, so last is enabled again.
			_SetLastBtnState(true);
			// Example: with 5 items, reaching index 4 disables next.
			if (_index >= list.Count - 1)
			{
				_SetNextBtnState(false);
			}
		}

		/// <summary>
		/// With 1 or 0 items both buttons are disabled; at index 0 only next is enabled; at the
		/// final index only last is enabled; otherwise both. Example: 3 items at index 1 enables
		/// both.
		/// </summary>
		private void _SetLastNextBtn(int index)
		{
			int count = ProductViewControl.instance.dataList.Count;

			if (count <= 1)
			{
				_SetLastBtnState(false);
				_SetNextBtnState(false);
			}
			else
			{
				if (index < 1)
				{
					_SetLastBtnState(false);
					_SetNextBtnState(true);
				}
				else if (index >= count - 1)
				{
					_SetLastBtnState(true);
					_SetNextBtnState(false);
				}
				else
				{
					_SetLastBtnState(true);
					_SetNextBtnState(true);
				}
			}
		}

		private void _SetLastBtnState(bool isEnabled)
		{
			if (_isEnabledLast == isEnabled) return;
			_lastBtn.isEnabled = isEnabled;
			_isEnabledLast = isEnabled;
		}

		private void _SetNextBtnState(bool isEnabled)
		{
			if (_isEnabledNext == isEnabled) return;
			_nextBtn.isEnabled = isEnabled;
			_isEnabledNext = isEnabled;
		}

		/// <summary>
		/// Holds the server-reported state after a load and is flipped locally by _OnFavorite.
		/// </summary>
		private bool _isFavorite;
		private void _FavoriteStartState(bool isFavorite)
		{
			_isFavorite = isFavorite;
			_FavoriteState(isFavorite);
		}

		private void _FavoriteState(bool isFavorite)
		{
			if (isFavorite)
			{
				_favorite.GetComponent<UISprite>().color = UIManager.Select;
				_favorite.GetComponentInChildren<UISprite>().color = UIManager.Select;
			}
			else
			{
				_favorite.GetComponent<UISprite>().color = Color.white;
				_favorite.GetComponentInChildren<UISprite>().color = Color.white;
			}
		}

		/// <summary>
		/// Without a network connection only a popup is shown and nothing changes. Otherwise the
		/// flag is flipped, an add or delete request is sent by _model.id, and the colors change at
		/// once without waiting for the request callback.
		/// </summary>
		private void _OnFavorite(GameObject g)
		{
			if (!NetworkUtility.HasNetworkConnection)
			{
				PopupManager.ShowTitleBtn("您的网络状况不佳，不能做收藏操作", "知道了", null);
				return;
			}
			_isFavorite = !_isFavorite;

			if (_isFavorite)
			{
				PopupManager.ShowLoading("加入收藏……", false);
				ModelManager.OnAddGoodsFavourite((item) =>
				{
					PopupManager.CloseLoading("已加入收藏", 1f);
				}, _model.id);
			}
			else
			{
				PopupManager.ShowLoading("取消收藏……", false);
				ModelManager.OnDeleteGoodsFavourite((item) =>
				{
					PopupManager.CloseLoading("已取消收藏", 1f);
				}, _model.id);
			}

			_FavoriteState(_isFavorite);
		}
	}
}
