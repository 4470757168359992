/*
 * Drives a slider and percent label from values between 0 and 1. At 0.998 or more it runs the
 * finish callback, shows the finish title and schedules its own destruction after the set delay.
 * Every value at or above that threshold repeats these steps. The static _last keeps the latest
 * bar for DestroyObj.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _progress;

    [SerializeField]
    private UISlider _slider;

    private System.Action _finishEvent;

    private static GameObject _last;

    public float value
    {
        set
        {
            this._slider.value = value;
            this._progress.text = ((int)(value * 100)).ToString() + "%";
            // With a callback, an empty finish title leaves the title unchanged; without one, the
            // title is overwritten even when empty.
            if (value >= 0.998f)
            {
                if (_finishEvent != null)
                {
                    _finishEvent();
                    _Destroy(_time);
                    if (!string.IsNullOrEmpty(_finishTitle))
                    {
                        this._title.text = _finishTitle;
                    }
                }
                else
                {
                    this._title.text = _finishTitle;
                    this._Destroy(_time);
                }

            }
        }
    }


    private float _time = 2;
    private string _finishTitle = "加载完成";

    public void Set(string s, System.Action finishEvent = null, string finishTitle = "加载完成", float time = 2)
    {
        _last = gameObject;
        this._title.text = s;
        _finishEvent = finishEvent;
        _finishTitle = finishTitle;
        _time = time;
    }

    private void _Destroy(float time)
    {
        if (null == gameObject)
        {
            return;
        }
        // Invoke uses the method name string, so _Incoke must keep its name.
        Invoke("_Incoke", time);
    }

    private void _Incoke()
    {
        if (null == gameObject)
        {
            return;
        }
        _last = null;
        GameObject.Destroy(gameObject);
    }

    public static void DestroyObj()
    {
        if (null != _last)
        {
            GameObject.Destroy(_last);
            _last = null;
        }
    }
}
