/*
 * Shows the downloaded room scenes in a recycled grid and lets the user select and delete them.
 * The list comes from ModelManager at Start, and each visible tile is a DownloadedScene whose
 * static selection state this view drives through the edit, cancel, select-all and delete buttons.
 * After a delete, the returned list replaces both the grid data and _allDownloadScene, and the
 * selected ids are cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

namespace sytelor.ui.tsm {

    public class DownloadSceneView : MonoBehaviour {
        [SerializeField]
        private GameObject _editor = null;
        [SerializeField]
        private GameObject _cancel = null;
        [SerializeField]
        private UISprite _selectAll = null;
        [SerializeField]
        private GameObject _delete = null;
        [SerializeField]
        private MatrixList _imageList = null;

        /// <summary>
        /// Whether select-all is on; toggled by its button and reset by cancel or by deleting every
        /// scene.
        /// </summary>
        private bool _isSelectAll = false;
        /// <summary>
        /// Full downloaded list; select-all adds every id from it, not just the ids of tiles
        /// currently visible.
        /// </summary>
        public List<RoomSceneListItem> _allDownloadScene = new List<RoomSceneListItem>();
        private List<RoomSceneListItem> sceneListData = new List<RoomSceneListItem>();
        /// <summary>
        /// Maps each pooled tile object to its DownloadedScene, filled by the grid's creation
        /// callback, so binding a tile doesn't call GetComponent again.
        /// </summary>
        private Dictionary<GameObject, DownloadedScene> _sceneItemList = new Dictionary<GameObject, DownloadedScene>();

        private void Start() {
            UIEventListener.Get(_editor).onClick += _OnEditor;
            UIEventListener.Get(_cancel).onClick += _OnCancel;
            UIEventListener.Get(_selectAll.gameObject).onClick += _OnSelectAll;
            UIEventListener.Get(_delete).onClick += _OnClear;
            _InstList();
        }

        private void _OnEditor(GameObject g) {
            DownloadedScene.SwitchSelectBorder(true);
            _editor.SetActive(false);
            _cancel.SetActive(true);
        }

        private void _OnCancel(GameObject g) {
            _Cancel();
            _editor.SetActive(true);
            _cancel.SetActive(false);
        }

        private void _Cancel() {
            DownloadedScene.CancelSeleAll();
            DownloadedScene.SwitchSelectBorder(false);
            CancelSelectAllState();
        }

        private void _OnClear(GameObject g) {
            // At least one selected id is needed to delete; the count shown in the confirmation
            // text comes from the same idList.
            if (DownloadedScene.idList.Count <= 0) {
                PopupManager.Prompt("请选择要删除的场景！");
                return;
            }

            PopupManager.ShowTitleContentBtns("确认删除已选中的场景", "本次共删除场景 " + DownloadedScene.idList.Count + " 个", "确认", "取消",
            () => {
                ModelManager.OnDeleteDownloadRoomScene(list => {
                    InstList(list);
                    _allDownloadScene = list;
                    // With no scenes left, the select-all button is turned off because there is
                    // nothing to select.
                    if (null == list || list.Count <= 0) {
                        CancelSelectAllState();
                        _SelectAllState(false);
                    }
                    // Selected ids are cleared after the refresh, since the deleted scenes no
                    // longer exist.
                    DownloadedScene.idList.Clear();
                    PopupManager.Prompt("删除成功!");
                }, DownloadedScene.idList);
            });
        }

        private void _InstList() {
            ModelManager.OnGetDownloadRoomSceneList(list => {
                UnityEngine.Debug.Log("已下载场景总数： " + list.Count);
                InstList(list);
                _allDownloadScene = list;
            });
        }

        /// <summary>
        /// Rebinds the grid to the new list and scrolls back to the start; index values in
        /// _SetSceneInfo refer to this list.
        /// </summary>
        public void InstList(List<RoomSceneListItem> list) {
            sceneListData = list;
            _imageList.SetItemInfo(list.Count, _SetSceneInfo, _CacherItemCompoment);
            _imageList.RestItemPos();
            _imageList.RestScrollView();
        }

        private void _SetSceneInfo(UnityEngine.Transform t, int index) {
            // The dictionary indexer throws KeyNotFoundException for a tile that was never cached;
            // the null check covers a tile cached without a DownloadedScene component.
            var scene = _sceneItemList[t.gameObject];
            if (scene == null) {
                UnityEngine.Debug.LogError("没有添加 ItemInfo 组件");
                return;
            }

            scene.InfoSet(sceneListData[index]);
        }

        private void _CacherItemCompoment(UnityEngine.GameObject g) {
            _sceneItemList.Add(g, g.GetComponent<DownloadedScene>());
        }

        #region select_all

        private void _OnSelectAll(GameObject g) {
            _isSelectAll = !_isSelectAll;
            if (_isSelectAll) {
                DownloadedScene.SeleAll(_allDownloadScene);
                _SelectAllState(true);
            }
            else {
                DownloadedScene.CancelSeleAll();
                _SelectAllState(false);
            }
        }

        public void CancelSelectAllState() {
            _isSelectAll = false;
            _SelectAllState(false);
        }

        private void _SelectAllState(bool select) {
            if (select) {
                _selectAll.color = UIManager.Select;
                _selectAll.GetComponentInChildren<UILabel>().color = UIManager.Select;
            }
            else {
                _selectAll.color = UnityEngine.Color.white;
                _selectAll.GetComponentInChildren<UILabel>().color = UnityEngine.Color.white;
            }
        }

        #endregion

    }

}
