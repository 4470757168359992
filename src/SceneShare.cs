/*
 * Drives the share-type popup and the panorama share flow. Start wires the 2D and 3D buttons, the
 * tween's finish event and the background click. ShowShareType and the 3D button both go to
 * MakeFullView, which checks login and scene support, asks for a title and generates a local
 * panorama with progress. It then opens the save panel or the QR panel. _HideShare and _OnCancel
 * restore different panel sets depending on shareType, which callers set before starting. The
 * static instance is assigned in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;
using sytelor.ui.tsm;

public enum ShareType
{
    save,
    share,
}

public class SceneShare : MonoBehaviour
{
    public static SceneShare instance;
    
    [Header("分享类型")]
    [SerializeField]
    private GameObject _typeRoot;
    [SerializeField]
    private TweenPosition _typeTween;
    [SerializeField]
    private GameObject _share2D;
    [SerializeField]
    private GameObject _share3D;
    [SerializeField]
    private BgShowHide _typeBg;                       //背景
    /// <summary>
    /// Read by HideShareType and _CloseType. While false, HideShareType returns at once, and a
    /// finished tween deactivates the type root.
    /// </summary>
    bool _isShowType = false;                                       //是否已经打开


    public ShareType shareType { get; set; } 
    //------------------------------------------------------

    private void Awake()
    {
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }
    private void Start()
    {
        _AddTypeEvent();
    }

    //------------------------------------------------------
    //注册事件
    private void _AddTypeEvent()
    {
        UIEventListener.Get(_share2D).onClick += _OnShare2D;
        UIEventListener.Get(_share3D).onClick += _OnShare3D;
        // _CloseType runs whenever the tween finishes, in either direction. It deactivates the
        // root only when the popup is marked closed, so finishing an opening play leaves it
        // visible.
        EventDelegate.Add(_typeTween.onFinished, _CloseType);
        _typeBg.clickEvent = _HideShare;
    }
    //通过购买后的 分享类型
    public void ShowShareType()
    {
        MakeFullView();
    }
    //点击隐藏背景
    private void _HideShare()
    {
        HideShareType();
        // save brings back only the preview; share also reopens the product, right and function
        // panels. This is the reverse of _OnCancel.
        if (shareType == ShareType.save)
        {
            Preview.instance.ShowSwitchBtn();
            Preview.instance.Open();
        }
        else
        {
            ProductPanel.instance.Show();
            RightGroup.instance.Open();
            FunctionGroup.instance.Open();
            Preview.instance.ShowSwitchBtn();
        }
       
    }

    //隐藏选择的弹窗
    public void HideShareType()
    {
        if (!_isShowType)
        {
            return;
        }
        _typeBg.Hide();
        _isShowType = false;
        _typeTween.PlayReverse();
    }
    //退出弹窗
    private void _CloseType()
    {
        if (!_isShowType)
        {
            _typeRoot.SetActive(false);
        }
    }

    //------------------------------------------------------
    //2D分享
    private void _OnShare2D(GameObject g)
    {
        ScreenshotUtility.CaptureScreenWithoutUI((Texture2D image) =>
       { 
            // Runs after the screen has been captured without UI; it hides the scene view and the
            // room mesh.
            ViewManager.Hide(ViewName.SceneView);
            AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);
       }, false);
  
    }
    //3D分享
    private void _OnShare3D(GameObject g)
    {
        MakeFullView();
    }

    //------------------------------------------------------
    //string转换为int
    private int _StrToInt(string s)
    {
        int t = 0;
        // Null or unparsable text yields 0: "12" gives 12, and "abc" gives 0.
        return int.TryParse(s, out t) ? t : 0;
    }


    //生成全景视图
    public void MakeFullView()
    {
        // Login and scene support are checked before any dialog opens; a refused share reopens what
        // the share button closed, as cancelling the name dialog does.
        if (!AppConfig.IsLogined)                          //没有登录，不能分享
        {
            PopupManager.Prompt("先登录才能分享哦！");
            _OnCancel();
            return;
        }
        if (!AppConfig.CurrentRoomSceneInstance.IsSupportPanoShare()) {
            PopupManager.Prompt("这个场景不支持分享全景");
            _OnCancel();
            return;
        }
      
        // The title returned by GetPanoTitle prefills the name dialog. CurrentPanorama is cleared
        // first, so code reading it sees null until a new panorama is set.
        UIManager.GetPanoTitle((string str) =>
        {
            UIManager.CurrentPanorama = null;
          
            PopupManager.ShowTitleInputContentBtns("为您的设计取个好听的名字吧", str, "好", "取消"
                , (string title) =>
                {
                    PopupManager.ProgressCircle("3D场景生成中，请稍候……", "生成完成！");
                    // The share-type popup closes once a title is confirmed; from here on the
                    // progress circle shows generation.
                    HideShareType();
                    LocalPanoramaListModel.Add(title, (Texture2D image) => 
                    {
                        ScreenSprint.instance.Show(image);
                    },
                    (float f) => 
                    {
                        PopupManager.progCircValue = f;
                        // Testing >= 0.99 rather than exactly 1 hides the overlay even if the last
                        // report falls just short of 1.
                        if (f >= 0.99f)
                        {
                            ScreenSprint.instance.Hide();
                        }
                    },
                    (LocalPanoramaModel pano) =>
                    {
                        PopupManager.CloseProgress();
                        if (pano == null)               //全景视图创建失败
                        {
                            Debug.Log("生成全景失败");
                            // The overlay is hidden here as well, because the progress threshold
                            // may not have been reached before failure.
                            ScreenSprint.instance.Hide();
                            PopupManager.Prompt("生成全景失败");
                            _OnCancel();
                        }
                        else
                        {
                            // SetLast records the new panorama, which ShareTo later reads through
                            // GetLast for upload and preview.
                            LocalPanoramaModel.SetLast(pano);
                            if (shareType == ShareType.save)           
                            {
                                ShareTo.instance.Show();
                            }
                            else
                            {
                                // share mode opens the QR panel with a null texture, which shows
                                // the default gray. It then uploads through ShareTo._OnSbumit and
                                // shows the QR image once a non-null item returns.
                                ShareTo_ShowQRCode.instance.Show(null);
                                ShareTo.instance._OnSbumit(item => { if (item != null) item.GetQRImage(ShareTo_ShowQRCode.instance.Show); });
                            }
                        }
                    });
                }
                , _OnCancel
                , 1.0f
            );
        }, false);
    }

    // Cancelling the name dialog, or a refused or failed share, restores the panels opposite to _HideShare:
    // save here reopens the editing tools.
    private void _OnCancel()
    {
        HideShareType();
        Debug.Log("shareType: " + shareType);
        if (shareType == ShareType.save)
        {
            SelectSelfRestGroupBtn.Rest(true);
            FunctionGroup.instance.Open();
            RightGroup.instance.Open();
            ProductPanel.instance.Show();
            
            Preview.instance.ShowSwitchBtn();
        }
        else
        {
            Preview.instance.ShowSwitchBtn();
            Preview.instance.Open();
        }
    }
}
