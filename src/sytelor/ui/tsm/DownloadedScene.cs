/*
 * Represents one tile in the downloaded-scene grid, showing a scene's image, name and size plus
 * selection markers. Selection is shared across tiles through static lists: _idList holds the
 * selected scene ids, which outlive tile reuse, and _list holds every started tile so the static
 * methods can toggle all tags and borders at once. Each time a tile is bound, InfoSet rebuilds its
 * look from idList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

namespace sytelor.ui.tsm {

    public class DownloadedScene : MonoBehaviour {

        [SerializeField] private UITexture _image;
        [SerializeField] private UILabel _name;
        [SerializeField] private UILabel _size;
        [SerializeField] private GameObject _selectTag;
        [SerializeField] private GameObject _selectBorder;

        private RoomSceneListItem _model;
        private bool _isSelect = false;
        public static List<string> idList { get { return _idList; } }
        public static int SelectCount {
            get { return _idList == null || _idList.Count < 1 ? 0 : _idList.Count; }
        }

        private static List<string> _idList = new List<string>();
        /// <summary>
        /// Every tile that has run Start; tiles add themselves here and leave only when the list is
        /// cleared.
        /// </summary>
        private static List<DownloadedScene> _list = new List<DownloadedScene>();

        /// <summary>
        /// Destroying any single tile empties both static lists, which resets the shared selection.
        /// </summary>
        private void OnDestroy() {
            if (_list != null) _list.Clear();
            if (_idList != null) _idList.Clear();
        }

        private void Start() {
            _list.Add(this);
            UIEventListener.Get(gameObject).onClick += _OnSelect;
        }

        /// <summary>
        /// Tiles are reused by the grid, so every call resets the texture to gray first, and a slow
        /// image load for the previous scene is dropped once the tile shows another one.
        /// </summary>
        public void InfoSet(RoomSceneListItem model) {
            _model = model;
            _image.mainTexture = UIManager.defauleGray;
            model.GetImage_1024(tex => {
                if (_model != model) return;
                if (null != tex) _image.mainTexture = tex;
                else model.GetSmallPicture(mTex => {
                    if (null != mTex && _model == model) _image.mainTexture = mTex;
                });
            });


            _name.text = model.name;
            _size.text = model.GetAssetMemory();
            // The tag is restored from idList because a reused tile may now show a scene that was
            // selected earlier.
            _isSelect = _idList.Contains(_model.id);
            if (_isSelect) _Select();
            else _Rest();
        }

        private void _OnSelect(UnityEngine.GameObject g) {
            // Each click toggles this scene's id in idList and updates the tag to match.
            _isSelect = !_isSelect;
            UnityEngine.Debug.Log("_isSelect " + _isSelect);
            if (_isSelect) {
                _idList.Add(_model.id);
                _Select();
            }
            else {
                _idList.Remove(_model.id);
                _Rest();
            }

            UnityEngine.Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        public static void CancelSeleAll() {
            for (int i = 0, max = _list.Count; i < max; i++) {
                _list[i]._Rest();
                _list[i]._isSelect = false;
            }
            _idList.Clear();
        }

        /// <summary>
        /// Tags every started tile and replaces idList with every id of the given list, so the
        /// selection also covers scenes whose tiles aren't on screen.
        /// </summary>
        public static void SeleAll(List<RoomSceneListItem> list) {
            for (int i = 0, max = _list.Count; i < max; i++) {
                _list[i]._Select();
                _list[i]._isSelect = true;
            }
            _idList.Clear();
            for (int i = 0, max = list.Count; i < max; i++) {
                _idList.Add(list[i].id);
            }
        }

        private void _Select() {
            _selectTag.SetActive(true);
        }

        private void _Rest() {
            _selectTag.SetActive(false);
        }

        /// <summary>
        /// While edit mode is on, the border shows on every started tile.
        /// </summary>
        public static void SwitchSelectBorder(bool isShow) {
            for (int i = 0, max = _list.Count; i < max; i++) {
                _list[i]._selectBorder.SetActive(isShow);
            }
        }


    }

}
