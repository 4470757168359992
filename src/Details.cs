using UnityEngine;
using com.sytelor;

public class Details : MonoBehaviour
{
	public static Details instance;

	[SerializeField]
	private GameObject _root;

	public GoodsListItem Model { get; private set; }

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void InfoSet(GoodsListItem model, Texture picture)
	{
		Model = model;
		_root.SetActive(true);
	}
}
