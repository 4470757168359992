/*
 * Binds a slider and label to the current mesh's rotation about one axis. On enable it shows the
 * current angle. Each slider change then writes slider value times 360 into that axis and updates
 * the label.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
/// 旋转物体的角度  中间旋转条的脚本
/// </summary>
public class MeshRotatePanel : MonoBehaviour {

    [SerializeField]
    UISlider _slider;
    [SerializeField]
    UILabel _sliderValue;

    void OnEnable() {
        float angle = 0;
        // A local x angle within 5 degrees of 90 or 270 selects the y angle, and any other x
        // selects z; _ChangeSliderValue applies the same test.
        if ((MeshManager.CurMeshObject.transform.localEulerAngles.x < 275 && MeshManager.CurMeshObject.transform.localEulerAngles.x > 265)
            || (MeshManager.CurMeshObject.transform.localEulerAngles.x < 95 && MeshManager.CurMeshObject.transform.localEulerAngles.x > 85)) {
            angle = MeshManager.CurMeshObject.transform.localEulerAngles.y;
        } else {
            angle = MeshManager.CurMeshObject.transform.localEulerAngles.z;
        }
        // The slider runs 0 to 1 for 0 to 360 degrees, so y = 45 gives 0.125 and the label "45".
        _slider.value = angle / 360;
        _sliderValue.text = ((int)angle).ToString();
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }
    void _ChangeSliderValue() {
        if ((MeshManager.CurMeshObject.transform.localEulerAngles.x < 275 && MeshManager.CurMeshObject.transform.localEulerAngles.x > 265)
            || (MeshManager.CurMeshObject.transform.localEulerAngles.x < 95 && MeshManager.CurMeshObject.transform.localEulerAngles.x > 85)) {
            MeshManager.CurMeshObject.transform.localEulerAngles = new Vector3(MeshManager.CurMeshObject.transform.localEulerAngles.x, _slider.value * 360, MeshManager.CurMeshObject.transform.localEulerAngles.z);
        } else {
            MeshManager.CurMeshObject.transform.localEulerAngles = new Vector3(MeshManager.CurMeshObject.transform.localEulerAngles.x, MeshManager.CurMeshObject.transform.localEulerAngles.y, _slider.value * 360);
        }
        _sliderValue.text = ((int)(_slider.value * 360)).ToString();
    }
}
