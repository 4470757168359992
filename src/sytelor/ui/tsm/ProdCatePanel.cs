/*
 * Runs the product category panel and its back row. SetLast records the parent category to return
 * to, shows the back row and lowers the panel's top anchor, while _categoryIndex tracks depth and
 * keeps the first-level name. Show and _Hide play the position and background tweens forward or
 * back, and the tween's finish event deactivates the panel only when it is hidden.
 */
using UnityEngine;

namespace sytelor.ui.tsm
{
	public class ProdCatePanel : MonoBehaviour
	{
		public static ProdCatePanel instance;

		[SerializeField] UIPanel _panel;
		[SerializeField] UIWidget _parent;
		
		[SerializeField] GameObject _lastCategory;
		[SerializeField] UILabel _lastCateName;
		
		[SerializeField] TweenPosition _tweenPos;
		
		[SerializeField] TweenAlpha _bgTween;

		[SerializeField] GameObject _panelObj;
		
		string _lastCateParentId;
		int _categoryIndex;

		string _lastCategoryName = "全部";
		string _firstLevelCategoryName = "全部";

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
			UIEventListener.Get(_lastCategory).onClick += _OnBackLast;
			UIEventListener.Get(_bgTween.gameObject).onClick += _Hide;
			
			EventDelegate.Add(_tweenPos.onFinished,_Close);
		}

		public void SetLast(string lastName, string lastPaerntId)
		{
			// A top anchor of -195 leaves room for the back row; -95 is used once the row is
			// hidden.
			_panel.topAnchor.absolute = -195;
			_panel.ResetAnchors();
			_parent.ResetAnchors();
			
			_lastCategory.SetActive(true);
			_lastCateName.text = lastName;
			_lastCateParentId = lastPaerntId;
			_categoryIndex++;
			if (_categoryIndex == 1)
			{
				_firstLevelCategoryName = lastName;
			}
		}
	
		void _OnBackLast(GameObject g)
		{
			ProductViewControl.instance.InstCateGory(_lastCateParentId);
			_categoryIndex--;
			if (_categoryIndex < 0)
			{
				_categoryIndex = 0;
			}else if (_categoryIndex == 1)
			{
				_lastCateName.text = _firstLevelCategoryName;
			}

			// E.g. SetLast("A","0"), then SetLast("B","x"), gives depth 2. The first back requests
			// "x", drops to depth 1, relabels to A and sets the id to "0". A second back requests
			// "0", drops to depth 0 and hides the row.
			if (_lastCateParentId == "0")
			{
				_panel.topAnchor.absolute = -95;
				_panel.ResetAnchors();
				_parent.ResetAnchors();
				_lastCategory.SetActive(false);
			}

			_lastCateParentId = "0";
		}
		
		bool _isShow;
		
		public void Show()
		{
			if (_isShow) return;

			_isShow = true;
			_tweenPos.Play(true);
			_bgTween.Play(true);
			_panelObj.SetActive(true);
		}
		
		void _Hide(GameObject g)
		{
			if (!_isShow) return;
		
			_isShow = false;
			_tweenPos.Play(false);
			_bgTween.Play(false);
		}

		void _Close()
		{
			// Skipped if Show ran again before the hide tween finished.
			if (!_isShow)
			{
				_panelObj.SetActive(false);
			}
		}
	}
}
