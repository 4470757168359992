/*
 * Makes a menu button that toggles between a selected look and a default look and reports its name
 * and id to a click callback set by InfoSet. Buttons without _clickSelf share the static _last, so
 * selecting one resets the previous one. Buttons with _clickSelf toggle on their own. Each started
 * button stays in the static list until it is destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace sytelor.ui.tsm
{
    public class SceneMenuBtn : MonoBehaviour
    {

        [SerializeField] private UISprite _bg;
        [SerializeField] private UILabel _name;
        [SerializeField] private bool _clickSelf;

        /// <summary>
        /// The background color restored by _Rest. The selected color comes from UIManager.
        /// </summary>
        private static Color32 _defaultColor = new Color32(236, 236, 236, 255);

        private Action<string, string> clickEvent;

        public static List<SceneMenuBtn> list = new List<SceneMenuBtn>();

        private string _id = string.Empty;

        /// <summary>
        /// The selected button among those not in self-toggle mode. It is cleared when that button
        /// resets through Rest or is destroyed.
        /// </summary>
        private static SceneMenuBtn _last;

        private GameObject _mObj;
        /// <summary>
        /// Caches gameObject on first use, for Show and Hide.
        /// </summary>
        private GameObject _obj
        {
            get
            {
                if (null == _mObj)
                {
                    _mObj = gameObject;
                }
                return _mObj;
            }
        }


        bool _isSelect;

        /// <summary>
        /// Starts true, so Show does nothing until Hide has run.
        /// </summary>
        private bool _isShow = true;

        void Start()
        {
            list.Add(this);
        }

        void OnClick()
        {
            // A self-toggling button flips its own state and never touches _last.
            if (_clickSelf)
            {
                if (_isSelect)
                {
                    _Rest();
                }
                else
                {
                    _Select();
                }
                // clickEvent receives the displayed name, trimmed in InfoSet, and the id.
                if (null != clickEvent)
                {
                    clickEvent(_name.text, _id);
                }
                return;
            }
            if (null != _last)
            {
                _last._Rest();
            }
            _Select();
            _last = this;
            if (null != clickEvent)
            {
                clickEvent(_name.text, _id);
            }
        }

        public void InfoSet(string id, string name, bool self, System.Action<string, string> clickEvent)
        {
            Show();
            // Show runs first, so binding a hidden button makes it visible again.
            _name.text = name.Trim();
            _id = id;
            _clickSelf = self;
            this.clickEvent = clickEvent;
        }

        /// <summary>
        /// Applies the same selection as a click but calls no clickEvent.
        /// </summary>
        public void SelectUI()
        {
            if (_clickSelf)
            {
                _Select();
                return;
            }
            if (null != _last)
            {
                _last._Rest();
            }
            _Select();
            _last = this;
        }

        void _Select()
        {
            _bg.color = UIManager.Select;
            _name.color = Color.white;
            _isSelect = true;
        }

        public void Rest()
        {
            if (_isSelect)
            {
                _Rest();
                // Clears _last only when this button held it. RestUI changes only the look and
                // leaves _last set.
                if (_last == this) _last = null;
            }
        }

        public void RestUI()
        {
            _Rest();
        }

        void _Rest()
        {
            _bg.color = _defaultColor;
            _name.color = UIManager.Color47;
            _isSelect = false;
        }

        public void Show()
        {
            if (_isShow)
            {
                return;
            }
            _isShow = true;
            _obj.SetActive(true);
        }

        public void Hide()
        {
            if (!_isShow)
            {
                return;
            }
            _isShow = false;
            _obj.SetActive(false);
        }

        void OnDestroy()
        {
            if (_last == this) _last = null;
            list.Remove(this);
        }
    }
}
