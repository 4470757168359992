/*
 * A search bar panel that forwards each change in its text input to a callback supplied by the
 * caller, and shows the clear button only while there is text. InitSearch slides the panel in,
 * sets the input label and stores that callback. Cancel reverses the slide and sends an empty
 * string to the callback. When the reverse tween ends, the panel deletes itself through
 * ViewManager.
 */
using System;
using UnityEngine;

namespace sytelor.ui.tsm
{
    public class SearchPanel : MonoBehaviour
    {
        #region UI field
        [SerializeField]
        private UIInput     _search;
        [SerializeField]
        private GameObject _clear;
        [SerializeField]
        private GameObject _cancel;
        [SerializeField]
        private TweenPosition _tweenPos;
        #endregion

        #region instance
        /// <summary>
        /// Awake sets this and OnDestroy clears it, so it refers to the most recently awakened
        /// panel, or is null once that panel is destroyed.
        /// </summary>
        public static SearchPanel instance;
        #endregion

        public Action<string> searchEvent;

        /// <summary>
        /// Records the current slide direction, so a repeated show or hide call does not replay the
        /// tween.
        /// </summary>
        private bool _isShow = false;

        #region system function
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
            EventDelegate.Add(_search.onChange, _OnSearch);
            UIEventListener.Get(_cancel).onClick += _OnCancel;
            UIEventListener.Get(_clear).onClick += _OnClear;
            // This fires at the end of both the show and the hide tween, and _TweenFinish uses
            // _isShow to tell them apart.
            EventDelegate.Add(_tweenPos.onFinished, _TweenFinish);
        }
        #endregion

        #region function
        public void InitSearch(string str, Action<string> search)
        {
            _TweenShow();
            _search.label.text = str;
            searchEvent = search;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void _OnSearch()
        {
            string str = _search.value;
            if (searchEvent != null)
            {
                searchEvent(str);
            }

            _clear.SetActive(!string.IsNullOrEmpty(str));
        }

        void _OnCancel(GameObject g)
        {
            _TweenHide();
            if (searchEvent != null)
            {
                // An empty string lets the caller reset its results when the search is cancelled.
                searchEvent(string.Empty);
            }
        }

        void _OnClear(GameObject g)
        {
            _search.value = string.Empty;
        }

        void _TweenShow()
        {
            if (_isShow)
            {
                return;
            }
            _isShow = true;
            _tweenPos.Play(true);
        }

        void _TweenHide()
        {
            if (!_isShow)
            {
                return;
            }
            _isShow = false;
            _tweenPos.Play(false);
        }

        void _TweenFinish()
        {
            if (!_isShow)
            {
                // Deletion happens only after the hide tween, so a finished show tween leaves the
                // panel open.
                ViewManager.Delete(ViewName.SearchPanel);
            }
        }
        #endregion
    }
}
