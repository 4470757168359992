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
}
