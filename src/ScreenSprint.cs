/*
 * Shows a full-screen image of a screenshot or a given texture, and registers itself as the static
 * instance while alive. Show activates it at full alpha. Hide plays the tween from its start, and
 * when the tween finishes, _Close hides the view, swaps in UIManager.defauleGray, frees memory and
 * runs closeAction. _Close does this only if no Show came in since.
 */
using System;
using UnityEngine;
using com.sytelor;

public class ScreenSprint : MonoBehaviour
{
    public static ScreenSprint instance;
    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private TweenAlpha _tween;

    private GameObject _obj;
    private bool _isShow;

    public System.Action closeAction;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        // Start must run before Show or Close, because they use the cached _obj.
        _obj = gameObject;
        EventDelegate.Add(_tween.onFinished, _Close);
        _obj.SetActive(false);
    }


    public void Show(System.Action callBack)
    {
        _isShow = true;
        // The image arrives in the callback, which activates the view and then runs callBack; a
        // null image is only logged and is still assigned.
        ScreenshotUtility.CaptureScreen(image =>
        {
            if (null == image)
            {
                Debug.Log("截图为空");
            }
            else
            {
                Debug.Log("有截图");
            }
            _obj.SetActive(true);
            _image.alpha = 1;
            Debug.Log("设置截图");
            _image.mainTexture = image;
            if (callBack != null)
            {
                callBack();
            }
        }, false);
    }

    public void Show(Texture2D image)
    {
        _isShow = true;
        _obj.SetActive(true);
        _image.alpha = 1;
        _image.mainTexture = image;
    }

    public void Hide(System.Action callBack)
    {
        _isShow = false;
        _tween.ResetToBeginning();
        _tween.Play(true);
        closeAction = callBack;
    }

    /// <summary>
    /// Keeps any closeAction set by an earlier Hide(callBack), so that action runs again when this
    /// tween finishes.
    /// </summary>
    public void Hide()
    {
        _isShow = false;
        _tween.ResetToBeginning();
        _tween.Play(true);
    }

    public void Close()
    {
        _obj.SetActive(false);
    }

    private void _Close()
    {
        if (!_isShow)
        {
            _obj.SetActive(false);
            _image.mainTexture = UIManager.defauleGray;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
            if (closeAction != null)
            {
                closeAction();
            }
        }
    }

}
