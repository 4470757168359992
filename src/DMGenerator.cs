using System;
using UnityEngine;
using com.sytelor;

public class DMGenerator : MonoBehaviour
{
	public enum ControlPointType { TopLeft, TopRight, BottomRight, BottomLeft, Left, Right, Up, Down }

	public enum AreaType { Floor, Wall, Ceiling }

	private AreaType _areaType;
	private bool _enableControl;

	public AreaType MeshAreaType { get { return _areaType; } }

	public bool EnableControl
	{
		get { return _enableControl; }
		set
		{
			_enableControl = value;
			Transform controller = transform.Find(AppConfig.MeshController);
			if (controller != null)
			{
				controller.gameObject.SetActive(value);
			}
		}
	}

	public void Init(AreaType areaType, Vector2 size)
	{
		throw new NotImplementedException("job 11");
	}

	public void OnDragTopLeftCorner(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragTopRightCorner(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragBottomRightCorner(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragBottomLeftCorner(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragLeftSide(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragRightSide(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragUpSide(Vector2 delta) { throw new NotImplementedException("job 11"); }
	public void OnDragDownSide(Vector2 delta) { throw new NotImplementedException("job 11"); }
}
