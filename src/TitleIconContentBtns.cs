/*
 * Shows a confirm and cancel dialog with an icon placed after the estimated end of the title. Each
 * button runs its callback and then destroys the popup.
 */
using UnityEngine;
using System;

public class TitleIconContentBtns : MonoBehaviour
{
    [SerializeField]
    private UILabel _title;
    [SerializeField]
    private Transform _icon;

    [SerializeField]
    private UILabel _content;

    [SerializeField]
    private UILabel _confirm;

    [SerializeField]
    private UILabel _cancel;

    private static GameObject _last;

    public void Set(string title, string content, string confirm, string cancel, Action confirmEvent, Action cancelEvent)
    {
        _last = gameObject;
        this._title.text = title;
        float size = this._title.fontSize;
        // Estimates where the title ends by giving every character fontSize plus spacingX and
        // wrapping by the label width. For 10 characters at size 30 with spacing 2, that is 320 %
        // 300 = 20, so the icon sits at x 50, y 15. The title must not be null.
        float titleEndX = title.Length * (size + this._title.spacingX) % this._title.width;
        float lineValue = size * 0.5f;
        _icon.localPosition = new Vector3(titleEndX + 30, lineValue, 0);
        this._content.text = content;
        this._confirm.text = confirm;
        this._cancel.text = cancel;
        UIEventListener.Get(_confirm.gameObject).onClick += g =>
        {
            if (null == gameObject)
            {
                return;
            }
            // Clears _last only if it still points here, so closing an older dialog keeps the
            // reference to a newer one.
            if (_last == gameObject) _last = null;
            if (confirmEvent != null)
            {
                confirmEvent();
            }
            GameObject.Destroy(gameObject);
        };

        UIEventListener.Get(_cancel.gameObject).onClick += g =>
        {
            if (null == gameObject)
            {
                return;
            }
            if (_last == gameObject) _last = null;
            if (cancelEvent != null)
            {
                cancelEvent();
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
