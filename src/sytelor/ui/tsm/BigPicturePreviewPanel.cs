/*
 * Picture preview panel that copies the texture of a given UITexture, swaps in a larger texture
 * when a non-null one arrives, and deletes its own view when the close button is clicked. The live
 * panel is reachable through _instance between Awake and OnDestroy.
 */
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class BigPicturePreviewPanel : MonoBehaviour
	{
		public static BigPicturePreviewPanel _instance;

		[SerializeField] private UITexture _image;
		[SerializeField] private GameObject _close;

		void Awake()
		{
			_instance = this;
		}

		void OnDestroy()
		{
			_instance = null;
		}

		void Start()
		{
			UIEventListener.Get(_close).onClick += _OnClose;
		}

		public void InitPicture(UITexture source, bool isOriginal)
		{
			_image.mainTexture = source.mainTexture;
		}

		public void LoadBigPicture(Texture2D tex)
		{
			if (null != tex)
			{
				_image.mainTexture = tex;
			}
		}

		private void _OnClose(GameObject g)
		{
			ViewManager.Delete(ViewName.BigPicturePreview);
		}
	}
}
