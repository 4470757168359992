/*
 * One selectable row in the paving list. The static _last is shared by every row, so selecting or
 * refilling any row clears the previous highlight. A click closes the paving panel and the series
 * paving view, then reports the model through _selectDel. InfoSet shows a grey placeholder and
 * loads the thumbnail asynchronously. A row marked first pushes its model to CurrentPaveGroup both
 * before and after the load.
 */
using com.sytelor;
using UnityEngine;
using UnityEngine.UI;

public class Paving : MonoBehaviour
{
	[SerializeField] private UITexture _image;
	[SerializeField] private UILabel _name;
	[SerializeField] private UISprite _selectTag;
	private static Paving _last;

	private GameObject _mObj;

	private GameObject _obj {
		get {
			if (_mObj == null) {
				_mObj = gameObject;
			}
			return _mObj;
		}
		set {
			_mObj = value;
		}
	}

	private PavingTypeItem _pavingModel;
	public PavingTypeItem _model {
		get {
			return _pavingModel;
		}
		set {
			_pavingModel = value;
		}
	}

	private void OnDestroy () {
		// Clears the shared highlight so it never points at a destroyed row.
		if (_last == this) {
			_last = null;
		}
	}

	private void OnClick () {
		_Select ();
	}

	private void _Select () {
		if (_last != null) {
			_last._Rest ();
		}
		_name.color = UIManager.Select;
		_selectTag.color = UIManager.Select;
		_last = this;
		PavePanel.instance.Close ();
		ProductPanel.instance.CloseSeriesPave ();
		// The delegate runs only after InfoSet has assigned a model.
		if (_pavingModel != null) {
			_selectDel (_pavingModel);
		}
	}

	private void _Rest () {
		_name.color = UIManager.Color102;
		_selectTag.color = Color.white;
		_last = null;
	}

	public System.Action<PavingTypeItem> _selectDel;

	public void InfoSet (PavingTypeItem model, bool first) {
		// Every refill clears the current highlight, so rebuilding the list leaves no row
		// selected.
		if (_last != null) {
			_last._Rest ();
		}
		_pavingModel = model;
		_name.text = model.name;
		_image.mainTexture = UIManager.defauleGray;
		if (first) {
			// Called once now with the placeholder and again when the thumbnail arrives. That
			// texture may be null.
			CurrentPaveGroup.instance.CurrentPaveingSet (model, UIManager.defauleGray, true);
		}
		model.GetImage ((Texture2D tex) => {
			if (tex != null) {
				_image.mainTexture = tex;
			}
			if (first) {
				CurrentPaveGroup.instance.CurrentPaveingSet (model, tex, true);
			}
		}, PavingType.Thumbnail, 1);
	}

	public void ShowVsHeid (bool isShow) {
		// SetActive is skipped when the object is already in the wanted state.
		if (_obj.activeSelf == isShow) {
			return;
		}
		_obj.SetActive (isShow);
	}

}
