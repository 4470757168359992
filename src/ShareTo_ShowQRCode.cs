/*
 * Shows a panorama's QR code and offers save, print and preview. Show(Texture2D) opens the panel
 * and stores the texture that save and print use. Save writes the stored texture to the album
 * through UIManager.CurrentPanorama, or fetches a fresh one when none is stored. Preview opens
 * that panorama asset under a progress bar. Cancel and background clicks close the panel and
 * reopen the editing panels and the preview.
 */
using UnityEngine;
using com.sytelor;
using sytelor.ui.tsm;

public class ShareTo_ShowQRCode : MonoBehaviour
{
    public static ShareTo_ShowQRCode instance;
    [Header("显示关闭")]
    [SerializeField]
    private ShowHideTween _showHide;
    [SerializeField]
    private GameObject _cancel;
    [SerializeField]
    private GameObject _bg;
    [Header("二维码图片")]
    [SerializeField]
    private UITexture _qrCode;
    /// <summary>
    /// Null until a texture arrives; meanwhile the label shows the default gray, and printing is
    /// refused.
    /// </summary>
    private Texture2D _qrCodeTex;
    [Header("保存")]
    [SerializeField]
    private GameObject _save;           //保存
    [Header("打印二维码")]
    [SerializeField]
    private GameObject _print;
    [Header("微信")]
    [SerializeField]
    private GameObject _wechat;
    [Header("QQ")]
    [SerializeField]
    private GameObject _qq;
    [Header("预览")]
    [SerializeField]
    private GameObject _preview;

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
        UIEventListener.Get(_save).onClick += _OnSave;
        UIEventListener.Get(_print).onClick += _OnPrint;
        UIEventListener.Get(_wechat).onClick += _OnWechat;
        UIEventListener.Get(_qq).onClick += _OnQQ;
        UIEventListener.Get(_preview).onClick += _OnPreview;
        UIEventListener.Get(_cancel).onClick += _Hide;
        UIEventListener.Get(_bg).onClick += _Hide;
    }

    public void Show(Texture2D qrcode)
    {
        _showHide.Show();
       
        // SceneShare first calls Show with null and later with the real texture, so the panel is
        // already visible when the code arrives.
        _SetQRCode(qrcode);
       
    }

    public void Show()
    {
        _showHide.Show();
    }

    private void _Hide(GameObject g)
    {
        Debug.Log("Hide------------------");
        _Hide();
        ProductPanel.instance.Show();
        RightGroup.instance.Open();
        FunctionGroup.instance.Open();
        Preview.instance.ShowSwitchBtn();
        Preview.instance.Open();
    }
    private void _Hide()
    {
        _showHide.Hide();
    }

    private void _SetQRCode(Texture2D tex)
    {
        _qrCodeTex = tex;
        if (null != tex)
        {
            _qrCode.mainTexture = tex;
        }else
        {
            _qrCode.mainTexture = UIManager.defauleGray;
        }
    }

    private void _OnSave(GameObject g) 
    {

        if (UIManager.CurrentPanorama == null)
        {
            PopupManager.Prompt("全景数据已丢失，再制作一个看看！");
            return;
        }
        if (null != _qrCodeTex)
        {
            UIManager.CurrentPanorama.ShareToAlbum(_qrCodeTex);
            PopupManager.Prompt("图片已保存到本地相册");
        }
        else
        {
            // Without a stored texture, a fresh QR image is requested and saved. No prompt is
            // shown, and the displayed texture is not updated.
            UIManager.CurrentPanorama.GetQRImage((Texture2D tex) =>
            {
                UIManager.CurrentPanorama.ShareToAlbum(tex);
            });
        }
    }

    private void _OnPrint(GameObject g) 
    {
        if (null == _qrCodeTex)
        {
            PopupManager.Prompt("没有生成二维码，不能打印，请重新生成二维码");
            return;
        }
        // Only the panel closes here; the editing panels are not reopened before PrintPanel takes
        // over.
        _Hide();
        PrintPanel.instance.OnShow(_qrCodeTex);
    }

    private void _OnWechat(GameObject g) 
    {
    }

    private void _OnQQ(GameObject g) 
    {
    }

    private void _OnPreview(GameObject g) 
    {
        if (UIManager.CurrentPanorama == null)
        {
            PopupManager.Prompt("全景数据已丢失，再制作一个看看！");
            return;
        }
        // The progress bar is opened before OpenAsset so progress reports update it; backEvent
        // closes the panorama and brings the room view and mesh back on return.
        PopupManager.ProgBar("全景打开中……", () =>
        {
            // Unlike ShareTo's preview, no product list is loaded and FullShotPreviewView.InfoSet
            // is not called before switching views.
            ViewManager.Show(ViewName.FullShotPreview);
            ViewManager.Hide(ViewName.SceneView);
            AppConfig.RoomSceneMeshRoot.gameObject.SetActive(false);
            FullShotPreviewView.instance.backEvent = () =>
               {
                   UIManager.CurrentPanorama.CloseAsset((float f) =>
                   {
                       ViewManager.Show(ViewName.SceneView);
                       AppConfig.RoomSceneMeshRoot.gameObject.SetActive(true);
                   });
               };
        });
        UIManager.CurrentPanorama.OpenAsset((float f) =>
        {
            PopupManager.progressBarValue = f;
        });
    }
}
