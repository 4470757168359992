/*
 * Drives one tile in a panorama list, bound either to a cloud item or to a local model through one
 * of the two InfoSet overloads. Each overload clears the other source. A click opens the bound
 * panorama in the preview view; for a cloud item not yet downloaded it starts the download
 * instead, and Update then mirrors the progress on the slider until it reaches 0.99. A long press
 * reveals the delete buttons on every live tile at once through the static tile list and static
 * flag, and a later click or drag start hides them. Delete removes the item and asks the list view
 * to rebuild the matching tab.
 */
using System.Collections.Generic;
using System;
using com.sytelor;
using UnityEngine;

namespace sytelor.ui.tsm
{
    public class FullShotImage : MonoBehaviour
    {

        [SerializeField] private UITexture _image;
        [SerializeField] private UILabel _name;
        [SerializeField] private UILabel _date;
        [SerializeField] private UILabel _browse;
        [SerializeField] private UILabel _like;
        [SerializeField] private GameObject _download;
        [SerializeField] private UISlider _progress;
        [SerializeField] private GameObject _delete;

        /// <summary>
        /// After an InfoSet call only one of these two is non-null. _Open and _OnDelete test the
        /// cloud one first.
        /// </summary>
        private LocalPanoramaModel _localModel;
        private PanoramaListItem _cloudModel;

        /// <summary>
        /// True while a cloud download is running. Update polls progress only while it is set.
        /// </summary>
        bool _isDownload;

        void Start()
        {
            UIEventListener.Get(gameObject).onClick += _Open;
            UIEventListener.Get(_delete).onClick += _OnDelete;
            // Starting a drag on the tile leaves delete mode, just as a click does.
            UIEventListener.Get(gameObject).onDragStart += (g)=> { _HideDelete(); };
            // Registers the tile in the shared list so that a long press on any tile can toggle
            // the delete button of all of them.
            _list.Add(this);
        }

        /// <summary>
        /// Shared by every tile. Entries are added in Start and removed in OnDestroy.
        /// </summary>
        static List<FullShotImage> _list = new List<FullShotImage>();

