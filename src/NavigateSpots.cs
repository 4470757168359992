/*
 * Shows a hotspot item as a clickable marker with its own static current and clickDel, so
 * navigation clicks reach a separate handler. InfoSet stores the item and writes its name into the
 * label, and the three-argument form places the marker at a world point expressed in the parent's
 * local space. OnDestroy drops current only when it still refers to this marker.
 */
using com.sytelor;
using System;
using UnityEngine;
using UnityEngine.UI;


public class NavigateSpots : MonoBehaviour
{
    public static NavigateSpots current;
    public static Action<HotSpotListItem> clickDel;

    /// <summary>
    /// Serialized, so an item can be set in the Inspector; OnClick passes whatever is stored here
    /// to clickDel, whether or not InfoSet ran.
    /// </summary>
    [SerializeField]
    private HotSpotListItem _mModel;
    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private TweenScale _textTween;

    public HotSpotListItem model
    {
        get
        {
            return _mModel;
        }
    }

    Transform _trans;
    Transform trans
    {
        get
        {
            if (null == _trans)
            {
                _trans = transform;
            }
            return _trans;
        }
        set
        {
            _trans = value;
        }
    }
    GameObject _mObj;
    public GameObject obj
    {
        get
        {
            if (null == _mObj)
            {
                _mObj = gameObject;
            }
            return _mObj;
        }
    }

    private void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    private void OnClick()
    {
        current = this;
        if (clickDel != null)
        {
            clickDel(_mModel);
        }
    }

    public void InfoSet(HotSpotListItem model, Transform parent, Vector3 pos)
    {
        InfoSet(model);
        trans.localPosition = parent.InverseTransformPoint(pos);
    }

    public void InfoSet(HotSpotListItem model)
    {
        _mModel = model;
        _name.text = model.name;
    }
}
