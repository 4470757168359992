/*
 * Save, preview and print panel for the most recent panorama. _OnSbumit is the shared upload step.
 * It passes UIManager.CurrentPanorama through when no local panorama exists; otherwise it checks
 * the remaining cloud quota, and for trial accounts it frees the first stored panorama before
 * uploading. _OnSave runs that step, then fetches a QR image under a MyInvoke timeout, saves it to
 * the album and shows it in the QR sub-panel. Preview opens the local panorama asset under a
 * progress bar, and print hands the stored QR texture to PrintPanel.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;
using System;
using sytelor.ui.tsm;



public class ShareTo : MonoBehaviour
{
    public static ShareTo instance;
    /// <summary>
    /// Last QR texture, set by Show(Texture2D) or _SetQrCode; _OnPrint refuses while it is null.
    /// </summary>
    Texture2D _qrcodeTex;
    
    [Header("显示关闭")]
    [SerializeField]
    private ShowHideTween _showHide;
    [SerializeField]
    private GameObject _cancel;
    [SerializeField]
    private GameObject _bg;
    [Header("微信")]
    [SerializeField]
    private GameObject _wechat;
    [Header("QQ")]
    [SerializeField]
    private GameObject _qq;
    [Header("保存")]
    [SerializeField]
    private GameObject _save;
    [SerializeField]
    MyInvoke _myInvoke;
    [Header("预览")]
    [SerializeField]
    private GameObject _preview;
    [SerializeField]
    private ShowHideTween _showHideQrCode;
    [Header("设置二维码图片")]
    [SerializeField]
    private UITexture _qrcode;                                //二维码图片
    [Header("打印按钮")]
    [SerializeField]
    private GameObject _print;




    private void Awake()
    {
        instance = this;
    }
    private void OnDestroy()
    {
        instance = null;
    }
    void Start()
    {

        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_preview).onClick += _OnPreview;
        UIEventListener.Get(_print).onClick += _OnPrint;
        UIEventListener.Get(_cancel).onClick += _Hide;
        UIEventListener.Get(_bg).onClick += _Hide;
    }

    public void Show(Texture2D qrcode)
    {
        _qrcodeTex = qrcode;
        _showHide.Show();
    }

    public void Show (){
        _showHide.Show();
    }

    /// <summary>
    /// Cancel and background clicks also reopen the preview and its switch button. The
    /// parameterless _Hide used by printing only closes the panels.
    /// </summary>
    private void _Hide(GameObject g)
    {
        _Hide();
        Preview.instance.ShowSwitchBtn();
        Preview.instance.Open();
    }
    private void _Hide()
    {
        _showHide.Hide();
        _HideQRCode();
    }

    private void _OnWechat(GameObject g)
    {
    }

    private void _OnQQ(GameObject g) {
    }

    private void _OnSave(GameObject g)
    {
        _OnSbumit((PanoramaListItem pano) =>
        {
            // A null item comes from _OnSbumit when no panorama exists at all, and it has already
            // shown its message.
            if (pano == null)
            {
                return;
            }
            Debug.Log("==============================================");
            PopupManager.ShowLoading("正在获取二维码，请稍后……");
            // The action given to Set closes loading and prompts a timeout; the QR callback calls
            // Stop on the same object before handling its result.
            _myInvoke.Set(() =>
            {
                Loading.Close();
                PopupManager.Prompt("请求超时，请检查您的网络。");
            });

            pano.GetQRImage((Texture2D tex) =>
            {
                _myInvoke.Stop();
                if (null != tex) {
                    Loading.Close();
                    UIManager.CurrentPanorama.ShareToAlbum(tex);
                    _ShowQRCode();
                    _SetQrCode(tex);
                    PopupManager.Prompt("图片已保存到本地相册");
                }else
                {
                    // When the uploaded item returns no texture, the QR image is requested again
                    // from UIManager.CurrentPanorama. A null result there ends with a prompt, and
                    // nothing is saved.
                    UIManager.CurrentPanorama.GetQRImage((Texture2D tex1)=> 
                    {
                        Loading.Close();
                        if (null == tex1)
                        {
                            PopupManager.Prompt("没有二维码，请重新生成！");
                            return;
                        }
                        UIManager.CurrentPanorama.ShareToAlbum(tex1);
                        _ShowQRCode();
                        _SetQrCode(tex1);
                    });
                }
            });
        });
    }

    private void _OnPreview(GameObject g)
    {
        // Preview needs a locally generated panorama; CurrentPanorama alone is not used here.
        if (LocalPanoramaModel.GetLast() == null)
        {
            PopupManager.ShowTitleBtn("全景数据有误，请联系官网人员", "好的", null);
        }
        else
        {
            _PreviewPano();
            // OpenAsset starts right after the progress bar is created and reports into
            // progressBarValue. The bar's callback loads the product list before switching views.
            LocalPanoramaModel.GetLast().OpenAsset((float f) =>
            {
                PopupManager.progressBarValue = f;
            });
        }
    }

    private void _PreviewPano()
    {
        PopupManager.ProgBar("正在打开全景", () =>
        {
            LocalPanoramaModel.GetLast().GetProducts((List<GoodsListItem> list) =>
            {
                ProgressBar.DestroyObj();
                ViewManager.Show(ViewName.FullShotPreview);
                ViewManager.Hide(ViewName.SceneView);
                AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);
                FullShotPreviewView.instance.InfoSet(LocalPanoramaModel.GetLast(), true);
                // Back closes the asset first and switches to the room scene only when CloseAsset
                // reports.
                FullShotPreviewView.instance.backEvent = () => 
                {
                    LocalPanoramaModel.GetLast().CloseAsset((float f) => 
                    {
                        _FullShotToScene();
                    });
                };
            });
        });
    }

    private void _FullShotToScene()
    {
        ViewManager.Show(ViewName.SceneView);
        AppConfig.RoomSceneMeshRoot.gameObject.SetActive(true);
    }

    /// <summary>
    /// The callback gets the uploaded or current item, or null when no panorama exists at all. On a
    /// failed quota request, a full quota or a failed delete, only a dialog is shown and the
    /// callback is not called.
    /// </summary>
    internal void _OnSbumit( Action<PanoramaListItem> callback) 
    {
        //查找本地是否有已生成的全屏图
        if (LocalPanoramaModel.GetLast() == null)
        {
            // With no local panorama, an existing CurrentPanorama is passed through without
            // uploading; a null callback here still ends the method.
            if (UIManager.CurrentPanorama != null)
            {
                if (callback != null)
                {
                    callback(UIManager.CurrentPanorama);
                    return;
                }
            }
            else
            {
                PopupManager.ShowTitleBtn("请先生成一个全景吧", "好的", null);
                if (callback != null)
                {
                    callback(null);
                }
            }
            return;
        }
        Debug.Log("本地全景  ：  " + LocalPanoramaModel.GetLast().isUploaded);
        // An already uploaded local panorama is not uploaded again. The callback gets
        // CurrentPanorama instead, which can be null.
        if (LocalPanoramaModel.GetLast().isUploaded)
        {
            Debug.LogError("全景应该已经上传过了，不应再次上传");
            if (callback != null)
            {
                callback(UIManager.CurrentPanorama);
            }
            return;
        }
       
        PopupManager.ShowLoading("正在获取全景仓位，请稍后……");
        ModelInfo.GetPanoramaCount((KeyValuePair<bool, PanoramaCountResponseModel> kv) =>
        {
            if (kv.Key)
            {
                // remainder is parsed with a 0 fallback: "3" uploads, while "0", an empty string
                // or unparsable text falls through to the full-quota branches.
                if (_StrToInt(kv.Value.remainder) > 0)
                {
                    PopupManager.ShowLoading("正在上传全景到云端，请稍后……");
                    //有剩余上传额度 就上传
                    LocalPanoramaModel.GetLast().OnUpload((PanoramaListItem item) =>
                    {
                        Loading.Close();
                        if (callback != null)
                        {
                            callback(item);
                        }
                    });
                }
                else if (ModelManager.OnGetAccountType() == AccountType.Tryout)
                {
                    //如果是试用账号，则自动删除全景仓位，无感知
                    ModelManager.OnGetPanoramaList((List<PanoramaListItem> panoramaList) =>
                    {
                        // The first entry of the returned list is deleted by id and the local
                        // panorama is then uploaded. An empty list or a failed delete shows the
                        // quota-full dialog.
                        if (panoramaList != null && panoramaList.Count > 0)
                        {
                            //删除全景仓位第一位
                            ModelInfo.DeletePanorama((KeyValuePair<bool, PanoramaListResponseModel> keyValue) =>
                            {
                                Loading.Close();
                                if (keyValue.Key)
                                {
                                    // Loading is already closed before this upload, unlike the
                                    // direct upload, which closes it on completion.
                                    LocalPanoramaModel.GetLast().OnUpload((PanoramaListItem item) =>
                                    {
                                        if (callback != null)
                                        {
                                            callback(item);
                                        }
                                    });
                                }
                                else
                                {
                                    PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
                                }
                            }, panoramaList[0].id);
                        }
                        else
                        {
                            Loading.Close();
                            PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
                        }
                    },"1","1",string.Empty, false);
                }
                else
                {
                    Loading.Close();
                    PopupManager.ShowTitleBtn("您的全景仓位已满，请到“我的-我的设计“，长按删除部分全景，或者购买仓位", "知道了", null);
                }
            }
            else
            {
                Loading.Close();
                // Without a server message, a default network error is shown.
                string err = string.IsNullOrEmpty(kv.Value.errmsg) ? "获取全景二维码失败，请检查您的网络。" : kv.Value.errmsg;
                PopupManager.ShowTitleBtn(err, "知道了", null);
            }
        },false);
    }


    private int _StrToInt(string s)
    {
        int t = 0;
        return int.TryParse(s, out t) ? t : 0;
    }


    private void _ShowQRCode()
    {
        _showHideQrCode.Show();
    }

    private void _HideQRCode()
    {
        _showHideQrCode.Hide();
    }

    private void _SetQrCode(Texture2D tex)
    {
        // A null texture is stored as null but displayed with UIManager.defauleGray, so printing
        // is refused afterwards.
        _qrcodeTex = tex;
        if (null != tex)
        {
            _qrcode.mainTexture = tex;
        }else
        {
            _qrcode.mainTexture = UIManager.defauleGray;
        }
    }


    private void _OnPrint(GameObject g)
    {
        // 手机 移动平台上 可用。
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            PopupManager.Prompt("打印功能只能在移动设备上使用");
            return;
        }
        if (null == _qrcodeTex)
        {
            PopupManager.Prompt("没有二维码，不可以打印");
            return;
        }

        // Closes through the parameterless _Hide, so the preview is not reopened before PrintPanel
        // shows.
        _Hide();
        PrintPanel.instance.OnShow(_qrcodeTex);
        Debug.Log("点击打印按钮");
    }
}
