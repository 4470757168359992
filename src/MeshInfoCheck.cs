/*
 * A tappable entry with a control type, area type and size (one by one unless set); a tap makes it
 * the mesh manager's current info.
 */
using UnityEngine;

public class MeshInfoCheck : MonoBehaviour
{
	public static MeshInfoCheck _last;

	public int controltype;
	public DMGenerator.AreaType AreaType;
	public Vector2 Size = Vector2.one;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick += (g) => Click();
	}

	public static void ResetMeshInfo()
	{
		_last = null;
		MeshManager.Instance.Info = null;
	}

	public void Click()
	{
		_last = this;
		MeshManager.Instance.Info = this;
	}
}
