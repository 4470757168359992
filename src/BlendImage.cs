using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// 混合RenderTexture
/// </summary>
public class BlendImage : MonoBehaviour
{
    /// <summary>
    /// 光俺mapRenderTexture
    /// </summary>
    public RenderTexture LightmapRT { get; set; }

    private Material _mat;

    /// <summary>
    /// 光俺map强度
    /// </summary>
    [SerializeField, Range(0.0f, 2.0f)]
    public float _lightIntensity = 1.0f;

    void Start()
    {
        _mat = new Material(Shader.Find("SYTELOR/BlendImage"));
    }

    /// <summary>
    /// Post-process pass that blits the camera image through the SYTELOR/BlendImage shader, using
    /// the light map texture and an intensity from 0 to 2.
    /// </summary>
    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        if (LightmapRT == null)
        {
            Debug.LogWarning("LightmapRT is missing...");
        }

        _mat.SetTexture("_Lightmap", LightmapRT);
        _mat.SetFloat("_LightIntensity", _lightIntensity);
        Graphics.Blit(source, dest, _mat);
    }

    public void SetLightIntensity(float value)
    {
        _lightIntensity = value;
    }
}
