// Stands in for Unity's nested prefabs: a view file lists other resource files (res:Path) whose objects become
// children of this object, under their own names, when it wakes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class NestedPrefabs : MonoBehaviour
	{
		public List<GameObject> prefabs = new List<GameObject>();

		void Awake()
		{
			foreach (var p in prefabs) Instantiate(p, transform).name = p.name;
		}
	}
}
