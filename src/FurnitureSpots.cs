/*
 * Displays one hotspot item as a clickable marker. InfoSet stores the item and shows its name, and
 * the three-argument form also places the marker at a world point. A click makes this marker the
 * shared static current and passes its item to the static clickDel handler. OnDestroy clears
 * current only while it still points at this marker.
 */
using System;
using UnityEngine;


public class FurnitureSpots : MonoBehaviour
{
    public static FurnitureSpots current;
    public static Action<com.sytelor.HotSpotListItem> clickDel;



    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private TweenScale _textTween;

    com.sytelor.HotSpotListItem _mModel;

    public com.sytelor.HotSpotListItem model
    {
        get
        {
            return _mModel;
        }
    }

    Transform _trans;
    public Transform trans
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

    public void InfoSet(com.sytelor.HotSpotListItem model, Transform parent, Vector3 pos)
    {
        InfoSet(model);
        // InverseTransformPoint turns pos from world space into parent's local space, and
        // localPosition is relative to the transform's own parent. The result lands at pos only
        // when this marker's transform is a child of parent.
        trans.localPosition = parent.InverseTransformPoint(pos);
    }

    public void InfoSet(com.sytelor.HotSpotListItem model)
    {
        _mModel = model;
        _name.text = model.name;
    }

    /// <summary>
    /// Starts true, so the label counts as open. OpenName does nothing until OnCloseName has played
    /// the tween in reverse, and repeated calls in the same state are ignored.
    /// </summary>
    bool _isOpenName = true;
    public void OpenName()
    {
        if (_isOpenName)
        {
            return;
        }
        _isOpenName = true;
        _textTween.PlayForward();
    }

    public void OnCloseName()
    {
        if (!_isOpenName)
        {
            return;
        }
        _isOpenName = false;
        _textTween.PlayReverse();
    }
}
