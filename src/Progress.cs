/*
 * Shows a progress circle whose fill and percent label follow the value set. Once the value
 * reaches 0.998 it swaps in the finish message and, unless the delay is 100 seconds or more,
 * destroys itself after that delay. The static _last keeps the latest instance for DestroyObj.
 */
using System;
using UnityEngine;

public class Progress : MonoBehaviour
{
    [SerializeField]
    private UILabel _content;

    [SerializeField]
    private UILabel _progressValue;

    [SerializeField]
    private UISprite _progress;

    private static GameObject _last;

    public float value
    {
        set
        {
            this._progress.fillAmount = value;
            // Truncates, so 0.456 shows 45%, and 0.999 shows 99% even though it already counts as
            // finished.
            this._progressValue.text = ((int)(value * 100)).ToString() + "%";
            if (value >= 0.998f)
            {
                if (_time < 100)
                {
                    this._Destroy(_time);
                }
                if (!string.IsNullOrEmpty(_finish))
                {
                    this._content.text = _finish;
                }
            }
        }
    }

    private string _finish = "生成完成";
    private float _time = 2;

    public void Set(string s, string finish = "生成完成", float time = 2)
    {
        _last = gameObject;
        this._content.text = s;
        _finish = finish;
        _time = time;
    }

    public void Set(string content)
    {
        _last = gameObject;
        this._content.text = content;
    }

    private void _Destroy(float time)
    {
        // Invoke finds the method by its name string, so renaming _Incoke stops the timed destroy.
        Invoke("_Incoke", time);
    }

    private void _Incoke()
    {
        if (null != gameObject)
        {
            _last = null;
            GameObject.Destroy(gameObject);
        }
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
