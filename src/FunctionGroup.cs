using UnityEngine;
using com.sytelor;

public class FunctionGroup : MonoBehaviour
{
	public static FunctionGroup instance;

	[SerializeField]
	private GameObject _root;
	[SerializeField]
	private GameObject _gap;
	[SerializeField]
	private GameObject _setting;
	[SerializeField]
	private GameObject _save;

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
		UIEventListener.Get(_gap).onClick += _OnGap;
		UIEventListener.Get(_setting).onClick += _OnSetting;
		UIEventListener.Get(_save).onClick += _OnSave;
	}

	public void Open()
	{
		_root.SetActive(true);
	}

	public void Close()
	{
		_root.SetActive(false);
		AppConfig.IsEnableTileGap = false;
	}

	// 砖缝: while on, a tap on an area opens its grout settings (PavingManager → TileGapPanel).
	void _OnGap(GameObject g)
	{
		AppConfig.IsEnableTileGap = !AppConfig.IsEnableTileGap;
	}

	// 设置: the settings panel stands in for the tools, the product list and the preview switch until it closes.
	void _OnSetting(GameObject g)
	{
		Close();
		ProductPanel.instance.Hide();
		Preview.instance.CloseSwitchBtn();
		SettingPanel.instance.Open();
	}

	// 保存: a panorama of the room to save (SceneShare with ShareType.save opens ShareTo); cancelling the name
	// brings these tools back.
	void _OnSave(GameObject g)
	{
		Close();
		RightGroup.instance.Close();
		ProductPanel.instance.Hide();
		Preview.instance.CloseSwitchBtn();
		SceneShare.instance.shareType = ShareType.save;
		SceneShare.instance.ShowShareType();
	}
}
