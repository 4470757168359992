using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class MeshManager : Singleton<MeshManager>
{
	public static DMGenerator selectedDM;
	public static GameObject CurMeshObject;

	public bool _isFinding;
	public bool _isRotate;

	private readonly Dictionary<Transform, TextureInfo> _textures = new Dictionary<Transform, TextureInfo>();

	public GameObject CurMesh { get; set; }
	public GameObject OldMesh { get; set; }
	public MeshInfoCheck Info { get; set; }

	public void ReleaseMeshControl()
	{
		if (selectedDM != null)
		{
			selectedDM.EnableControl = false;
			selectedDM = null;
		}
	}

	public void SetTextrue(Transform mesh, TextureInfo main)
	{
		if (mesh.parent != null && mesh.parent.name.Contains(AppConfig.MeshRootName))
		{
			_textures[mesh.parent] = main;
		}
	}

	// Highlights every piece while finding one to select.
	public void SetAllMeshHighlight(bool isOn)
	{
		foreach (Transform piece in AppConfig.RoomSceneMeshRoot)
		{
			if (piece.name.Contains(AppConfig.MeshRootName))
			{
				_Highlight(piece, isOn);
			}
		}
	}

	// Lights up the piece that was hit (its surface or a handle) in place of the one selected before.
	public void SetMeshHighlight(Transform hit)
	{
		ResetMeshHighlight();
		_Highlight(hit.GetComponentInParent<DMGenerator>().transform, true);
	}

	public void ResetMeshHighlight()
	{
		if (CurMeshObject != null)
		{
			_Highlight(CurMeshObject.transform, false);
		}
	}

	// While the grout or scale of a piece is adjusted it keeps its own light, as a paving area does.
	public void CurrentMeshLightState(Transform mesh, bool isAdjusting)
	{
		ShaderUtility.UseDefaultLightIntensity(mesh.GetComponent<Renderer>().material, isAdjusting ? 1 : 0);
	}

	// Places a piece of the chosen type and size where the pointer is on a surface of the room (not on a piece),
	// 2 mm off it and headed into it.
	// A drag that scrolled the list instead of drawing a piece ends over the list and places nothing.
	public void ReleaseDrawingMesh(DMGenerator.AreaType areaType, Vector2 size)
	{
		bool isDrawing = PavingManager.IsDraging;
		PavingManager.IsDraging = false;
		if (CurMesh == null || (TouchManager.IsOverUI && !isDrawing))
		{
			return;
		}
		RaycastHit? hit = TouchManager.GetRaycastHit(Camera.main, ~(1 << LayerMask.NameToLayer("UI")));
		if (!hit.HasValue || hit.Value.transform.GetComponentInParent<DMGenerator>() != null)
		{
			return;
		}
		Vector3 normal = hit.Value.normal;
		GameObject piece = Instantiate(Resources.Load<GameObject>("DM"), hit.Value.point + normal * 0.002f, Quaternion.Euler(0, Mathf.Atan2(-normal.x, -normal.z) * Mathf.Rad2Deg, 0));
		selectedDM = piece.GetComponent<DMGenerator>();
		selectedDM.Init(areaType, size);
	}

	// Turns the piece to the new area type (a wall piece stands, a floor or ceiling piece lies); place, size and
	// paving stay.
	public void ReplaceMesh(Transform piece, DMGenerator.AreaType areaType)
	{
		DMGenerator dm = piece.GetComponent<DMGenerator>();
		dm.Init(areaType, dm.Size);
	}

	private void _Highlight(Transform piece, bool isOn)
	{
		Material material = piece.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		ShaderUtility.SetHighlightColor(material, isOn ? Color.green : Color.black);
		ShaderUtility.SetHighlightIntensity(material, isOn ? 0.2f : 0);
	}
}
