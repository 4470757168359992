/*
 * A selectable category entry in a product list. InfoSet binds a goods category model, shows the
 * entry, and sets its label and child arrow. OnClick highlights this entry, resets the previously
 * highlighted one through the shared static _last, and passes the model and its child flag to
 * clickEvent. Instances add themselves to the static list on Start and remove themselves on
 * destroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace sytelor.ui.tsm
{
    public class ProductCagory : MonoBehaviour
    {
        public System.Action<com.sytelor.GoodsCategoryItem, bool> clickEvent;
        [SerializeField] private UILabel _name;
        [SerializeField] private UISprite _bg;
        [SerializeField] private GameObject _arrow;
        public static List<ProductCagory> list = new List<ProductCagory>();
        private com.sytelor.GoodsCategoryItem _model;
        private bool _hasChild;
        /// <summary>
        /// Starts true, so the first _Show call returns early without calling SetActive.
        /// </summary>
        private bool _isShow = true;
        private GameObject _mObj;
        /// <summary>
        /// Shared by all instances so that only one entry carries the select sprite at a time.
        /// </summary>
        private static ProductCagory _last;

        private GameObject _obj
        {
            get
            {
                if (null == _mObj)
                {
                    _mObj = this.gameObject;
                }

                return _mObj;
            }
        }

        void Start()
        {
            list.Add(this);
        }

        void OnClick()
        {
            if (null != _last && this != _last)
            {
                _last._bg.spriteName = "Icon_Bg";
                _last._name.color = UIManager.Color47;
            }

            _bg.spriteName = "Icon_Select";
            _name.color = new Color32(0xF0, 0x81, 0x29, 0xFF);
            _last = this;
            if (null != clickEvent)
            {
                // With no model bound, the entry is still highlighted but clickEvent is not
                // raised.
                if (null != _model)
                {
                    clickEvent(_model, _hasChild);
                }
            }
        }

        public void InfoSet(com.sytelor.GoodsCategoryItem model)
        {
            _Show();
            _model = model;
            if (null == model)
            {
                return;
            }

            _name.text = model.name;
            // Rebinding the highlighted entry restores the unselected look, yet _last still refers
            // to it.
            if (this == _last)
            {
                _last._bg.spriteName = "Icon_Bg";
                _last._name.color = UIManager.Color47;
            }

            // Entries with id "0" skip the HasChild query and get no arrow.
            if (model.id == "0")
            {
                _hasChild = false;
                _arrow.SetActive(false);
                _name.transform.localPosition = new Vector3(0, -3, 0);
            }
            else
            {
                // Until this callback runs, _hasChild keeps its earlier value; when there is a
                // child, the name shifts 8 units left to make room for the arrow.
                model.HasChild((has) =>
                {
                    _hasChild = has;
                    _arrow.SetActive(has);
                    if(has)
                    {
                        _name.transform.localPosition = new Vector3(-8, -3, 0);
                    }
                    else
                    {
                        _name.transform.localPosition = new Vector3(0, -3, 0);
                    }
                });
            }
        }

        private void _Show()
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

        private void OnDestroy()
        {
            // Any instance being destroyed clears the shared highlight reference.
            _last = null;
            list.Remove(this);
        }
    }
}
