/*
 * Shows a timed banner with a logo sprite and a line of text, tinting both logo sprites with one
 * color, then runs the callback and destroys itself after the given seconds. The static _last
 * holds the newest banner so DestroyObj can remove it early; a timed destroy clears _last only if
 * it still points to this banner.
 */
using System;
using UnityEngine;
using com.sytelor;

public class LogoContent : MonoBehaviour {

    [SerializeField] private UILabel _content;
    [SerializeField] private UISprite _logo1;
    [SerializeField] private UISprite _logo2;

    private System.Action _callback;
    private static GameObject _last;

    public void Set(string content, string spName, Color32 color, float time, System.Action callback) {
        _last = gameObject;
        _content.text = content;
        _logo1.spriteName = spName;
        _logo1.MakePixelPerfect();
        _logo1.color = color;
        _logo2.color = color;
        _callback = callback;

        _Destroy(time);
    }

    private void _Destroy(float time) {
        Invoke("_Incoke", time);
    }

    private void _Incoke() {
        if (null == gameObject) return;
        if (_callback != null) _callback();
        if (_last == gameObject) _last = null;
        Destroy(gameObject);
    }

    public static void DestroyObj() {
        if (null != _last) {
            Destroy(_last);
            _last = null;
        }
    }

}
