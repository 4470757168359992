/*
 * Implements pull-to-refresh on a UIScrollView. One second after Start it records the scroll's
 * resting position and a threshold `_refreshValue` below it. When the panel moves down past that
 * threshold during a drag, it shows a popup, locks dragging and passes a completion callback to
 * the `refreshFinish` subscriber. Either that callback or a fallback timer springs the list back
 * to the recorded position and unlocks dragging. A cooldown flag blocks a second refresh until the
 * timer runs.
 */
using UnityEngine;
using System.Collections;
using System;

public class DropDownRefresh : MonoBehaviour {
	
	/// <summary>
	/// The subscriber receives `_RefreshFinish` and calls it with its own finish action once
	/// loading is done; that action runs 0.5 s later, just before the list springs back.
	/// </summary>
	public Action<Action<Action>> refreshFinish;


	[SerializeField]
	UIScrollView _scroll;

	public bool isFinish
	{
		get;
		private set;
	}

	Transform _mScrollTrans;
	Transform _scrollTrans
	{
		get
		{
			if (null == _mScrollTrans)
			{
				_mScrollTrans = _scroll.transform;
			}
			return _mScrollTrans;
		}
	}

	SpringPanel _mSpanel;
	/// <summary>
	/// Reuses the scroll's SpringPanel or adds one, so every reset path can animate back to
	/// `_startPos`.
	/// </summary>
	SpringPanel _spanel
	{
		get
		{
			if (_mSpanel == null)
			{
				_mSpanel = _scrollTrans.GetComponent<SpringPanel>();
				if (_mSpanel == null)
				{
					_mSpanel = _scrollTrans.gameObject.AddComponent<SpringPanel>();
				}
			}
			return _mSpanel;
		}
	}

	bool _isRefresh = false;
	/// <summary>
	/// True from the moment a refresh starts until `_Timer` runs; while set, further overshoots
	/// cannot start a new refresh.
	/// </summary>
	bool _isLastRefresh = false;
	[SerializeField]
	float _refreshValue = 180f;

	/** 滑动开始 */
	Vector3 _startPos = Vector3.zero;
	/** 拖动标记 */
	bool _dragStart = true;

	bool _isShowPopup = true;
	/// <summary>
	/// Replaced by `_InvokeGetValue`; for example, a start y of 0 with `_refreshValue` 180 gives
	/// -180.
	/// </summary>
	float _refreshCriticalValue = -100f;
	/// <summary>
	/// Delay before the fallback `_Timer`; it grows by 10 s after each run and is capped at 120.
	/// </summary>
	float _waitTime = 20f;

	void Start()
	{
		// Without a subscriber no scroll events are hooked, so the component does nothing.
		if (refreshFinish == null) {
			return;
		}

		_scroll.panel.onClipMove += _OnRefresh;
		_scroll.onDragStarted += delegate () {
			_dragStart = true;
		};
		_scroll.onDragFinished += _OnDragFinish;

		// Until this runs, `_startPos` is zero and the threshold keeps its initial -100.
		Invoke("_InvokeGetValue",1f);
	}

	/** 获取拖拽距离 */
	void _InvokeGetValue()
	{
		_startPos = _scrollTrans.localPosition;

		_refreshCriticalValue = _startPos.y - _refreshValue;
	}

	/** 拖动刷新 */
	void _OnRefresh(UIPanel p)
	{
		float _pos = _scrollTrans.localPosition.y;
		if(_pos <= _refreshCriticalValue)
		{
			/** 不能刷新 */
			if (!_dragStart){
				return;
			}

			/** 如果正在刷新中，直接返回 */
			if (_isRefresh){
				return;
			}

			/** 上次拖拽过头了，会频频触发在这里 */
			if (_isLastRefresh)
			{
				if (_isShowPopup)
				{
					_isShowPopup = false;
                    Debug.Log("禁止拖动");
					UIDragScrollView.disable = true;
					StartCoroutine(_RestScrollPos(()=>
					{
						UIDragScrollView.disable = false;
						_isShowPopup = true;
					}));
				}

				return;
			}

			// A refresh clears `_dragStart`, so it must be re-set by a new drag before the next
			// refresh can start.
			PopupManager.ShowBox();

			_isRefresh = true;
			_dragStart = false;

			UIDragScrollView.disable = true;

			isFinish = false;

			if (refreshFinish != null)
			{
				refreshFinish(_RefreshFinish);
			}
			else
			{
				/** 如果委託事件為空時的處理 */
				Debug.Log("刷新事件为空");
				_Timer();
				PopupManager.CloseBox();
			}

			_isLastRefresh = true;
			// The fallback covers a subscriber that never calls back, and it always ends the
			// cooldown.
			Invoke("_Timer", _waitTime);
		}
	}

	/** 刷新完成 */
	void _RefreshFinish(Action finish)
	{
		// Setting `isFinish` here makes the pending `_Timer` skip its reset and only clear the
		// cooldown.
		isFinish = true;
		StartCoroutine(_RestScrollPos(finish));
	}

	/** 恢复列表位置 */
	IEnumerator _RestScrollPos(Action finish)
	{
		yield return new WaitForSeconds(0.5f);

		if (finish != null)
		{
			finish();
		}

		UIDragScrollView.disable = false;

		_spanel.target = _startPos;
		_spanel.enabled = true;

		_scroll.restrictWithinPanel = true;

		_isRefresh = false;
		PopupManager.CloseBox();
	}

	void _Timer()
	{
		_isLastRefresh = false;
		// If completion already happened, only the cooldown ends; otherwise it forces the same
		// reset as `_RestScrollPos`.
		if (isFinish)
		{
			return;
		}
		isFinish = true;

		UIDragScrollView.disable = false;

		_spanel.target = _startPos;
		_spanel.enabled = true;

		_scroll.restrictWithinPanel = true;

		_isRefresh = false;
		PopupManager.CloseBox();

		_waitTime += 10f;
		if (_waitTime >= 120f)
		{
			_waitTime = 120f;
		}
	}

	/** 恢复位置，有时候会恢复不到正确的位置，巨大尴尬 */
	void _Rest()
	{
		// Re-schedules itself every second for as long as the scroll sits below its start height.
		Debug.Log(!_spanel.enabled + "  " + (_scrollTrans.localPosition.y < _startPos.y));
		if(_scrollTrans.localPosition.y < _startPos.y)
		{
			Invoke("_Rest", 1f);
		}
	}

	void _OnDragFinish()
	{
		float _localPos = _scrollTrans.localPosition.y;

		// A release between the start and the threshold is too short to refresh, so the list just
		// springs back.
		if (_localPos < _startPos.y && _localPos > _refreshCriticalValue)
		{
			UIDragScrollView.disable = false;

			_spanel.target = _startPos;
			_spanel.enabled = true;

			_scroll.restrictWithinPanel = true;
		}
	}
}
