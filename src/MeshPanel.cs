using UnityEngine;

public class MeshPanel : MonoBehaviour
{
	public static MeshPanel instance;

	public WrapContent ScrollViewList;

	[SerializeField]
	private GameObject _root;

	void Awake()
	{
		instance = this;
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
}
