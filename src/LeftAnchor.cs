/*
 * Shifts a left-side widget once: RestAnchor fixes its left and right anchor offsets, then aims
 * the tween from the widget's current local position to a spot further right.
 */
using UnityEngine;

public class LeftAnchor : MonoBehaviour {

    public static LeftAnchor instance;

    [SerializeField]
    TweenPosition _tween;

    private Transform _mTrans;
    private UIWidget _mAnchor;
    private bool _isStart;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    private Transform _trans
    {
        get
        {
            if (null == _mTrans)
            {
                _mTrans = _tween.transform;
            }
            return _mTrans;
        }
    }

    private UIWidget _anchor
    {
        get
        {
            if (null == _mAnchor)
            {
                _mAnchor = _trans.GetComponent<UIWidget>();
            }
            return _mAnchor;
        }
    }

    /// <summary>
    /// Guarded by _isStart, so only the first call re-anchors and later calls return at once.
    /// </summary>
    public void RestAnchor()
    {
        if (_isStart)
        {
            return;
        }
        _isStart = true;
        _anchor.leftAnchor.absolute = -205;
        _anchor.rightAnchor.absolute = -5;
        _anchor.ResetAnchors();
        _SetAnchor();
    }

    private void _SetAnchor()
    {
        Debug.Log("invoke " + transform.localPosition);
        Vector3 from = _trans.localPosition;
        _tween.from = from;
        // The target x is the current x plus 226 plus UIManager.LeftSpace. With x = -300 and
        // LeftSpace = 20 it ends at -54, keeping y and setting z to 0.
        _tween.to = new Vector3(from.x + 226 + UIManager.LeftSpace, from.y, 0);
    }
}
