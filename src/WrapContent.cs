/*
 * Base for scroll lists: it keeps the per-item callback and resets the panel and scroll view; the
 * other list hooks do nothing here and are virtual for subclasses to fill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WrapContent : MonoBehaviour
{
	[SerializeField]
	protected UIScrollView _ScrollView;

	protected Transform _Trans;
	protected List<Transform> _mChildren = new List<Transform>();
	protected Action<Transform, int> _PictureListDel;
	protected bool _mIsMove;
	protected bool _isRestList;
	protected float _exceedPanelDis;
	protected float _listLenght;

	public UIPanel Panel { get; set; }

	public Transform PanelTrans { get { return Panel.transform; } }

	public UIScrollView ScrollView { get { return _ScrollView; } }

	/// <summary>
	/// Visible height of the panel; Panel must be set before any member that reads it.
	/// </summary>
	protected float PanelRange { get { return Panel.GetViewSize().y; } }

	public virtual void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null, bool noRunInStart = false)
	{
		_PictureListDel = itemInfo;
	}

	public virtual void RestItemPos()
	{
	}

	public virtual void BackToList(int index, Transform t)
	{
	}

	public virtual void RestListTrans()
	{
		// Zeroes the clip offset and the panel's position together so view and clip region line up
		// at the list's start.
		Panel.clipOffset = Vector2.zero;
		PanelTrans.localPosition = Vector3.zero;
	}

	public void RestScrollView()
	{
		// Bounds are recomputed first so ResetPosition aligns the content against its current
		// children.
		_ScrollView.InvalidateBounds();
		_ScrollView.ResetPosition();
	}
}
