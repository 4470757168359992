/*
 * Binds a slider to ShaderUtility.GlobalReflection. Enabling the panel or calling ValueSet pulls
 * the global into the slider, and slider changes push the value back.
 */
using UnityEngine;
using com.sytelor;

public class ReflexPanel : MonoBehaviour
{
    public static ReflexPanel _instance;

    [SerializeField]
    private UISlider _slider;

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Start runs after the first OnEnable, so the first ValueSet happens before this handler is
    /// attached.
    /// </summary>
    void Start () {
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }

    void OnEnable()
    {
        ValueSet();
    }
    public void ValueSet()
    {
        _slider.value = ShaderUtility.GlobalReflection;
    }

    private void _ChangeSliderValue()
    {
        ShaderUtility.GlobalReflection = _slider.value;
    }
}
