/*
 * Shows a title, body text and one button; the click clears the static last, runs the callback and
 * destroys the popup.
 */
using System;
using UnityEngine;

public class TitleContentBtn : MonoBehaviour
{
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _content;

    [SerializeField]
    private UILabel _confirm;

    private static GameObject _last;

    public void Set(string title, string content, string confirm, System.Action confirmEvent)
    {
        _last = gameObject;
        this._title.text = title;
        this._content.text = content;
        this._confirm.text = confirm;
        // Added with +=, but each instance gets one Set, because ShowTitleContentBtn always
        // creates a new popup.
        UIEventListener.Get(_confirm.gameObject).onClick += g =>
        {
            if (null == gameObject)
            {
                return;
            }
            _last = null;
            if (confirmEvent != null)
            {
                confirmEvent();
            }
            GameObject.Destroy(gameObject);
        };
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
