/*
 * Menu buttons register in a shared static list from Start until OnDestroy, and one static
 * reference holds the button that is currently highlighted. Clicking a button or calling SelectUI
 * unhighlights the previous button, highlights this one and records it. InfoSet rebinds a button
 * to a new label and callback, shows it, and drops its highlight if it had one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class SceneMainMenuBtn : MonoBehaviour
{
    public static List<SceneMainMenuBtn> list = new List<SceneMainMenuBtn>();
    private Action<string> _clickEvent = null;

    [SerializeField] private UILabel _name = null;
    [SerializeField] private GameObject _select = null;

    /// <summary>
    /// RestLast clears this reference, and InfoSet and OnDestroy clear it when it points at their
    /// own button.
    /// </summary>
    private static SceneMainMenuBtn _last = null;

    private GameObject _mObj = null;
    private GameObject _obj
    {
        get   {
            if (null == _mObj)
            {
                _mObj = gameObject;
            }
            return _mObj;
        }
    }

    /// <summary>
    /// Starts true, so the first Show call does nothing.
    /// </summary>
    private bool _isShow = true;
    
    void Start()
    {
        list.Add(this);
    }

    void OnClick()
    {
        if(null!=_last)
        {
            _last._Rest();
        }
        _Select();
        _last = this;

        // The callback gets the label text, including any line breaks that _SetName added.
        if(null != _clickEvent) { _clickEvent(_name.text); }
    }

    /// <summary>
    /// Info && Active
    /// </summary>
    public void InfoSet(string name,Action<string> clickEvent)
    {
        _SetName(name);
        Show();
        _clickEvent = clickEvent;
        if (this == _last && _last!=null)
        {
            _last._Rest();
            _last = null;
        }
    }

    public void SetName(string str)
    {
        _SetName(str);
    }

    private void _SetName(string n)
    {
        // Two-character names are stacked vertically: "AB" becomes "A", two newlines, then "B".
        if (n.Length == 2)
        {
            n = n[0] + "\n\n" + n[1];
        }
        _name.text = n;
    }
    public void SelectUI()
    {
        if (null != _last)
        {
            _last._Rest();
        }   
        _Select();
        _last = this;
    }

    void _Select()
    {
        _name.color = UIManager.Select;       
        _select.SetActive(true);
    }

    public static void RestLast()
    {
        if (null != _last)
        {
            _last._Rest();
            _last = null;
        }
    }
    void _Rest()
    {
        _name.color = UIManager.Color47;
        _select.SetActive(false);
    }


    /// <summary>
    /// 隐藏与显示
    /// </summary>
    public void Show()
    {
        // The flag skips SetActive when the state would not change.
        if (_isShow) { return; }
        _isShow = true;
        _obj.SetActive(true);
    }

    public void Hide()
    {
        if (!_isShow) { return; }
        _isShow = false;
        _obj.SetActive(false);
    }

    void OnDestroy()
    {
        if (_last == this) _last = null;
        list.Remove(this);
    }

}
