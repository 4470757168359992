using System;
using UnityEngine;
using com.sytelor;

public class DMGenerator : MonoBehaviour
{
	public enum ControlPointType { TopLeft, TopRight, BottomRight, BottomLeft, Left, Right, Up, Down }

	public enum AreaType { Floor, Wall, Ceiling }

	// Smallest width or height a handle can leave; the collider's depth.
	public const float MinSize = 0.1f;
	private const float Depth = 0.01f;

	// Where each handle sits, in half sizes from the middle, in ControlPointType order.
	private static readonly Vector2[] _sides = { new Vector2(-1, 1), new Vector2(1, 1), new Vector2(1, -1), new Vector2(-1, -1), new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, -1) };
	private static int _count;

	private AreaType _areaType;
	private bool _enableControl;
	private Vector2 _size;

	public AreaType MeshAreaType { get { return _areaType; } }

	public Vector2 Size { get { return _size; } }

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

	// Puts the piece under the room's mesh root with a name of its own (DMDemo finds it there by name), turns it
	// to its area (forward into the surface: down for a floor, up for a ceiling, level for a wall) and builds it.
	public void Init(AreaType areaType, Vector2 size)
	{
		_areaType = areaType;
		_size = size;
		transform.SetParent(AppConfig.RoomSceneMeshRoot, true);
		name = AppConfig.MeshRootName + (++_count);
		float x = areaType == AreaType.Floor ? 90 : areaType == AreaType.Ceiling ? 270 : 0;
		transform.localEulerAngles = new Vector3(x, transform.localEulerAngles.y, 0);
		_Build();
	}

	public void OnDragTopLeftCorner(Vector2 delta) { _Move(delta.x, 0, 0, delta.y); }
	public void OnDragTopRightCorner(Vector2 delta) { _Move(0, delta.x, 0, delta.y); }
	public void OnDragBottomRightCorner(Vector2 delta) { _Move(0, delta.x, delta.y, 0); }
	public void OnDragBottomLeftCorner(Vector2 delta) { _Move(delta.x, 0, delta.y, 0); }
	public void OnDragLeftSide(Vector2 delta) { _Move(delta.x, 0, 0, 0); }
	public void OnDragRightSide(Vector2 delta) { _Move(0, delta.x, 0, 0); }
	public void OnDragUpSide(Vector2 delta) { _Move(0, 0, 0, delta.y); }
	public void OnDragDownSide(Vector2 delta) { _Move(0, 0, delta.y, 0); }

	// Moves the left, right, bottom and top edges in the piece's plane; an edge stops MinSize short of the one
	// facing it. The piece stays centred on its transform, so it turns about its middle.
	private void _Move(float left, float right, float bottom, float top)
	{
		float l = Mathf.Min(-_size.x / 2 + left, _size.x / 2 - MinSize);
		float r = Mathf.Max(_size.x / 2 + right, l + MinSize);
		float b = Mathf.Min(-_size.y / 2 + bottom, _size.y / 2 - MinSize);
		float t = Mathf.Max(_size.y / 2 + top, b + MinSize);
		transform.position = transform.TransformPoint(new Vector3((l + r) / 2, (b + t) / 2, 0));
		_size = new Vector2(r - l, t - b);
		_Build();
	}

	// A flat rectangle in the local X/Y plane facing -Z (the viewer) with its collider; each handle sits on its corner or side.
	private void _Build()
	{
		float w = _size.x / 2, h = _size.y / 2;
		Transform piece = transform.Find("Mesh");
		Mesh mesh = piece.GetComponent<MeshFilter>().mesh;
		mesh.vertices = new[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
		mesh.uv = new[] { new Vector2(-w, -h), new Vector2(-w, h), new Vector2(w, h), new Vector2(w, -h) };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateNormals();
		piece.GetComponent<BoxCollider>().size = new Vector3(_size.x, _size.y, Depth);
		Renderer renderer = piece.GetComponent<Renderer>();
		if (renderer.sharedMaterial == null)
		{
			renderer.sharedMaterial = new Material(Shader.Find("SYTELOR/Opaque/M"));
			ShaderUtility.setExposure(renderer.sharedMaterial, true);
		}
		foreach (Transform handle in transform.Find(AppConfig.MeshController))
		{
			Vector2 side = _sides[(int)Enum.Parse(typeof(ControlPointType), handle.name)];
			handle.localPosition = new Vector3(side.x * w, side.y * h, 0);
		}
	}
}
