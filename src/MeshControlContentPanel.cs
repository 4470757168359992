using UnityEngine;

public class MeshControlContentPanel : MonoBehaviour
{
	public static MeshControlContentPanel instance;

	[SerializeField]
	private GameObject _root;
	[SerializeField]
	private GameObject _rotate;
	[SerializeField]
	private GameObject _rotatePanel;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		UIEventListener.Get(_rotate).onClick += _OnRotate;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void Show()
	{
		_root.SetActive(true);
	}

	public void Hide()
	{
		_root.SetActive(false);
		_SetRotate(false);
	}

	void _OnRotate(GameObject g)
	{
		_SetRotate(!_rotatePanel.activeSelf);
	}

	// The rotation slider opens for the selected piece; while it is open the handles do not resize.
	void _SetRotate(bool isOn)
	{
		_rotatePanel.SetActive(isOn);
		MeshManager.Instance._isRotate = isOn;
	}
}
