using UnityEngine;
using com.sytelor;

public class MeshPanel : MonoBehaviour
{
	public static MeshPanel instance;

	public WrapContent ScrollViewList;

	[SerializeField]
	private GameObject _root;
	[SerializeField]
	private GameObject _switch;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		UIEventListener.Get(_switch).onClick += _OnSwitch;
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
	}

	// Mesh mode on: the list of piece types shows and clicks on the room pick pieces; off: the selection goes and
	// taps on the room pave again.
	void _OnSwitch(GameObject g)
	{
		AppConfig.IsEnableMesh = !_root.activeSelf;
		if (AppConfig.IsEnableMesh)
		{
			Show();
			return;
		}
		Hide();
		MeshControlContentPanel.instance.Hide();
		MeshManager.Instance.ReleaseMeshControl();
		MeshManager.Instance.ResetMeshHighlight();
		MeshManager.Instance.CurMesh = null;
		MeshManager.CurMeshObject = null;
		PavingManager.IsDraging = false;
	}
}
