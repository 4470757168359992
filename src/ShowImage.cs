/*
 * Shows a texture with an optional title and one button; a given click action runs, and then the
 * popup is destroyed.
 */
using System;
using UnityEngine;

public class ShowImage : MonoBehaviour
{
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _btnName;

    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private GameObject _btn;

    private static GameObject _last;
    public void Set(string title, string btn, Texture2D tex, System.Action btnClickEvent)
    {
        _last = gameObject;
        // An empty title hides its label instead of showing blank text.
        if (string.IsNullOrEmpty(title))
        {
            _title.gameObject.SetActive(false);
        }
        else
        {
            this._title.text = title;
        }
        this._btnName.text = btn;
        this._image.mainTexture = tex;
        _image.SetSize(354);
        if (btnClickEvent != null)
        {
            // Handlers are added with +=, so they stack on the button, and with no callback Set
            // attaches no handler.
            UIEventListener.Get(_btn).onClick += g =>
            {
                if (null == gameObject)
                {
                    return;
                }
                _last = null;
                btnClickEvent();
                GameObject.Destroy(gameObject);
            };
        }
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
