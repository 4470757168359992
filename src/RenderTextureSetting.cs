/*
 * Gives this camera a render texture sized to the main camera. The same texture goes to the parent
 * BlendImage as its light map, so what this camera renders is blended into the main image. Refresh
 * can be called again to rebuild it at a new size.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class RenderTextureSetting : MonoBehaviour {

    Camera _camera;
    BlendImage _blendImage;

    void Start() {
        _camera = GetComponent<Camera>();
        if (_camera == null) {
            Debug.LogError("Missing \"Camera\" component...");
            return;
        }

        _blendImage = GetComponentInParent<BlendImage>();
        if (_blendImage == null) {
            Debug.LogError("Not found \"BlendImage\" component...");
            return;
        }

        Refresh();
    }
    public void Refresh(int width, int height) {
        if (_camera.targetTexture != null) {
            _camera.targetTexture.Release();
            _camera.targetTexture = null;
        }

        // The previous light map is released and destroyed before the replacement is created.
        if (_blendImage.LightmapRT != null) {
            _blendImage.LightmapRT.Release();
            Destroy(_blendImage.LightmapRT);
            _blendImage.LightmapRT = null;
        }

        // Depth 0 creates the texture without a depth buffer.
        RenderTexture rt = new RenderTexture(width, height, 0);

        _camera.targetTexture = rt;
        _blendImage.LightmapRT = rt;
    }
    /// <summary>
    /// 更新渲染贴图尺寸
    /// </summary>
    public void Refresh() {
        Refresh(Camera.main.pixelWidth, Camera.main.pixelHeight);
    }

}
