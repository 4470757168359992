/*
 * Shows a confirm and cancel dialog tracked by the static last so that PopupManager can reuse it.
 * Either button clears last, destroys the dialog and then runs its callback.
 */
using System;
using UnityEngine;

public class TitleBtns : MonoBehaviour
{
    private static TitleBtns _last;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _confirm;

    [SerializeField]
    private UILabel _cancel;

    public static TitleBtns last {
        get { return _last; }
    }

    /// <summary>
    /// TitleBtns is reused by PopupManager, and each Set replaces the handlers of the earlier one.
    /// </summary>
    public void Set(string title, string confirm, string cancel, Action confirmEvent, Action cancelEvent)
    {
        _last = this;
        _title.text = title;
        _confirm.text = confirm;
        _cancel.text = cancel;
        UIEventListener.Get(_confirm.gameObject).onClick = g =>
        {
            // Clearing _last before the callback means a ShowTitleBtns call made inside it builds
            // a new dialog instead of receiving this one.
            _last = null;
            GameObject.Destroy(gameObject);
            if (confirmEvent != null)
            {
                confirmEvent();
            }
        };

        UIEventListener.Get(_cancel.gameObject).onClick = g =>
        {
            if (null == gameObject)
            {
                return;
            }
            _last = null;
            GameObject.Destroy(gameObject);
            if (cancelEvent != null)
            {
                cancelEvent();
            }
        };
    }

    /// <summary>
    /// Removes only the dialog recorded in _last.
    /// </summary>
    public static void DestroyObj()
    {
        if (null != _last)
        {
            GameObject.Destroy(_last.gameObject);
            _last = null;
        }
    }
}
