/*
 * Settings holder for the scene root. It caches the child cameras, the Lightmap and Skybox
 * SkyboxSetting objects under "Box Group", and the BlendImage on "Main Camera". The light
 * intensity setter pushes its value to that BlendImage, and the reflection setter sets a global
 * shader float.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SceneRender : MonoBehaviour {

    [SerializeField, Header("Lightmap Setting")]
    Texture2D _lFront;
    [SerializeField]
    Texture2D _lBack, _lRight, _lLeft, _lUp, _lDown;

    [SerializeField, Header("Skybox Setting")]
    Texture2D _sFront;
    [SerializeField]
    Texture2D _sBack, _sRight, _sLeft, _sUp, _sDown;

    [SerializeField, Header("Camera Setting"), Range(1.0f, 179.0f)]
    float _fov = 90.0f;

    [SerializeField, Header("Global Setting"), Range(0.0f, 2.0f)]
    float _lightIntensity = 1.0f;
    [SerializeField, Range(0.0f, 1.0f)]
    float _reflection = 1.0f;

    [SerializeField, Header("Box Group Setting"), Range(-360.0f, 360.0f)]
    float _yRotation;

    SkyboxSetting _lightmap, _skybox;
    Transform _transform, _boxGroup;
    Camera[] _cameras;
    BlendImage _blendImage;

    /// <summary>
    /// 全局光俺强度
    /// </summary>
    public float GlobalLightIntensity
    {
        get { return _lightIntensity; }
        set
        {
            // BlendImage is looked up on demand, so the setter also works when called before
            // Start; it needs a "Main Camera" child.
            if (_blendImage == null)
            {
                if (_transform == null)
                {
                    _transform = transform;
                }
                _blendImage = _transform.Find("Main Camera").GetComponent<BlendImage>();
            }
            _lightIntensity = value;
            _blendImage.SetLightIntensity(_lightIntensity);
        }
    }

    /// <summary>
    /// 全局反射率
    /// </summary>
    public float GlobalReflection {
        get { return _reflection; }
        set {
            _reflection = value;
            // The global float reaches every shader that reads _GlobalReflection; the inspector
            // limits it to 0 to 1.
            Shader.SetGlobalFloat("_GlobalReflection", _reflection);
        }
    }

    void Start() {
        _transform = transform;

        // Child cameras are collected once, and the search is skipped if the array is already
        // filled.
        if (_cameras == null || _cameras.Length < 1) {
            //Get all cameras
            _cameras = _transform.GetComponentsInChildren<Camera>();
        }

        // Both SkyboxSetting lookups run only while _boxGroup is still unset, and each needs the
        // named child carrying that component.
        if (_boxGroup == null) {
            _boxGroup = _transform.Find("Box Group");
            if (_lightmap == null) {
                _lightmap = _boxGroup.Find("Lightmap").GetComponent<SkyboxSetting>();
            }
            if (_skybox == null) {
                _skybox = _boxGroup.Find("Skybox").GetComponent<SkyboxSetting>();
            }
        }

        if (_blendImage == null) {
            _blendImage = _transform.Find("Main Camera").GetComponent<BlendImage>();
        }
    }
}
