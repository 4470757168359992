/*
 * Main menu: each of the five buttons shows its target view and hides MainView, and the product,
 * scene and full-shot buttons also initialize the target view's content. In Start, any posters
 * assigned in the inspector feed the ad carousel, which relies on AdsPanel.instance already being
 * set by its Awake. Start also clears DesginView's isFoceQuit flag when that view exists.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

namespace sytelor.ui.tsm
{
	public class MainView : MonoBehaviour
	{
		public static MainView instance;
	
		[SerializeField] GameObject _product;
		[SerializeField] GameObject _scene;
		[SerializeField] GameObject _shopInfo;
		[SerializeField] GameObject _fullShot;
		[SerializeField] GameObject _more;

		public List<Texture2D> poster = new List<Texture2D>();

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
			UIEventListener.Get(_product).onClick += _OnProduct;
			UIEventListener.Get(_scene).onClick += _OnScene;
			UIEventListener.Get(_shopInfo).onClick += _OnShopInfo;
			UIEventListener.Get(_fullShot).onClick += _OnFullShot;
			UIEventListener.Get(_more).onClick += _OnMore;

			// The carousel is filled only when at least one poster is assigned.
			if (null != poster && poster.Count > 0)
			{
				AdsPanel.instance.InitAds(poster);
			}

			if (null != DesginView.instance)
			{
				DesginView.instance.isFoceQuit = false;
			}
		}
	
		void _OnProduct(GameObject g)
		{
			ViewManager.Show(ViewName.ProductView);
			ViewManager.Hide(ViewName.MainView);
		
			ProductViewControl.instance.InitProduct();
		}
	
		void _OnScene(GameObject g)
		{
			ViewManager.Show(ViewName.DesginView);
			ViewManager.Hide(ViewName.MainView);
			
			DesginView.instance.InitScene();
		}
	
		void _OnShopInfo(GameObject g)
		{
			ViewManager.Show(ViewName.ShopInfoView);
			ViewManager.Hide(ViewName.MainView);
		}

		void _OnFullShot(GameObject g)
		{
			ViewManager.Show(ViewName.FullShotView);
			ViewManager.Hide(ViewName.MainView);

			FullShotView.instance.InitList();
		}

		void _OnMore(GameObject g)
		{
			ViewManager.Show(ViewName.MoreView);
			ViewManager.Hide(ViewName.MainView);
		}
	}
}
