/*
 * Shows a toast message that destroys itself after the given seconds and unloads unused assets;
 * contentText lets PopupManager skip repeats of the text already shown.
 */
using UnityEngine;

public class Prompt : MonoBehaviour
{
    [SerializeField]
    private UILabel _content;

    private string _mText;
    public string contentText
    {
        get { return _mText; }
    }

    public void Set(string s, float time = 2, bool isOpenBox = false)
    {
        _mText = s;
        _content.overflowWidth = (int)UIManager.ScreenWidth - 229;
        _content.text = s;
        int width = _content.width;
        if (width < 300)
        {
            // Pads messages narrower than 300 px with spaces on both sides, one per 32 px of
            // shortfall rounded up: a width of 200 gives ceil(3.125) = 4 spaces each side.
            int len = Mathf.CeilToInt((300 - width) * 0.03125f);
            var padding = new string(' ', len);
            _content.text = padding + s + padding;
        }
        // The background collider is enabled only when isOpenBox is true, so only then do clicks
        // land on the background.
        transform.Find("Background").GetComponent<BoxCollider>().enabled = isOpenBox;
        _Destroy(time);
    }

    private void _Destroy(float time)
    {
        Invoke("_Incoke", time);
    }

    private void _Incoke()
    {
        _mText = string.Empty;
        GameObject.Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
