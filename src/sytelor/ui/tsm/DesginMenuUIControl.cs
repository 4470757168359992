/*
 * Drives the slide-out panel that holds the second-level list. Show activates it and plays its
 * alpha and position tweens forward. Hide plays them backward and resets the top-level button
 * selection. When the position tween finishes after a hide, _Close deactivates the panel and asks
 * DesginView to redraw its list. The _isShow flag turns repeated Show or Hide calls into no-ops
 * and lets _Close tell a finished hide from a finished show.
 */
using UnityEngine;

namespace sytelor.ui.tsm
{
    /// <summary>
    /// 设计中心菜单UI控制（滑出动画使用的）
    /// </summary>
    public class DesginMenuUIControl : MonoBehaviour
    {
        public static DesginMenuUIControl instance;

        [SerializeField]
        private TweenPosition _tweenPos;
        [SerializeField]
        private TweenAlpha _tweenA;
        [SerializeField]
        private GameObject _obj;
        [SerializeField]
        private UISprite _icon;
        [SerializeField]
        private UILabel _title;

        /// <summary>
        /// True from Show until Hide. _Close reads it when the position tween finishes.
        /// </summary>
        bool _isShow;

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
            // onFinished also fires when the forward tween ends, which is why _Close checks
            // _isShow before acting.
            EventDelegate.Add(_tweenPos.onFinished, _Close);
            // Clicking the object that carries the alpha tween closes the panel.
            UIEventListener.Get(_tweenA.gameObject).onClick += Hide;
        }

        /// <summary>
        /// 切换单间的UI
        /// </summary>
        public void SetTitle_Single()
        {
            _icon.spriteName = "Icon_SingleSelect";
            _title.text = "单间";
        }

        /// <summary>
        /// 切换户型的UI
        /// </summary>
        public void SetTitle_House()
        {
            _icon.spriteName = "Icon_HouseSelect";
            _title.text = "户型";
        }

        public void Show()
        {
            // The early return keeps the tweens from restarting when another top button is clicked
            // while the panel is open.
            if (_isShow) return;

            _isShow = true;
            _obj.SetActive(true);
            _tweenA.Play(true);
            _tweenPos.Play(true);
        }

        /// <summary>
        /// 关闭面板
        /// </summary>
        /// <param name="g"></param>
        public void Hide(GameObject g)
        {
            // The early return keeps a second click from replaying the reverse tweens or resetting
            // the selection again.
            if (!_isShow) return;

            _isShow = false;
            _tweenA.Play(false);
            _tweenPos.Play(false);

            SceneMainMenuBtn.RestLast();   //取消二级菜单的选择状态
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void _Close()
        {
            // Runs only after a hide has finished. Then the list view is redrawn and the panel
            // object is switched off.
            if (!_isShow)
            {
                DesginView.instance.instImage.Invoke();     //显示列表
                _obj.SetActive(false);
            }
        }
    }
}