        void OnDestroy()
        {
            if (_list.Count > 0)
            {
                _list.Remove(this);
            }
            // Each destroyed tile asks Unity to unload unreferenced assets and then forces a
            // garbage collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        void Update()
        {
            // Returns at once unless a cloud download has been flagged, so local tiles and
            // finished tiles skip polling.
            if (!_isDownload || null == _cloudModel)
            {
                return;
            }

            float v = _cloudModel.GetDownloadProgress();
            _progress.value = v;

            // At 0.99 or more the download counts as done: polling stops, the dimmed tile color
            // returns to white and the slider is cleared.
            if (v >= 0.99d)
            {
                _isDownload = false;
                _image.color = Color.white;
                _progress.value = 0;
            }
        }

        private void _Open(GameObject g)
        {
            // While the delete buttons are showing, the first click only hides them and opens
            // nothing.
            if (_isShowDelete)
            {
                _HideDelete();
                return;
            }
            if (null != _cloudModel)
            {
                // A cloud item opens only once it is downloaded. Otherwise the click starts the
                // download.
                if (_cloudModel.isDownload())
                {
                    Debug.Log("打开云端全景");
                    PopupManager.ShowLoading("加载中……");
                    // The current panorama is set before opening so that the preview view's QR
                    // code and save actions act on this item.
                    UIManager.CurrentPanorama = _cloudModel;
                    _cloudModel.OpenAsset((f) =>
                    {
                        // The open callback reports progress. The product list is fetched and the
                        // views are switched only once progress reaches 0.99.
                        if (f >= 0.99f)
                        {
                            _cloudModel.GetProducts((prodList) =>
                            {
                                Loading.Close();
                                ViewManager.Show(ViewName.FullShotPreview);
                                ViewManager.Hide(ViewName.FullShotView);
                                if (null != SearchPanel.instance)
                                {
                                    SearchPanel.instance.Hide();
                                }

                                // Passing no local model makes the preview treat this as a cloud
                                // panorama and use the current panorama for its QR actions.
                                FullShotPreviewView.instance.InfoSet(null,false);
                                // The back handler closes the asset. When closing reports 0.99 or
                                // more, it restores the list view and the search panel that was
                                // hidden above.
                                FullShotPreviewView.instance.backEvent = () =>
                                   {
                                       _cloudModel.CloseAsset((ff) =>
                                        {

                                            if (ff >= 0.99f)
                                            {
                                                ViewManager.Show(ViewName.FullShotView);
                                                if (null != SearchPanel.instance)
                                                {
                                                    SearchPanel.instance.Show();
                                                }
                                            }
                                        });
                                   };

                                Debug.Log("打开成功");
                            });
                        }
                    });
                }
                else
                {
                    _OnDownload();
                }
            }
            else if (null != _localModel)
            {
                Debug.Log("打开本地全景");
                PopupManager.ShowLoading("正在打开全景……");
                _localModel.OpenAsset((f) =>
                {
                    // The local path treats 0.98 as complete, which is lower than the 0.99 used on
                    // the cloud path.
                    if (f >= 0.98)
                    {
                        _localModel.GetProducts((list) =>
                        {
                            Loading.Close();
                            ViewManager.Show(ViewName.FullShotPreview);
                            ViewManager.Hide(ViewName.FullShotView);
                            // The local model is handed to the preview, so its QR actions upload
                            // it first.
                            FullShotPreviewView.instance.InfoSet(_localModel, false);
                            FullShotPreviewView.instance.backEvent = () =>
                                {
                                    _localModel.CloseAsset((ff) =>
                                     {
                                         if (ff >= 0.99f)
                                         {
                                             ViewManager.Show(ViewName.FullShotView);
                                         }
                                     });
                                };
                        });
                    }
                });
            }
        }

        public void InfoSet(PanoramaListItem model)
        {
            // Binding a cloud item clears the local model, so the click and delete handlers take
            // the cloud branch.
            _cloudModel = model;
            _localModel = null;
            _name.text = model.name;
            _date.text = model.GetTime();
            _browse.gameObject.SetActive(true);
            _like.gameObject.SetActive(true);
            _like.text = model.clicks;
            // The use count arrives asynchronously. Once its text is set, _RestLikePreviewPos lays
            // the labels out again around the new text.
            _cloudModel.GetSceneUseCount((str) =>
            {
                _browse.text = str;
                _RestLikePreviewPos();
            });

            model.GetPicture((tex2D) =>
            {
                // If the tile has been rebound to another item before the picture arrives, the
                // comparison with the current cloud model drops the picture.
                if (tex2D != null && _cloudModel == model)
                {
                    _image.mainTexture = tex2D;
                }
            });
            
            if (model.isDownload())
            {
                _image.color = Color.white;
            }
            else
            {
                // An item not yet downloaded is dimmed while progress is below 0.99. Progress
                // above zero means a download is already running, so polling resumes. For example,
                // 0.4 sets _isDownload, 0 leaves it off, and 0.99 shows the tile as ready.
                float v = _cloudModel.GetDownloadProgress();
                _progress.value = v;
                if (v < 0.99f)
                {
                    _image.color = UIManager.A1;
                    if (v > 0f)
                    {
                        _isDownload = true;
                    }
                }
                else
                {
                    _isDownload = false;
                    _image.color = Color.white;
                }
            }
        }

        public void InfoSet(LocalPanoramaModel model)
        {
            _isDownload = false;
            _localModel = model;
            _cloudModel = null;
            _name.text = model.name;
            _date.text = model.GetTime();
            // Local tiles have no browse or like counts, so those labels are hidden.
            _browse.gameObject.SetActive(false);
            _like.gameObject.SetActive(false);
            model.GetPicture((tex) =>
            {
                if (tex != null)
                {
                    _image.mainTexture = tex;
                }
            });

            _isDownload = false;
            // Local panoramas are always shown undimmed, with an empty progress slider.
            _image.color = Color.white;
            _progress.value = 0;
        }


        private void _RestLikePreviewPos()
        {
            _browse.transform.GetChild(0).GetComponent<UIWidget>().ResetAnchors();
            // Places the like label's left anchor exactly its width to the left of its right
            // anchor, so recomputing the anchors keeps the width. For example, a right anchor at
            // 300 and a width of 80 give a left anchor at 220.
            _like.leftAnchor.absolute = _like.rightAnchor.absolute - _like.width;
            _like.ResetAnchors();
            _like.transform.GetChild(0).GetComponent<UIWidget>().ResetAnchors();
        }

        private void _OnDownload()
        {
            Debug.Log("触发下载");
            // Polling starts from the first download callback. After that, Update reads progress
            // from the model itself.
            _cloudModel.DownloadPanorama((f)=> {
                _isDownload = true;
            });
        }

        void OnLongPress()
        {
            _ShowDelete();
        }

        /// <summary>
        /// Static, so delete mode is shared by all tiles: one long press shows every delete button,
        /// and a click or drag on any tile hides them all.
        /// </summary>
        private static bool _isShowDelete = false;

        private void _ShowDelete()
        {
            if (_isShowDelete)
            {
                return;
            }
            _isShowDelete = true;
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i]._delete.gameObject.SetActive(true);
            }
        }

        private void _HideDelete()
        {
            if (!_isShowDelete)
            {
                return;
            }
            Debug.Log("隐藏删除");
            _isShowDelete = false;
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i]._delete.gameObject.SetActive(false);
            }
        }

        private void _OnDelete(GameObject g)
        {
            if (null != _cloudModel)
            {
                // Deletes the cloud item by its id. The callback ignores the result, clears the
                // binding and, if the list view still exists, rebuilds the cloud tab.
                ModelInfo.DeletePanorama((kvp) =>
                {
                    _cloudModel = null;

                    if (null != FullShotView.instance)
                    {
                        FullShotView.instance.InstCloud();
                    }
                }, _cloudModel.id);
            }
            else if (null != _localModel)
            {
                // Local deletion runs in line, so the picture is reset to the default gray and the
                // local tab is rebuilt right away.
                _localModel.DeleteAssect();
                _localModel = null;
                _image.mainTexture = UIManager.defauleGray;

                if (null != FullShotView.instance)
                {
                    FullShotView.instance.InstLocal();
                }
            }
        }
    }
}
