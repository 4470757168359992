/*
 * On start, also in edit mode, sets scene ambient lighting to flat white.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class RenderSettingNew : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        RenderSettings.ambientMode = AmbientMode.Flat;
        RenderSettings.ambientLight = Color.white;
    }
}
