/*
 * Keeps a slider and a percentage label in sync with ShaderUtility.GlobalLightIntensity, reading
 * the global when the panel is enabled and writing it back on every slider change.
 */
using UnityEngine;

using com.sytelor;

public class LightPanel : MonoBehaviour {

    [SerializeField]
    private UISlider _slider;

    [SerializeField]
    private UILabel _sliderValue;
    
    void OnEnable()
    {
        float val = ShaderUtility.GlobalLightIntensity;
        _slider.value = val;
        // The cast truncates, so an intensity of 0.756 shows as "75".
        _sliderValue.text = ((int)(val * 100)).ToString();
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }
    /// <summary>
    /// 拖动滚动条改变特效
    /// </summary>
    private void _ChangeSliderValue()
    {
        ShaderUtility.GlobalLightIntensity = _slider.value;
        _sliderValue.text = ((int)(_slider.value * 100)).ToString();
    }
}
