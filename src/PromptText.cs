/*
 * Shows a reusable text line whose wrap width follows the screen. Close only hides it, Delete
 * destroys it and frees memory, and DestroyObj removes the last instance through its static
 * reference.
 */
using System;
using UnityEngine;

public class PromptText : MonoBehaviour
{
    [SerializeField]
    private UILabel _text;

    private static GameObject _last;

    public void Set(string content, int fontSize = 32, Color32 c = default(Color32))
    {
        _last = gameObject;
        gameObject.SetActive(true);
        int width = Screen.width;
        // Screens 1300 px or wider cap the width at 1300, while narrower ones lose 300 px, so 1080
        // gives 780.
        if (width >= 1300)
        {
            width = 1300;
        }
        else
        {
            width -= 300;
        }
        _text.width = width;
        _text.text = content;
        _text.fontSize = fontSize;
        // Alpha 0, as in default(Color32), means no colour was given, so UIManager.Color47 is
        // used.
        if (c.a == 0)
        {
            c = UIManager.Color47;
        }
        _text.color = c;
    }

    public void Delete()
    {
        if (null != gameObject)
        {
            _last = null;
            GameObject.Destroy(gameObject);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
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
