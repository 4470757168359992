/*
 * Full-screen pass that follows its parent's BlendImage: every frame it copies that component's
 * light map and intensity. While NeedUpdate is true it blends the camera image with the light map
 * through the same shader. With NeedUpdate false it passes the image through unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// 混合RenderTexture
/// </summary>
public class BlendImageNew : MonoBehaviour
{
    /// <summary>
    /// 光俺mapRenderTexture
    /// </summary>
    public RenderTexture LightmapRT { get; set; }

    private Material _mat;
    bool needUpdate = true;
    /// <summary>
    /// 光俺map强度
    /// </summary>
    [SerializeField, Range(0.0f, 2.0f)]
    private float _lightIntensity = 1.0f;
    public bool NeedUpdate
    {
        get { return needUpdate; }
        set { needUpdate = value; }
    }
    /// <summary>
    /// _instance holds whichever instance ran Awake last, and a later one replaces it.
    /// </summary>
    public static BlendImageNew _instance;

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        _mat = new Material(Shader.Find("SYTELOR/BlendImage"));
    }
    void Update()
    {
        // Both values come from the parent's BlendImage, so this component keeps no settings of
        // its own between frames.
        _lightIntensity = this.transform.parent.GetComponent<BlendImage>()._lightIntensity;
        LightmapRT = this.transform.parent.GetComponent<BlendImage>().LightmapRT;

    }
    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        if (LightmapRT == null)
        {
            Debug.LogWarning("LightmapRT is missing...");
        }
        if (NeedUpdate)
        {
            _mat.SetTexture("_Lightmap", LightmapRT);
            _mat.SetFloat("_LightIntensity", _lightIntensity);
            Graphics.Blit(source, dest, _mat);
        }
        else
        {
            Graphics.Blit(source, dest);
        }

    }
}
