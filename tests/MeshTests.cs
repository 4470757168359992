using System;
using com.sytelor;
using UnityEngine;
using Xunit;

public class MeshTests
{
	static DMGenerator NewPiece(DMGenerator.AreaType type, Vector2 size)
	{
		var dm = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DM"), new Vector3(1, 2, 3), Quaternion.Euler(0, 30, 0)).GetComponent<DMGenerator>();
		dm.Init(type, size);
		return dm;
	}

	static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-4f, $"{expected} != {actual}");

	// The corners of a piece (left, right, bottom, top in its own plane) as its handles show them, in the world.
	static void Corners(DMGenerator dm, Matrix4x4 m, float l, float r, float b, float t)
	{
		Transform c = dm.transform.Find(AppConfig.MeshController);
		Near(m.MultiplyPoint3x4(new Vector3(l, t, 0)), c.Find("TopLeft").position);
		Near(m.MultiplyPoint3x4(new Vector3(r, t, 0)), c.Find("TopRight").position);
		Near(m.MultiplyPoint3x4(new Vector3(r, b, 0)), c.Find("BottomRight").position);
		Near(m.MultiplyPoint3x4(new Vector3(l, b, 0)), c.Find("BottomLeft").position);
		Near(new Vector3(r - l, t - b, 0.01f), dm.transform.Find("Mesh").GetComponent<BoxCollider>().size);
	}

	[Fact]
	public void EachHandleMovesOnlyItsOwnEdgesInThePiecesPlaneAndStopsShortOfTheFacingEdge()
	{
		new PlayerSession();
		AppConfig.RoomSceneMeshRoot = new GameObject("Room").transform;
		var moves = new (string handle, Action<DMGenerator, Vector2> drag, bool l, bool r, bool b, bool t)[]
		{
			("TopLeft", (d, v) => d.OnDragTopLeftCorner(v), true, false, false, true),
			("TopRight", (d, v) => d.OnDragTopRightCorner(v), false, true, false, true),
			("BottomRight", (d, v) => d.OnDragBottomRightCorner(v), false, true, true, false),
			("BottomLeft", (d, v) => d.OnDragBottomLeftCorner(v), true, false, true, false),
			("Left", (d, v) => d.OnDragLeftSide(v), true, false, false, false),
			("Right", (d, v) => d.OnDragRightSide(v), false, true, false, false),
			("Up", (d, v) => d.OnDragUpSide(v), false, false, false, true),
			("Down", (d, v) => d.OnDragDownSide(v), false, false, true, false),
		};
		foreach (var m in moves)
		{
			var dm = NewPiece(DMGenerator.AreaType.Floor, new Vector2(2, 1));
			Matrix4x4 before = dm.transform.localToWorldMatrix;
			Corners(dm, before, -1, 1, -0.5f, 0.5f);
			m.drag(dm, new Vector2(0.3f, 0.2f));
			Corners(dm, before, m.l ? -0.7f : -1, m.r ? 1.3f : 1, m.b ? -0.3f : -0.5f, m.t ? 0.7f : 0.5f);
			// The piece stays centred on its transform, so the slider turns it about its middle.
			Near(before.MultiplyPoint3x4(new Vector3(m.l || m.r ? 0.15f : 0, m.b || m.t ? 0.1f : 0, 0)), dm.transform.position);
		}

		var piece = NewPiece(DMGenerator.AreaType.Wall, new Vector2(2, 1));
		Matrix4x4 start = piece.transform.localToWorldMatrix;
		piece.OnDragRightSide(new Vector2(-5, 0));
		piece.OnDragUpSide(new Vector2(0, -5));
		Corners(piece, start, -1, -1 + DMGenerator.MinSize, -0.5f, -0.5f + DMGenerator.MinSize);
		// At the smallest width the left edge cannot move right; the top still goes up.
		piece.OnDragTopLeftCorner(new Vector2(5, 5));
		Corners(piece, start, -1, -1 + DMGenerator.MinSize, -0.5f, 4.5f + DMGenerator.MinSize);
	}
}

public class MeshFlowScratch
{
	[Fact]
	public void Flow()
	{
		var p = new PlayerSession();
		var room = new GameObject("Room");
		AppConfig.RoomSceneMeshRoot = room.transform;
		var wall = new GameObject("Wall"); wall.transform.parent = new GameObject("QYX").transform; wall.transform.parent.parent = room.transform;
		wall.transform.position = new Vector3(100, 100, 105); Camera.main.transform.position = new Vector3(100, 100, 100);
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 0.1f);
		var v = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MeshMode"));
		v.name = "MeshMode"; v.transform.parent = ViewManager.rootTrans;
		p.Run("wait 0.1");
		Assert.Equal("", p.Run("click MeshMode/MeshSwitch"));
		Assert.Equal("", p.Run("drag MeshMode/MeshPanel/Root/List/Grid/Wall 600 0 800 450"));
		var piece = room.transform.Find("DMRoot1");
		Assert.NotNull(piece);
		Assert.Equal("", p.Run("tap 800 450"));
		Assert.Equal(piece.gameObject, MeshManager.CurMeshObject);
		Assert.Contains("MeshControlContentPanel\n      Root", p.Screen().Replace("\r", ""));
		Vector3 s = Camera.main.WorldToScreenPoint(piece.Find("DMController/TopRight").position);
		Host.SetPointer(s, true); Host.Step();
		for (int i = 1; i <= 5; i++) { Host.SetPointer(s + new Vector3(20 * i, 10 * i, 0), true); Host.Step(); }
		Host.SetPointer(s + new Vector3(100, 50, 0), false); Host.Run(0.5f);
		System.Console.WriteLine(piece.GetComponent<DMGenerator>().Size);
		Assert.True(piece.GetComponent<DMGenerator>().Size.y > 1.05f);
		Assert.Equal("", p.Run("click MeshMode/MeshControlContentPanel/Root/Rotate"));
		Assert.Equal("", p.Run("drag MeshMode/MeshControlContentPanel/Root/RotatePanel/Slider 90 0"));
		System.Console.WriteLine(p.Screen());
		System.Console.WriteLine(piece.localEulerAngles);
		Assert.Equal("", p.Run("click MeshMode/MeshPanel/Root/List/Grid/Floor"));
		System.Console.WriteLine(piece.localEulerAngles + " " + piece.GetComponent<DMGenerator>().MeshAreaType);
	}
}
