/*
 * Lets the player pinch-zoom the floor plan between its scale at enable time and twice that, and
 * drag it sideways within a border that grows with the zoom. A double-click toggles between those
 * two scales. Update applies the pinch each frame and, when zooming out, pulls the plan back
 * toward the center. _Drag recomputes its border only after _isScaleChanged reports a new scale.
 */
using com.sytelor;
using UnityEngine;
/// <summary>
/// 户型图的放大与缩小
/// </summary>
public class HouseMapZoom : MonoBehaviour {
    [SerializeField]
    private Transform _root;
    [SerializeField]
    private GameObject _bg;
    private Vector3 _startScale = Vector3.one;
    private float _maxSize = 2f;
    private bool _isScaleChanged;
    private float _borderMost;

    private void OnEnable()
    {
        // The scale at enable time is the minimum and double it is the maximum, e.g. 0.8 gives
        // 1.6.
        _startScale = _root.localScale;
        _maxSize = _startScale.x * 2f;
        _root.localPosition = Vector3.zero;
    }
	void Start () {
        UIEventListener.Get(_bg).onDrag += _Drag;
        UIEventListener.Get(_bg).onDoubleClick += _Rest;
    }
	
	// Update is called once per frame
	void Update () {
        if (!TouchManager.HasScale)
        {
            return;
        }
        float pinch = TouchManager.PinchScale;

        if (pinch == 0f)
        {
            return;
        }
        Vector3 s = _root.localScale;
        s += Vector3.one * pinch;
        if (s.x < _startScale.x)
        {
            s = _startScale;
        }
        else if (s.x >= _maxSize)
        {
            s = Vector3.one * _maxSize;
        }
        _root.localScale = s;
        _isScaleChanged = true;
        if (pinch < 0)
        {
            float x = _root.localPosition.x;
            if (x == 0) return;
            //反方向
            if (x < 0)
            {
                // Worked example: at scale 0.7 and x = -200, the sum is 504 - 200 - 562.5 =
                // -258.5, so the plan moves right by half of 258.5, which is 129.25.
                float overhang = _root.localScale.x * 1440f * 0.5f + x - (1125f / 2f);
                if (overhang < 0f)
                {
                    //自行向零点滑动
                    _root.localPosition += Vector3.Lerp(Vector3.zero, new Vector3(-overhang, 0), 0.5f);
                }

                float extraScale = _root.localScale.x - _startScale.x;
                // Once the scale is within 0.01 of the minimum, each zoom-out frame halves the
                // plan's distance to the center.
                if (extraScale < 0.01f && extraScale > -0.01f)
                {
                    _root.localPosition = Vector3.Lerp(_root.localPosition, Vector3.zero, 0.5f);
                }

            }
            else
            {
                float overhang = _root.localScale.x * 1440f * 0.5f - x - (1125f / 2f);
                if (overhang < 0f)
                {
                    //自行向零点滑动
                    _root.localPosition += Vector3.Lerp(Vector3.zero, new Vector3(overhang, 0), 0.5f);
                }

                float extraScale = _root.localScale.x - _startScale.x;
                if (extraScale < 0.01f && extraScale > -0.01f)
                {
                    _root.localPosition = Vector3.Lerp(_root.localPosition, Vector3.zero, 0.5f);
                }

            }
        }

    }



    private void _Drag(GameObject g, Vector2 v2)
    {
        _root.localPosition += Vector3.Slerp(Vector3.zero, new Vector3(v2.x, 0), 0.5f);
        if (v2.x < 0f)
        {
            if (_isScaleChanged)
            {
                // The border is 720 per unit of extra scale: going from a start scale of 1 to a
                // scale of 2 gives a border of ±720.
                _borderMost = (_root.localScale.x - _startScale.x) * 720f;
                _isScaleChanged = false;
            }
            if (_root.localPosition.x < -_borderMost)
            {
                _root.localPosition = Vector3.Slerp(_root.localPosition, new Vector3(-_borderMost, _root.localPosition.y, 0), 0.5f);
            }
        }
        else if (v2.x > 0f)
        {
            if (_isScaleChanged)
            {
                _borderMost = (_root.localScale.x - _startScale.x) * 720f;
                _isScaleChanged = false;
            }
            if (_root.localPosition.x >= _borderMost)
            {
                _root.localPosition = Vector3.Slerp(_root.localPosition, new Vector3(_borderMost, _root.localPosition.y, 0), 0.5f);
            }
        }

    }

    private void _Rest(GameObject g)
    {
        _root.localPosition = Vector3.zero;
        // From the start scale a double-click zooms to twice that scale; from any other scale it
        // returns to the start scale.
        if (_root.localScale.x != _startScale.x)
        {
            _root.localScale = _startScale;
        }
        else
        {
            _root.localScale = _startScale * 2f;
        }
        // Makes the next drag recompute its border for the new scale.
        _isScaleChanged = true;
    }

}
