using System;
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

	public void SetAllMeshHighlight(bool isOn) { throw new NotImplementedException("job 11"); }
	public void SetMeshLightIntensity(Transform hit) { throw new NotImplementedException("job 11"); }
	public void ReSetMeshLightIntensity() { throw new NotImplementedException("job 11"); }
	public void CurrentMeshLightState(Transform mesh, bool isAdjusting) { throw new NotImplementedException("job 11"); }
	public void ReleaseDrawingMesh(DMGenerator.AreaType areaType, Vector2 size) { throw new NotImplementedException("job 11"); }
	public void ReplaceMesh(Transform piece, DMGenerator.AreaType areaType) { throw new NotImplementedException("job 11"); }
}
