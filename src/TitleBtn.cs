/*
 * Shows a one-button dialog that PopupManager reuses through the static last. The confirm click
 * destroys it, clears last and then runs the callback.
 */
using System;
using UnityEngine;

public class TitleBtn : MonoBehaviour
{
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _confirm;

    [SerializeField]
    private GameObject _fg;

    private static TitleBtn _last;

    /// <summary>
    /// Each call replaces the click handler, so a reused popup runs only the latest callback.
    /// </summary>
    public void Set(string title, string confirm, Action confirmEvent, bool openFg = false, bool titleColor = false)
    {
        _last = this;
        _title.text = title;
        // False leaves the current colour, so a white title from an earlier use stays white.
        if (titleColor)
        {
            _title.color = Color.white;
        }
        _confirm.text = confirm;
        _fg.SetActive(openFg);
        UIEventListener.Get(_confirm.gameObject).onClick = g =>
        {
            if (null == gameObject)
            {
                return;
            }
            GameObject.Destroy(gameObject);
            // Clearing _last before the callback lets a ShowTitleBtn call made inside it open a
            // fresh dialog instead of reusing this destroyed one.
            _last = null;
            if (confirmEvent != null)
            {
                confirmEvent();
            }
        };
    }

    public static TitleBtn last
    {
        get { return _last; }
    }

    public static void DestroyObj()
    {
        if (null != _last)
        {
            GameObject.Destroy(_last.gameObject);
            _last = null;
        }
    }
}
