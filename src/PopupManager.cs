/*
 * Opens popups by loading a prefab of the given name from the PopupBox resources folder, placing
 * it under ViewManager.rootTrans, and passing texts, timings and callbacks to the component's Set.
 * TitleBtn, TitleBtns, the prompt, prompt text, progress circle, loading screen and blocking box
 * are reused while a live instance exists. Those instances are held in static fields here or in
 * the popup classes' own last properties. The other kinds create a fresh instance on every call.
 * The null checks use Unity's object equality, so a popup that has destroyed itself reads as null
 * and the next call creates a new one.
 */
using UnityEngine;

public class PopupManager
{
    /// <summary>
    /// _promptText, _progCirc and _lastLoading hold the instance that later calls reuse, while
    /// _progressBar only remembers the newest bar so progressBarValue can reach it.
    /// </summary>
    private static PromptText _promptText;
    private static ProgressBar _progressBar;
    private static Progress _progCirc;
    private static Loading _lastLoading;
    /// <summary>
    /// 提示框
    /// </summary>
    public static Prompt _prompt = null;

    /// <summary>
    /// 显示 标题+确定按钮
    /// </summary>
    public static void ShowTitleBtn(string title, string confirm = "确认", System.Action confirmEvent = null, float zoomValue = 1, Transform parent = null, bool openFg = true, bool titleColor = false)
    {
        // Reuses the open TitleBtn if any, so Set runs again on it and replaces its click handler.
        var promptFrame = TitleBtn.last;
        if (null == promptFrame)
        {
            promptFrame = _Inst("TitleBtn", zoomValue).GetComponent<TitleBtn>();
        }
        promptFrame.Set(title, confirm, confirmEvent, openFg, titleColor);
    }

    /// <summary>
    /// 显示 标题+确定按钮+取消
    /// </summary>
    public static void ShowTitleBtns(string title, string confirm = "我已确认", string cancel = "取消", System.Action confirmEvent = null, System.Action cancelEvent = null, float zoomValue = 1, Transform parent = null)
    {
        TitleBtns promptFrame;
        // Reuses the open dialog instead of stacking a second one, so only the newest confirm and
        // cancel actions stay attached.
        if (null == TitleBtns.last)
        {
            promptFrame = _Inst("TitleBtns", zoomValue).GetComponent<TitleBtns>();
        }
        else
        {
            promptFrame = TitleBtns.last;
        }
        promptFrame.Set(title, confirm, cancel, confirmEvent, cancelEvent);
    }

    /// <summary>
    /// 显示 标题+内容+确定按钮
    /// </summary>
    public static void ShowTitleContentBtn(string title, string content, string confirm = "确定", System.Action action = null, float zoomValue = 1, Transform parent = null)
    {
        // A new popup is made on every call, so several can be open at once, but only the latest
        // is tracked for DestroyAll.
        var trans = _Inst("TitleContentBtn", zoomValue);
        var promptFrame = trans.GetComponent<TitleContentBtn>();
        promptFrame.Set(title, content, confirm, action);
    }

    /// <summary>
    /// 显示 标题+内容+确定按钮+取消
    /// </summary>
    public static void ShowTitleContentBtns(string title, string content, string confirm = "好", string cancel = "取消", System.Action confirmEvent = null, System.Action cancelEvent = null, float zoomValue = 1, Transform parent = null)
    {
        var trans = _Inst("TitleContentBtns", zoomValue);
        var promptFrame = trans.GetComponent<TitleContentBtns>();
        promptFrame.Set(title, content, confirm, cancel, confirmEvent, cancelEvent);
    }

    public static void ShowTitleInputContentBtns(string title, string content, string confirm = "好", string cancel = "取消", System.Action<string> confirmEvent = null, System.Action cancelEvent = null, float zoomValue = 1, System.Action<UIInput> setInput = null, Transform parent = null)
    {
        // Uses the same prefab as ShowTitleContentBtns, but the Action<string> confirm selects the
        // overload that keeps the input child and hands the content text to confirmEvent.
        var trans = _Inst("TitleContentBtns", zoomValue);
        var promptFrame = trans.GetComponent<TitleContentBtns>();
        promptFrame.Set(title, content, confirm, cancel, confirmEvent, cancelEvent, setInput);
    }

