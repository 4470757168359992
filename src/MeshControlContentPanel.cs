using UnityEngine;

public class MeshControlContentPanel : MonoBehaviour
{
	public static MeshControlContentPanel instance;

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
