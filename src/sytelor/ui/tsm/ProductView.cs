/*
 * Header bar of the product center that wires search, favorites, category and back buttons to
 * ProductViewControl. It switches the header between product-center and favorites modes. Dragging
 * the product list raises the frame rate to 60. When scrolling stops, pending thumbnails are
 * refreshed and the rate drops to 30. Start requires ProductViewControl.instance to exist already.
 */
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class ProductView : MonoBehaviour
	{
		public static ProductView instance;

		[SerializeField] private GameObject _search = null;
		[SerializeField] private GameObject _favorite = null;
		[SerializeField] private GameObject _category = null;
		[SerializeField] private UILabel _title = null;

		[SerializeField] private GameObject _closeFavorite = null;
		[SerializeField] private GameObject _backMain = null;

		/// <summary>
		/// Category data is requested only on the first open.
		/// </summary>
		private bool _firstOpenCategory = true;

		private void Awake()
		{
			instance = this;
		}

		private void OnDestroy()
		{
			instance = null;
		}


		private void Start()
		{
			ProductViewControl.instance.prodList.ScrollView.onDragStarted += () =>
			{
				UIManager.SetFPS(60);
			};
			ProductViewControl.instance.prodList.ScrollView.onStoppedMoving += () =>
			{
				Product.RefreshImage();
				UIManager.SetFPS(30);
			};

			UIEventListener.Get(_search).onClick += _OnSearch;
			UIEventListener.Get(_favorite).onClick += _OnFavorite;
			UIEventListener.Get(_closeFavorite).onClick += _FavoriteBack;
			UIEventListener.Get(_category).onClick += _OnCategory;
			_backMain.GetComponent<BackView>().clickEcent = () =>
			{
				// Clears the search text without reloading the list.
				ProductViewControl.instance.SearchRest();
			};
		}

		#region Search

		private void _OnSearch(GameObject g)
		{
			Debug.Log("Search");

			ViewManager.Show(ViewName.SearchPanel);

			// The entered text goes to the searchValue setter, which reloads the list.
			SearchPanel.instance.InitSearch("请输入产品名称", (string str) =>
			{
				ProductViewControl.instance.searchValue = str;
			});
		}
		#endregion

		#region Favorite

		private void _OnFavorite(GameObject g)
		{
			PopupManager.ShowLoading("正在获取数据，请稍候……", false);

			// The header switches to favorites mode before the data arrives.
			_BtnSwitch(true);

			ProductViewControl.instance.OnFavorite(() =>
			{
				Loading.Close();
			});
			Debug.Log("收藏");
		}

		private void _FavoriteBack(GameObject g)
		{
			_BtnSwitch(false);
			// Reloads using the current category and search text.
			ProductViewControl.instance.InstProduct();
		}

		/// <summary>
		/// true hides favorite, category and back, shows close-favorite, and moves search to x 708
		/// with the favorites title; false reverses all of it and moves search to x 554.
		/// </summary>
		private void _BtnSwitch(bool isFavorite)
		{
			_favorite.SetActive(!isFavorite);
			_category.SetActive(!isFavorite);

			_closeFavorite.SetActive(isFavorite);
			_backMain.SetActive(!isFavorite);

			if (isFavorite)
			{
				_search.transform.localPosition = new Vector3(708, -47);
				_title.text = "收藏夹";
			}
			else
			{
				_search.transform.localPosition = new Vector3(554, -47);
				_title.text = "产品中心";
			}
		}
		#endregion

		#region Category
		private void _OnCategory(GameObject g)
		{
			ProdCatePanel.instance.Show();

			if (_firstOpenCategory)
			{
				// Root id "0" loads the top-level categories; later opens reuse the items already
				// built.
				ProductViewControl.instance.InstCateGory("0");
				_firstOpenCategory = false;
			}
		}
		#endregion
	}
}
