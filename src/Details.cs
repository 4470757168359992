using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// A product's details in the room view: its picture with the crop frame, and its shown crops (the first crop also
/// records the whole picture at index 0). The chosen crop is the product's currentIndex, which paving uses.
/// </summary>
public class Details : MonoBehaviour
{
	public static Details instance;

	[SerializeField] private GameObject _root;
	[SerializeField] private GameObject _close;
	[SerializeField] private UITexture _image;
	[SerializeField] private NguiShaderTest _shader;
	[SerializeField] private UILabel _name;
	[SerializeField] private UILabel _size;
	[SerializeField] private UILabel _price;
	[SerializeField] private UIInput _width;
	[SerializeField] private UIInput _height;
	[SerializeField] private GameObject _cut;
	[SerializeField] private UITexture[] _crops;

	private CullPictureManager _cull;
	private List<CullPictureInfo> _shown;

	public GoodsListItem Model { get; private set; }

	void Awake()
	{
		instance = this;
		_shader.SetRender();
	}

	void OnDestroy()
	{
		instance = null;
	}

	void Start()
	{
		UIEventListener.Get(_close).onClick += _OnClose;
		UIEventListener.Get(_cut).onClick += _OnCut;
		EventDelegate.Add(_width.onSubmit, _OnSize);
		EventDelegate.Add(_height.onSubmit, _OnSize);
		for (int i = 0; i < _crops.Length; i++)
		{
			int n = i;
			UIEventListener.Get(_crops[i].gameObject).onClick += g => _OnSelect(n);
			UIEventListener.Get(_crops[i].transform.Find("Delete").gameObject).onClick += g => _OnDelete(n);
		}
	}

	public void InfoSet(GoodsListItem model, Texture picture)
	{
		Model = model;
		_cull = null;
		_name.text = "名称：" + model.name;
		_size.text = "尺寸：" + model.size;
		_price.text = "价格：" + model.price;
		_image.mainTexture = picture;

		// The picture keeps the product's proportions in a 400 box; the frame starts as the whole product size (mm).
		int w = int.Parse(model.horizontal), h = int.Parse(model.vertical);
		_image.width = w >= h ? 400 : 400 * w / h;
		_image.height = w >= h ? 400 * h / w : 400;
		_shader.OriWidth = _shader.Width = w;
		_shader.OriHeight = _shader.Height = h;
		_width.value = w.ToString();
		_height.value = h.ToString();
		_Resize();
		_ShowCrops();
		_root.SetActive(true);

		model.GetOriImage(tex =>
		{
			if (Model != model || tex == null) return;
			_cull = new CullPictureManager(tex, null);
			_image.mainTexture = tex;
		});
	}

	private void _OnClose(GameObject g)
	{
		_root.SetActive(false);
	}

	private void _OnSize()
	{
		int w, h;
		if (!int.TryParse(_width.value, out w) || !int.TryParse(_height.value, out h) || w <= 0 || h <= 0) return;
		_shader.Width = w;
		_shader.Height = h;
		_Resize();
	}

	// The frame and the shader's region take the size at the picture's next render (its material arrives there).
	private void _Resize()
	{
		_image.onRender += _OnRender;
	}

	private void _OnRender(Material mat)
	{
		_image.onRender -= _OnRender;
		_shader.SetSize(_shader.Width, _shader.Height, _shader.OriWidth, _shader.OriHeight);
	}

	private void _OnCut(GameObject g)
	{
		if (_cull == null) return;
		if (!CullPictureInfoManager.CheckMaxCount(Model.id))
		{
			PopupManager.Prompt("最多只能保存5张图片，请先删除");
			return;
		}
		_shader.CullPic(_cull.OriImage, Model.id);
		CullPictureInfoManager.Save();
		_ShowCrops();
	}

	private void _OnSelect(int i)
	{
		Model.currentIndex = _shown[i].index;
		_ShowCrops();
	}

	private void _OnDelete(int i)
	{
		CullPictureInfo info = _shown[i];
		CullPictureInfoManager.DeleteItemInList(Model.id, CullPictureInfoManager.FindListById(Model.id).IndexOf(info));
		CullPictureInfoManager.Save();
		if (Model.currentIndex == info.index) Model.currentIndex = 0;
		_ShowCrops();
	}

	private void _ShowCrops()
	{
		_shown = CullPictureInfoManager.FindShowListById(Model.id);
		for (int i = 0; i < _crops.Length; i++)
		{
			UITexture cell = _crops[i];
			cell.gameObject.SetActive(i < _shown.Count);
			if (i >= _shown.Count) continue;
			cell.transform.Find("Select").gameObject.SetActive(_shown[i].index == Model.currentIndex);
			Model.GetPicture_1024(tex => cell.mainTexture = tex, _shown[i].index);
		}
	}
}
