/*
 * Shows the panorama list with a local tab and a cloud tab. Both fill a shared MatrixList whose
 * item callbacks bind each tile's FullShotImage to an entry of the active source list. InitList
 * resets to the local tab, and on that first local build a logged-in user with no local panoramas
 * is switched to the cloud tab. The cloud tab needs a login; it fetches the list from
 * ModelManager, sorts it newest first by creation time and clears the refresh flags. Search
 * filters by name within the active tab, and FullShotImage calls InstLocal or InstCloud after a
 * delete.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;
using System;

namespace sytelor.ui.tsm
{
    public class FullShotView : MonoBehaviour
    {

        public static FullShotView instance;

        [SerializeField] private GameObject _local;
        [SerializeField] private GameObject _cloud;
        [SerializeField] private GameObject _search;
        [SerializeField] private MatrixList _list;

        /// <summary>
        /// Holds the rebuild for the selected tab, which _InitList replays.
        /// </summary>
        Action _instAction;

        bool _isUpdateCloud;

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
            UIEventListener.Get(_local).onClick += _OnLocal;
            UIEventListener.Get(_cloud).onClick += _OnCloud;
            UIEventListener.Get(_search).onClick += _OnSearch;
            // Scrolling raises the frame rate to 60, and stopping drops it back to 30.
            _list.ScrollView.onDragStarted += ()=> 
            {
                UIManager.SetFPS(60);
            };
            _list.ScrollView.onStoppedMoving += () =>
            {
                Debug.Log("静止刷");
                UIManager.SetFPS(30);
            };
        }

        string _searchValue = string.Empty;

        bool _isLocal = true;
        private void _OnLocal(GameObject g)
        {
            // Stops any scroll in motion before the list is rebuilt.
            _list.ScrollView.forceStop = true;
            _isLocal = true;
            _instAction = _InstLocal;
            _InstLocal();
            _SelectLocal();
        }

        private void _OnCloud(GameObject g)
        {
            _list.ScrollView.forceStop = true;
            // Cloud items need a login. Without one a notice is shown and the selected tab does
            // not change.
            if (!com.sytelor.AppConfig.IsLogined)
            {
                PopupManager.ShowTitleBtn("您尚未登录，请到“我的”登录", "知道了");
                return;
            }
            _isLocal = false;
            _instAction = _InstCloud;
            _InstCloud();
            _SelectCloud();
        }

        void _InitList()
        {
            if (null != _instAction)
            {
                _instAction();
            }
            else
            {
                Debug.Log("没有实例化方法");
            }
        }

        /// <summary>
        /// True until the first local build after InitList. It allows the single automatic switch
        /// to the cloud tab.
        /// </summary>
        bool _isStart = true;

        /// <summary>
        /// 初始化全景列表
        /// </summary>
        public void InitList()
        {
            _isStart = true;
            _searchValue = string.Empty;
            _instAction = _InstLocal;
            _SelectLocal();
            _InstLocal();
        }

        public void InstLocal()
        {
            _InstLocal();
        }

        List<LocalPanoramaModel> _localList = new List<LocalPanoramaModel>();

        private void _InstLocal()
        {
            _isLocal = true;
            PopupManager.ShowLoading("数据加载中，请稍后……", false, -15f);

            _localList = LocalPanoramaListModel.GetList();

            // The item count and two callbacks drive the list: _AddCompoment caches each new
            // tile's FullShotImage, and _SetLocalInfo binds a tile to the entry at its index.
            _list.SetItemInfo(_localList.Count,_SetLocalInfo, _AddCompoment);
            _list.RestItemPos();
            _list.RestScrollView();
            _list.RestListTrans();
            Loading.Close();

            // The check runs only once because the flag is cleared before the login test, so a
            // logged-out start never retries it. For example, a logged-in user with 0 local items
            // is switched to cloud, while one with 3 stays on local.
            if (_isStart)
            {
                _isStart = false;
                if (!AppConfig.IsLogined)
                {
                    return;
                }
                if (_localList.Count < 1)
                {
                    _OnCloud(null);
                }
            }
        }

        public void InstCloud()
        {
            _InstCloud();
        }

        List<PanoramaListItem> _cloudList = new List<PanoramaListItem>();
        private void _InstCloud()
        {
            PopupManager.ShowLoading("数据加载中，请稍后……", false, -15f);
            ModelManager.OnGetPanoramaList( (list) =>
            {
                // The negated comparison sorts by creation_time parsed as a number, largest first.
                // For example, the times 100, 300, 200 become 300, 200, 100.
                list.Sort((a, b) => -double.Parse(a.creation_time).CompareTo(double.Parse(b.creation_time)));
                if (null == list || list.Count < 1)
                {
                    PopupManager.Prompt("在这里没有发现全景哦，换个姿势找找吧！");
                }

                // The list is stored before binding, because _SetCloudInfo indexes into it.
                _cloudList = list;

                _list.SetItemInfo(list.Count, _SetCloudInfo, _AddCompoment);
                _list.RestItemPos();
                _list.RestScrollView();

                // Clearing the global flag makes the next fetch pass false as its last argument.
                UIManager.isUpdatePano = false;
                _isUpdateCloud = false;
                Loading.Close();
            }, "1", "1", _searchValue, UIManager.isUpdatePano);
        }

        void _SelectLocal()
        {
            _local.GetComponent<UISprite>().spriteName = "Icon_LocalSelect";
            _local.transform.Find("Select").gameObject.SetActive(true);
            _cloud.GetComponent<UISprite>().spriteName = "Icon_Cloud";
            _cloud.transform.Find("Select").gameObject.SetActive(false);
        }

        void _SelectCloud()
        {
            _local.GetComponent<UISprite>().spriteName = "Icon_Local";
            _local.transform.Find("Select").gameObject.SetActive(false);
            _cloud.GetComponent<UISprite>().spriteName = "Icon_CloudSelect";
            _cloud.transform.Find("Select").gameObject.SetActive(true);
        }

        private void _ResetListPosition()
        {
            _list.ScrollView.ResetPosition();
            _list.Panel.clipOffset = Vector2.zero;
            _list.PanelTrans.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Maps each tile object created by the list to its FullShotImage. Dictionary.Add throws on
        /// a repeated key, so each tile object must be reported only once.
        /// </summary>
        Dictionary<GameObject, FullShotImage> _itemDic = new Dictionary<GameObject, FullShotImage>();
        private void _SetCloudInfo(Transform t, int index)
        {
            // index is the entry's position in the active list, so the tile shows
            // _cloudList[index].
            _itemDic[t.gameObject].InfoSet(_cloudList[index]);
        }

        private void _SetLocalInfo(Transform t, int index)
        {
            _itemDic[t.gameObject].InfoSet(_localList[index]);
        }

        private void _AddCompoment(GameObject g)
        {
            _itemDic.Add(g, g.GetComponent<FullShotImage>());
        }

        private void _OnSearch(GameObject g)
        {
            ViewManager.Show(ViewName.SearchPanel);
            SearchPanel.instance.InitSearch("请输入全景的名称", _OnSearch);
        }

        private void _OnSearch(string str)
        {
            if (_isLocal)
            {
                // Local search reloads the full list each time, so a new term filters all
                // panoramas rather than the last result. Matching is a case-sensitive substring
                // test.
                _localList = LocalPanoramaListModel.GetList();
                _localList = _localList.FindAll((item) => item.name.Contains(str));
                _list.SetItemInfo(_localList.Count,_SetLocalInfo, _AddCompoment);
                _list.RestItemPos();
                _list.RestScrollView();
                _list.RestListTrans();
            }
            else
            {
                // Cloud search fetches the list again, sorts it newest first, then filters by name
                // locally. The no-results prompt fires only when the unfiltered fetch is empty,
                // not when the filter matches nothing.
                ModelManager.OnGetPanoramaList((list) =>
                {
                    list.Sort((a, b) => -double.Parse(a.creation_time).CompareTo(double.Parse(b.creation_time)));
                    if (null == list || list.Count < 1)
                    {
                        PopupManager.Prompt("在这里没有发现全景哦，换个姿势找找吧！");
                    }
                    list = list.FindAll((item => item.name.Contains(str)));
                    _cloudList = list;

                    _list.SetItemInfo(list.Count, _SetCloudInfo, _AddCompoment);
                    _list.RestItemPos();
                    _list.RestScrollView();

                    UIManager.isUpdatePano = false;
                    Loading.Close();

                }, "1", "1", _searchValue, UIManager.isUpdatePano);
            }
        }

    }
}
