using UnityEngine;

public class FunctionGroup : MonoBehaviour
{
	public static FunctionGroup instance;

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

	public void Open()
	{
		_root.SetActive(true);
	}

	public void Close()
	{
		_root.SetActive(false);
	}
}
