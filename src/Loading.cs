/*
 * Controls a loading overlay with a spinning icon and a label, and keeps the newest overlay in a
 * static field so it can be destroyed from anywhere. Set leaves the overlay open until Close or
 * DestroyObj runs, while SetClose schedules its own destruction after a delay and runs the
 * callback just before.
 */
using System;
using UnityEngine;
using com.sytelor;

public class Loading : MonoBehaviour {

    [SerializeField] private UILabel _name;
    [SerializeField] private Rotating _rotating;
    [SerializeField] private TweenAlpha _bgTween;

    private System.Action finishEvent;
    /// <summary>
    /// Overlay that last called Set or SetClose; cleared by Close, DestroyObj, or its own timed
    /// destroy.
    /// </summary>
    private static GameObject _current;

    public void Set(string name = "加载中……", float rotateValue = -15f, bool hideBg = false) {
        _current = gameObject;
        _name.text = name;
        _rotating.rotateValue = rotateValue;
        _rotating.GetComponent<UISprite>().ResetAnchors();

        if (hideBg) _bgTween.gameObject.SetActive(false);
        else {
            _bgTween.GetComponent<UISprite>().ResetAnchors();
            _bgTween.ResetToBeginning();
            _bgTween.Play(true);
        }
    }

    public static void Close() {
        if (null == _current) return;
        Destroy(_current);
        _current = null;
    }

    public void SetClose(string s, float time, Action action) {
        _current = gameObject;
        finishEvent = action;
        if (!string.IsNullOrEmpty(s)) _name.text = s;
        _rotating.GetComponent<UISprite>().ResetAnchors();
        _Destroy(time);
    }

    private void _Destroy(float time) {
        // Invoke finds the method by its name, so renaming _Incoke without changing this string
        // stops the timer from firing.
        Invoke("_Incoke", time);
    }

    private void _Incoke() {
        if (null == gameObject) return;
        if (finishEvent != null) finishEvent();
        Destroy(gameObject);
        if (_current == gameObject) _current = null;
    }

    public static void DestroyObj() {
        if (null != _current) {
            Destroy(_current);
            _current = null;
        }
    }

}
