/*
 * When the component is added or reset in the editor, writes each vertex's x and y into UV channel
 * 0 of the mesh filter's shared mesh, then logs every resulting UV.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Demo from http://docs.unity3d.com/ScriptReference/Mesh-uv.html
/// </summary>
[ExecuteInEditMode, RequireComponent(typeof(MeshFilter))]
public class PositionAsUV : MonoBehaviour
{

    MeshFilter _meshFilter;

    void Reset()
    {
        _meshFilter = GetComponent<MeshFilter>();
        if (_meshFilter != null)
        {
            Mesh mesh = _meshFilter.sharedMesh;
            if (mesh == null)
            {
                return;
            }
            Vector3[] vertices = mesh.vertices;
            List<Vector2> uvs = new List<Vector2>();

            for (int i = 0; i < vertices.Length; ++i)
            {
                Vector3 v = vertices[i];
                uvs.Add(new Vector2(v.x, v.y));
            }

            // This edits the shared mesh, so every object using that mesh sees the new UVs; a
            // vertex at (0.5, -1, 2) gets UV (0.5, -1).
            mesh.SetUVs(0, uvs);
        }
        else
        {
            Debug.LogError("Missing <MeshFilter> component...");
        }

        foreach(var uv in _meshFilter.sharedMesh.uv)
        {
            Debug.Log(uv);
        }
    }
}
