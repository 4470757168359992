/*
 * Runs the panorama preview screen that a tile shows after opening a panorama, with a back button,
 * a QR code panel and a save-to-album button. The opener calls InfoSet to say whether a local
 * model is attached. With no local model, the QR actions use UIManager.CurrentPanorama directly.
 * With one, they first upload it or find its cloud copy and make that the current panorama. Back
 * runs the opener's backEvent when set, or else returns to the main view, and in both cases
 * deletes this view.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
    public class FullShotPreviewView : MonoBehaviour
    {

        /// <summary>
        /// Points at the live view from Awake until OnDestroy. Openers use it right after showing
        /// the view.
        /// </summary>
        public static FullShotPreviewView instance;

        /// <summary>
        /// Assigned by whoever opened the preview. When it is null, back goes to the main view.
        /// </summary>
        public Action backEvent;

        [SerializeField] private GameObject _back;
        [SerializeField] private GameObject _showQrCode;
        [SerializeField] private GameObject _saveQrCode;
        [SerializeField] private UITexture _qrCode;
        [SerializeField] private ShowHideTween _openQrcode;

        private LocalPanoramaModel _localModel;
        bool _isPreview;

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
            UIEventListener.Get(_back).onClick += _OnBack;
            UIEventListener.Get(_showQrCode).onClick += _OnOpenQrcode;
            UIEventListener.Get(_saveQrCode).onClick += _OnSave;
            // Tapping the QR panel's foreground hides the panel without firing its callback.
            _openQrcode.onFgEvent = _openQrcode.HideWithoutCallback;
        }

        public void InfoSet(LocalPanoramaModel localModel,bool isPreview)
        {
            _localModel = localModel;
            _isPreview = isPreview;
        }

        private void _OnBack(GameObject g)
        {
            if (null == backEvent)
            {
                ViewManager.Show(ViewName.MainView);
                ViewManager.Delete(ViewName.FullShotPreview);
            }
            else
            {
                // The opener's handler runs before the view is deleted, so it can still restore
                // the list view.
                backEvent();
                ViewManager.Delete(ViewName.FullShotPreview);
            }
        }

        private void _OnOpenQrcode(GameObject g)
        {
            // With no local model the panorama is already in the cloud, so the QR code can be
            // shown at once if a current panorama is set.
            if (null == _localModel)
            {
                if (null != UIManager.CurrentPanorama)
                {
                    _openQrcode.Show();
                    StartCoroutine(_SetQRCode());
                }
                else
                {
                    Debug.Log("全景数据有错");
                }
            }
            else
            {
                // A local panorama needs a cloud copy first. The QR panel opens only if
                // _SubmitLocalPano reports success.
                PopupManager.ShowLoading("正在上传全景，请稍候……", false, -15f);
                _SubmitLocalPano((b)=> 
                {
                    Loading.Close();
                    if (b)
                    {
                        _openQrcode.Show();
                        StartCoroutine(_SetQRCode());
                    }
                    else
                    {
                        PopupManager.ShowTitleBtn("全景上传失败，请确认您的网络是否正常！", "我知道了");
                    }
                });
            }
        }

        private System.Collections.IEnumerator _SetQRCode()
        {
            // Waits 0.2 seconds before clearing the cached texture and requesting the QR image.
            yield return new WaitForSeconds(0.2f);
            // Clears the cache first, so a save made during the request fetches its own QR image
            // rather than reusing an older one.
            _qrCodeTex = null;
            if (null == UIManager.CurrentPanorama)
            {
                PopupManager.ShowTitleBtn("全景数据不存在请重新生成", "知道了");
                yield break;
            }
            UIManager.CurrentPanorama.GetQRImage((tex) =>
            {
                if (null != tex)
                {
                    _qrCode.mainTexture = tex;
                    _qrCodeTex = tex;
                }
                else
                {
                    // When no image is returned, the panel shows the default gray texture and the
                    // cache stays empty.
                    _qrCode.mainTexture = UIManager.defauleGray;
                }
                StopCoroutine("_SetQRCode");
            });
        }

        /// <summary>
        /// Holds the last QR texture fetched for the current panorama. When it is null, _SaveQrcode
        /// requests the image again.
        /// </summary>
        Texture2D _qrCodeTex;
        private void _OnSave(GameObject g)
        {
            if (null == _localModel)
            {
                if (null != UIManager.CurrentPanorama)
                {
                    _SaveQrcode();
                }
                else
                {
                    Debug.Log("全景数据有错");
                }
            }
            else
            {
                PopupManager.ShowLoading("正在上传全景，请稍候……", false, -15f);
                _SubmitLocalPano((b) =>
                {
                    Loading.Close();
                    if (b)
                    {
                        _SaveQrcode();
                    }
                    else
                    {
                        PopupManager.ShowTitleBtn("全景上传失败，请确认您的网络是否正常！", "我知道了");
                    }
                });
            }
        }

        void _SaveQrcode()
        {
            // With a cached texture, the user confirms before saving. Without one, the image is
            // fetched and saved straight away, or a failure notice is shown if none comes back.
            if (null != _qrCodeTex)
            {
                PopupManager.ShowTitleBtns("保存二维码到本地相册", "确认", "取消", () => 
                {
                    UIManager.CurrentPanorama.ShareToAlbum(_qrCodeTex);
                    PopupManager.Prompt("保存成功");
                });
            }
            else
            {
                UIManager.CurrentPanorama.GetQRImage((tex) => 
                {
                    if (null == tex)
                    {
                        PopupManager.ShowTitleBtn("二维码保存失败~", "确认");
                        return;
                    }
                    UIManager.CurrentPanorama.ShareToAlbum(tex);
                    PopupManager.Prompt("保存成功");
                });
            }
        }

        private void _SubmitLocalPano(Action<bool> callback)
        {
            PopupManager.ShowLoading("正在上传全景，请稍后……");
            // An already uploaded local model may still be checked against the cloud list by its
            // cloudId.
            if (_localModel.isUploaded)
            {
                // In preview mode the share panel's upload has just made it the current panorama,
                // so the callback fires at once with true and no cloud lookup runs.
                if (_isPreview)
                {
                    if (null != callback)
                    {
                        callback(true);
                    }
                    return;
                }

                //去查询云端是否有该全景
                ModelManager.OnGetPanoramaList((list) => 
                {
                    // Matches the local model's cloudId against the fetched list. A match becomes
                    // the current panorama with no new upload.
                    var result = list.Find((item) => item.id.Equals(_localModel.cloudId));
                    if (null != result)
                    {
                        Loading.Close();
                        UIManager.CurrentPanorama = result;
                        if (null != callback)
                        {
                            callback(result != null);
                        }
                    }
                    else
                    {
                        // With no match, the model is uploaded again, and the returned panorama,
                        // or null, becomes current.
                        _localModel.OnUpload((pano) =>
                        {
                            Loading.Close();
                            UIManager.CurrentPanorama = pano;
                            if (null != callback)
                            {
                                callback(pano != null);
                            }
                        });
                    }
                }, "1", "1", string.Empty, false);
            }
            else
            {
                // A model never uploaded is uploaded now. The callback reports true only when a
                // panorama comes back.
                _localModel.OnUpload((pano) =>
                {
                    Loading.Close();
                    UIManager.CurrentPanorama = pano;
                    if (null != callback)
                    {
                        callback(pano != null);
                    }
                });
            }
        }

    }
}
