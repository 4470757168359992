using System;
using com.sytelor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// Job 11: surface pieces in the room view's mesh mode (DMGenerator, MeshManager, the mesh panels, DMDemo, DragItem).
public class MeshTests
{
	const string Piece = "R101/Mesh/DMRoot*";

	// Logs in, opens the living room from the design centre, switches to editing and turns mesh mode on.
	static PlayerSession OpenMeshMode()
	{
		return Do(EditRoom(TestGame.LogIn()), "click SceneView/FunctionGroup/Root/Mesh");
	}

	// Where a part of the selected piece shows on the screen.
	static string OnScreen(string part)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(MeshManager.CurMeshObject.transform.Find(part).position);
		return FormattableString.Invariant($"{s.x} {s.y}");
	}

	[Fact]
	public void PieceDraggedFromTheListOntoAWallIsSelectedResizedByItsCornerRotatedAndReplaced()
	{
		var p = OpenMeshMode();
		Do(p, "drag SceneView/MeshPanel/Root/List/Grid/Wall 600 0 800 450");
		// The item's picture followed the pointer (its last move came a frame before the drop).
		Assert.Contains("position=(-120,0,0)", p.Run("inspect UI Root/SceneView/DragProductPanel/Panel/Image"));
		Assert.Contains("size=(1,1,0.01)", p.Run("inspect " + Piece + "/Mesh"));
		Assert.Contains("(inactive)", p.Run("inspect " + Piece + "/DMController"));

		Do(p, "tap 800 450");
		Assert.Contains("Label \"旋转\"", p.Screen());
		Assert.DoesNotContain("(inactive)", p.Run("inspect " + Piece + "/DMController"));
		Assert.Contains("_HighlightIntensity=0.2", p.Run("inspect " + Piece + "/Mesh"));

		string bottomLeft = Value(p, Piece + "/DMController/BottomLeft", "position");
		Quaternion view = Camera.main.transform.rotation;
		Do(p, "swipe " + OnScreen("DMController/TopRight") + " 100 50");
		float[] size = Array.ConvertAll(Value(p, Piece + "/Mesh", "size").Trim('(', ')').Split(','), float.Parse);
		Assert.True(size[0] > 1.1f && size[1] > 1.05f, string.Join(",", size));
		// The camera stays still while the handle is dragged.
		Assert.Equal(view, Camera.main.transform.rotation);
		Assert.Equal(bottomLeft, Value(p, Piece + "/DMController/BottomLeft", "position"));

		Do(p, "click SceneView/MeshControlContentPanel/Root/Rotate");
		Do(p, "drag SceneView/MeshControlContentPanel/Root/RotatePanel/Slider 90 0");
		Assert.Contains("Value \"90\"", p.Screen());
		Assert.EndsWith(",90)", Value(p, Piece, "rotation"));

		Do(p, "click SceneView/MeshPanel/Root/List/Grid/Floor");
		Assert.StartsWith("(90,", Value(p, Piece, "rotation"));
		Do(p, "click SceneView/FunctionGroup/Root/Mesh");
		Assert.Contains("(inactive)", p.Run("inspect " + Piece + "/DMController"));
	}

	[Fact]
	public void AScreenItemDroppedAboveTheWallsWithAPieceSelectedCanStillPlaceAPieceNext()
	{
		var p = OpenMeshMode();
		Do(p, "drag SceneView/MeshPanel/Root/List/Grid/Wall 600 0 800 450");
		Do(p, "tap 800 450");
		// A screen-space item (uGUI) at the top of the view, where the ray passes over the walls into the open room: a
		// drop there places nothing, the next one on the wall places a piece.
		var canvas = new GameObject("Canvas");
		canvas.AddComponent<GraphicRaycaster>();
		var item = new GameObject("Item");
		item.AddComponent<RectTransform>();
		item.transform.SetParent(canvas.transform);
		item.transform.position = new Vector3(800, 880, 0);
		item.AddComponent<Image>();
		item.AddComponent<DragItem>().areaType = DMGenerator.AreaType.Wall;
		Do(p, "swipe 800 880 40 0");
		Do(p, "swipe 800 880 -400 -430");
		Assert.Equal(2, AppConfig.RoomSceneMeshRoot.GetComponentsInChildren<DMGenerator>().Length);
		Do(p, "click SceneView/FunctionGroup/Root/Mesh");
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

	static DMGenerator NewPiece(DMGenerator.AreaType type)
	{
		var dm = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DM"), new Vector3(1, 2, 3), Quaternion.Euler(0, 30, 0)).GetComponent<DMGenerator>();
		dm.Init(type, new Vector2(2, 1));
		return dm;
	}

	[Fact]
	public void AHandleMovesOnlyItsOwnEdgesInThePiecesPlaneAndStopsShortOfTheFacingEdge()
	{
		new PlayerSession();
		AppConfig.RoomSceneMeshRoot = new GameObject("Room").transform;
		var dm = NewPiece(DMGenerator.AreaType.Floor);
		Matrix4x4 before = dm.transform.localToWorldMatrix;
		Corners(dm, before, -1, 1, -0.5f, 0.5f);
		dm.OnDragTopLeftCorner(new Vector2(0.3f, 0.2f));
		Corners(dm, before, -0.7f, 1, -0.5f, 0.7f);
		// The piece stays centred on its transform, so the slider turns it about its middle.
		Near(before.MultiplyPoint3x4(new Vector3(0.15f, 0.1f, 0)), dm.transform.position);

		var piece = NewPiece(DMGenerator.AreaType.Wall);
		Matrix4x4 start = piece.transform.localToWorldMatrix;
		piece.OnDragRightSide(new Vector2(-5, 0));
		Corners(piece, start, -1, -1 + DMGenerator.MinSize, -0.5f, 0.5f);
	}

	[Fact]
	public void ScrollingTheListPlacesNoPieceAndTheSliderHoldsTheHandles()
	{
		var p = OpenMeshMode();
		Do(p, "click SceneView/MeshPanel/Root/List/Grid/Wall");
		Do(p, "drag SceneView/MeshPanel/Root/List/Grid/Wall 0 -200 800 450");
		Assert.StartsWith("no object", p.Run("inspect " + Piece));

		Do(p, "drag SceneView/MeshPanel/Root/List/Grid/Wall 600 0 800 450");
		Transform piece = MeshManager.selectedDM.transform;
		Vector3 at = Camera.main.WorldToScreenPoint(piece.position);
		Do(p, FormattableString.Invariant($"tap {at.x} {at.y}"));
		Assert.Equal(piece.gameObject, MeshManager.CurMeshObject);

		Do(p, "click SceneView/MeshControlContentPanel/Root/Rotate");
		Do(p, "swipe " + OnScreen("DMController/TopRight") + " 100 50");
		Assert.Equal(Vector2.one, piece.GetComponent<DMGenerator>().Size);
		// Another piece selected while the slider is open takes the handles back.
		Do(p, "drag SceneView/MeshPanel/Root/List/Grid/Wall 600 0 600 450");
		DMGenerator other = MeshManager.selectedDM;
		Vector3 otherAt = Camera.main.WorldToScreenPoint(other.transform.position);
		Do(p, FormattableString.Invariant($"tap {otherAt.x} {otherAt.y}"));
		Do(p, "swipe " + OnScreen("DMController/TopRight") + " 100 50");
		Assert.NotEqual(Vector2.one, other.Size);

		Do(p, "click SceneView/FunctionGroup/Root/Mesh");
		Do(p, FormattableString.Invariant($"tap {at.x} {at.y}"));
		Assert.Null(MeshManager.CurMeshObject);
		Assert.DoesNotContain("MeshPanel\n      Root", p.Screen());
	}
}
