/*
 * One product slot of a laying pattern: slot 0 sets PavingManager's main product, 1 red, 2 green,
 * any other index blue, and its picture loads in the background. One slot at a time is selected,
 * shared through _current and _currtntIndex.
 */
using com.sytelor;
using UnityEngine;

public class PassProduct : MonoBehaviour
{
	public static int _currtntIndex { get; set; } = -1;
	public static PassProduct _current;

	[SerializeField] private int _index;
	[SerializeField] private UITexture _image;
	[SerializeField] private GameObject _select;

	public GoodsListItem _passProduct { get; private set; }

	void OnClick()
	{
		Select();
	}

	void OnDestroy()
	{
		// The shared selection is cleared only when this slot held it, so -1 means no slot is
		// selected.
		if (_current == this)
		{
			_current = null;
			_currtntIndex = -1;
		}
	}

	public void OpenObj()
	{
		gameObject.SetActive(true);
	}

	public void CloseObj()
	{
		gameObject.SetActive(false);
	}

	public void InfoInit(GoodsListItem product)
	{
		OpenObj();
		InfoSet(product);
	}

	public void InfoSet(GoodsListItem product)
	{
		_passProduct = product;
		// Index 3, or any value other than 0, 1 and 2, goes to the blue product.
		if (_index == 0) UIManager.SetMain(product);
		else if (_index == 1) UIManager.SetRed(product);
		else if (_index == 2) UIManager.SetGreen(product);
		else UIManager.SetBlue(product);
		// The gray placeholder shows until the picture arrives; a late picture is dropped if
		// another product was set meanwhile.
		_image.mainTexture = UIManager.defauleGray;
		if (product != null)
		{
			product.GetPicture_128((Texture2D tex) =>
			{
				if (tex != null && _passProduct == product)
				{
					_image.mainTexture = tex;
				}
			});
		}
	}

	public void Select()
	{
		if (_current != null)
		{
			_current._select.SetActive(false);
		}
		_current = this;
		_currtntIndex = _index;
		_select.SetActive(true);
	}
}
