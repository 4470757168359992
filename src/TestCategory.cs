using UnityEngine;

/// <summary>
/// Demo behaviour; _Inst places a prefab copy under a parent at unit scale and ignores index.
/// </summary>
public class TestCategory : MonoBehaviour
{
	[SerializeField]
	private Transform _prefab = null;

	[SerializeField]
	private UITable _table = null;

	void Start()
	{

	}

	void OnClick()
	{
	}

	private void _Inst(Transform parent, int index)
	{
		Transform obj = (Transform)Instantiate(_prefab);
		obj.parent = parent;
		obj.localScale = Vector3.one;
	}
}
