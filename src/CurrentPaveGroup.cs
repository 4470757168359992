using com.sytelor;
using UnityEngine;

/// <summary>
/// The current laying pattern beside the product list: it makes a pattern current (PavingManager's pattern and the
/// channel slots for the chosen product); a tap opens the pattern list when there is more than one pattern.
/// </summary>
public class CurrentPaveGroup : MonoBehaviour
{
	public static CurrentPaveGroup instance;

	[SerializeField] private UITexture _image;
	[SerializeField] private UILabel _name;
	[SerializeField] private GameObject _more;
	[SerializeField] private GameObject _select;

	private PavingTypeItem _pave;

	public bool _hasMorePave { get { return _more.activeSelf; } set { _more.SetActive(value); } }

	void Awake()
	{
		instance = this;
		UIEventListener.Get(gameObject).onClick += _OnClick;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void CurrentPaveingSet(PavingTypeItem pave, bool isInitial)
	{
		_Set(pave);
		if (pave != null)
		{
			pave.GetImage(tex => { if (_pave == pave && tex != null) _image.mainTexture = tex; }, PavingType.Thumbnail, 1);
		}
	}

	public void CurrentPaveingSet(PavingTypeItem pave, Texture2D thumbnail, bool isInitial)
	{
		_Set(pave);
		if (thumbnail != null) _image.mainTexture = thumbnail;
	}

	public void RestPaveCategory()
	{
		_select.SetActive(false);
	}

	private void _Set(PavingTypeItem pave)
	{
		_pave = pave;
		_name.text = pave == null ? string.Empty : pave.name;
		_image.mainTexture = UIManager.defauleGray;
		UIManager.SetPave(pave);
		if (pave != null && ProductForExperience.current != null)
		{
			PavePassPanel.instance.PassListSet(pave, ProductForExperience.current);
		}
	}

	private void _OnClick(GameObject g)
	{
		if (!_hasMorePave || _select.activeSelf)
		{
			PavePanel.instance.Close();
			ProductPanel.instance.CloseSeriesPave();
			return;
		}
		_select.SetActive(true);
		ProdCategoryForScene.instance.Close();
		ProductPanel.instance.OpenSeriesPave();
		PavePanel.instance.Open();
	}
}
