/*
 * Creates a copy of a serialized prefab transform and parents it under a given transform at unit
 * local scale.
 */
using UnityEngine;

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
		Transform copy = Instantiate(_prefab);
		copy.parent = parent;
		copy.localScale = Vector3.one;
	}
}