    /// <summary>
    /// 显示 标题+带Icon内容+确定按钮+取消
    /// </summary>
    public static void ShowTitleIconContentBtns(string title, string content, string confirm = "好", string cancel = "取消", System.Action confirmEvent = null, System.Action cancelEvent = null, float zoomValue = 1, Transform parent = null)
    {
        var trans = _Inst("TitleIconContentBtns", zoomValue);
        var promptFrame = trans.GetComponent<TitleIconContentBtns>();
        promptFrame.Set(title, content, confirm, cancel, confirmEvent, cancelEvent);
    }

    /// <summary>
    /// ShowLogoContent passes the member's name, such as "Icon_Success", as a string, so renaming a
    /// member changes what LogoContent receives.
    /// </summary>
    public enum IconName : int
    {
        Icon_Success,
        Icon_Wrong,
    }

    /// <summary>
    /// 显示logo与文字提示
    /// </summary>
    public static void ShowLogoContent(string content, IconName name, Color32 spColor, float time = 2, System.Action callback = null, float zoomValue = 1, Transform parent = null)
    {
        var trans = _Inst("LogoContent", zoomValue);
        var promptFrame = trans.GetComponent<LogoContent>();
        promptFrame.Set(content, name.ToString(), spColor, time, callback);
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public static void Prompt(string content, float time = 2, float zoomValue = 1, bool isOpenBox = false, Transform parent = null)
    {
        if (null == _prompt)
        {
            _prompt = _Inst("Prompt", zoomValue).GetComponent<Prompt>();
        }
        else
        {
            // Repeating the text already shown returns early without restarting anything; a
            // different text reuses the box, and any earlier timed destroy stays scheduled.
            if (_prompt.contentText.Equals(content))
            {
                return;
            }
        }
        _prompt.Set(content, time, isOpenBox);
    }

    /// <summary>
    /// 显示描述文字提示
    /// </summary>
    public static void ShowPromText(string content, int fontSize = 32, Color32 c = default(Color32), Vector3 pos = default(Vector3))
    {
        if (null == _promptText)
        {
            _promptText = _Inst("PromptText", 1).GetComponent<PromptText>();
        }
        // A default(Color32) has alpha 0, which PromptText.Set replaces with UIManager.Color47,
        // and the default pos puts the text at the root's origin.
        _promptText.Set(content, fontSize, c);
        _promptText.transform.localPosition = pos;
    }

    public static void DeletePromptText()
    {
        if (null != _promptText)
        {
            _promptText.Delete();
            _promptText = null;
        }
    }

    /// <summary>
    /// Only hides the text and keeps the reference, so the next ShowPromText reactivates the same
    /// object.
    /// </summary>
    public static void ClosePromptText()
    {
        if (null != _promptText)
        {
            _promptText.Close();
        }

    }

    /// <summary>
    /// 显示 进度条
    /// </summary>
    public static void ProgBar(string title, System.Action finishAction, float zoomValue = 1, Transform parent = null)
    {
        // Each call makes a new bar and points _progressBar at it, and Set gets the default finish
        // title and a two-second close delay.
        var promptFrame = _Inst("ProgressBar", zoomValue).GetComponent<ProgressBar>();
        _progressBar = promptFrame;
        promptFrame.Set(title, finishAction);
    }

    /// <summary>
    /// 进度条 0 - 1
    /// </summary>
    public static float progressBarValue
    {
        // ProgBar must have been called first; values run from 0 to 1, and the bar closes itself
        // once a value reaches 0.998.
        set
        {
            _progressBar.value = value;
        }
    }

    /// <summary>
    /// 显示 进度圈
    /// </summary>
    public static void ProgressCircle(string content, string finish = "", float time = 2, float zoomValue = 1, Transform parent = null)
    {
        // Only the first call sets the finish text and close delay; while the circle lives, later
        // calls change just its content.
        if (null == _progCirc)
        {
            _progCirc = _Inst("Progress", zoomValue).GetComponent<Progress>();
            _progCirc.Set(content, finish, time);
        }
        else
        {
            _progCirc.Set(content);
        }
    }

    public static float progCircValue
    {
        set { _progCirc.value = value; }
    }

    public static void CloseProgress()
    {
        // After destroying the circle, unloads assets nothing references and forces a garbage
        // collection.
        if (null != _progCirc)
        {
            GameObject.Destroy(_progCirc.gameObject);
            _progCirc = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

    /// <summary>
    /// 显示 带确认按钮的提示框
    /// </summary>
    public static void ShowImageBtn(string title, Texture2D tex, string btn = "保存到本地相册", System.Action clickEvent = null, float zoomValue = 1, Transform parent = null)
    {
        var promptFrame = _Inst("ShowImage", zoomValue).GetComponent<ShowImage>();
        promptFrame.Set(title, btn, tex, clickEvent);
    }

    /// <summary>
    /// 加载界面
    /// </summary>
    public static void Loading_Ipad(string title = "加载中……", bool hideBg = false, float rotateValue = -15, float zoomValue = 1)
    {

    }

    /// <summary>
    /// 加载界面
    /// </summary>
    public static void ShowLoading(string title = "加载中……", bool hideBg = false, float rotateValue = -15, float zoomValue = 1, Transform parent = null)
    {
        Loading loading;
        if (null == _lastLoading)
        {
            loading = _Inst("Loading", zoomValue).GetComponent<Loading>();
        }
        else
        {
            loading = _lastLoading;
        }
        loading.Set(title, rotateValue, hideBg);
        _lastLoading = loading;
    }

    public static void CloseLoading(string s, float time, System.Action action = null)
    {
        // Does nothing when no loading screen was shown or the last one has been destroyed, and
        // SwitchLoading behaves the same way.
        if (null == _lastLoading)
        {
            return;
        }
        _lastLoading.SetClose(s, time, action);
    }

    public static void SwitchLoading(bool isShow)
    {
        if (null == _lastLoading)
        {
            return;
        }
        _lastLoading.gameObject.SetActive(isShow);
    }

    private static GameObject _box;

    /// <summary>
    /// 显示透明门板-防点击穿透
    /// </summary>
    public static void ShowBox()
    {
        // Creates at most one blocking panel at unit scale; once CloseBox has destroyed it, the
        // null check lets the next call create another.
        if (null == _box)
        {
            _box = _Inst("BoxPanel", 1).gameObject;
        }
    }

    /// <summary>
    /// 关闭门板
    /// </summary>
    public static void CloseBox()
    {
        // _box is not cleared here, because the destroyed object reads as null afterwards. Unused
        // assets are unloaded even when no box existed.
        if (null != _box)
        {
            GameObject.Destroy(_box);
        }
        Resources.UnloadUnusedAssets();
    }

    public static void ShowClipImage(Texture2D tex, System.Action<Texture2D> callback)
    {


    }

    /// <summary>
    /// Returns null when no prefab exists at "PopupBox/" plus name. Assigning parent keeps the
    /// world position, so scale and position are set afterwards: zoomValue 0.8 gives a scale of
    /// (0.8, 0.8, 0.8), centred on the root.
    /// </summary>
    private static Transform _Inst(string name, float zoomValue)
    {
        Transform prefab = Resources.Load<Transform>("PopupBox/" + name);
        if (null == prefab)
        {
            return null;
        }
        var trans = GameObject.Instantiate(prefab);
        trans.parent = ViewManager.rootTrans;
        trans.localScale = Vector3.one * zoomValue;
        trans.localPosition = Vector3.zero;
        return trans;
    }

    /// <summary>
    /// 删除所有Popup
    /// </summary>
    public static void DestroyAll()
    {
        // Each DestroyObj removes only the instance its class last recorded, so earlier copies of
        // multi-instance popups stay open.
        LogoContent.DestroyObj();
        Progress.DestroyObj();
        ProgressBar.DestroyObj();
        PromptText.DestroyObj();
        ShowImage.DestroyObj();
        TitleBtn.DestroyObj();
        TitleBtns.DestroyObj();
        TitleContentBtn.DestroyObj();
        TitleContentBtns.DestroyObj();
        Loading.DestroyObj();
        CloseBox();

    }
}
