/*
 * Shows a title, content and confirm and cancel dialog in two forms. In the input form, the caller
 * may configure the UIInput and confirm receives text. In the plain form, the content's first
 * child is hidden and the callbacks take no arguments. Each button clears the static last, runs
 * its callback and then destroys the popup. last tracks only the latest instance, for DestroyObj.
 */
using System;
using UnityEngine;

public class TitleContentBtns : MonoBehaviour
{
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _content;

    [SerializeField]
    private UILabel _confirm;

    [SerializeField]
    private UILabel _cancel;
    private static GameObject _last;

    public void Set(string title, string content, string confirm, string cancel, System.Action<string> confirmEvent, System.Action cancelEvent, Action<UIInput> setInput)
    {
        _last = gameObject;
        this._title.text = title;
        this._content.text = content;
        this._confirm.text = confirm;
        this._cancel.text = cancel;
        if (setInput != null)
        {
            // GetComponentInChildren returns null when _content holds no UIInput; setInput runs
            // before the handlers are attached.
            setInput(_content.transform.GetComponentInChildren<UIInput>());
        }
        UIEventListener.Get(_confirm.gameObject).onClick += g =>
        {
            if (null == gameObject)
            {
                return;
            }
            _last = null;
            if (confirmEvent != null)
            {
                // Passes the current text of the _content label, not a value read from the UIInput
                // component.
                confirmEvent(this._content.text);
            }
            GameObject.Destroy(gameObject);
        };

        UIEventListener.Get(_cancel.gameObject).onClick += g =>
        {
            if (null == gameObject)
            {
                return;
            }
            _last = null;
            if (cancelEvent != null)
            {
                cancelEvent();
            }
            GameObject.Destroy(gameObject);
        };
    }

    public void Set(string title, string content, string confirm, string cancel, System.Action confirmEvent, System.Action cancelEvent)
    {
        _last = gameObject;
        // Needs _content to have at least one child, which this form hides; the input form leaves
        // that child as the prefab has it.
        _content.transform.GetChild(0).gameObject.SetActive(false);
        this._title.text = title;
        this._content.text = content;
        this._confirm.text = confirm;
        this._cancel.text = cancel;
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

        UIEventListener.Get(_cancel.gameObject).onClick += g =>
        {
            if (null == gameObject)
            {
                return;
            }
            _last = null;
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
