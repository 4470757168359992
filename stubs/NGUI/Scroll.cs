// Stands in for NGUI's scrolling and layout: UIPanel, UIScrollView, UIDragScrollView, SpringPanel, UICenterOnChild, UIGrid, UITable.
using System;
using UnityEngine;

// A panel's view is baseClipRegion (centre x, y, size w, h) moved by clipOffset, in the panel's space.
// Without clipping it is the screen. onClipMove runs in LateUpdate of a frame in which clipOffset changed.
public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion;
	[SerializeField] Vector2 mClipOffset;
	[SerializeField] float mAlpha = 1f;
	bool mMoved;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { if (mClipOffset.x != value.x || mClipOffset.y != value.y) { mClipOffset = value; mMoved = true; } }
	}

	public override Vector3[] localCorners
	{
		get
		{
			if (clipping == UIDrawCall.Clipping.None)
			{
				Transform root = transform.root;
				float adj = UIRoot.GetPixelSizeAdjustment(gameObject), x = Screen.width * adj * 0.5f, y = Screen.height * adj * 0.5f;
				return new[] { Local(root, -x, -y), Local(root, -x, y), Local(root, x, y), Local(root, x, -y) };
			}
			float cx = baseClipRegion.x + mClipOffset.x, cy = baseClipRegion.y + mClipOffset.y, hw = baseClipRegion.z * 0.5f, hh = baseClipRegion.w * 0.5f;
			return new[] { new Vector3(cx - hw, cy - hh, 0f), new Vector3(cx - hw, cy + hh, 0f), new Vector3(cx + hw, cy + hh, 0f), new Vector3(cx + hw, cy - hh, 0f) };
		}
	}

	public Vector2 GetViewSize() { Vector3[] c = localCorners; return new Vector2(c[2].x - c[0].x, c[2].y - c[0].y); }

	Vector3 Local(Transform root, float x, float y) { return transform.InverseTransformPoint(root.TransformPoint(new Vector3(x, y, 0f))); }

	protected override void SetRect(float left, float bottom, float right, float top)
	{
		Vector3 p = transform.localPosition;
		baseClipRegion = new Vector4((left + right) * 0.5f - p.x - mClipOffset.x, (bottom + top) * 0.5f - p.y - mClipOffset.y, right - left, top - bottom);
		mMoved = true;
	}

	void LateUpdate()
	{
		if (!mMoved) return;
		mMoved = false;
		if (onClipMove != null) onClipMove(this);
	}
}

// Dragging moves the panel's transform and its clipOffset the opposite way, so the view stays put on screen
// while the content slides. On release the last drag step carries on as momentum (dampened by dampenStrength),
// then the content springs back inside the view when restrictWithinPanel; onStoppedMoving follows once all is still.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }
	public enum DragEffect { None, MomentumAndSpring }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float dampenStrength = 9f;
	public float scrollWheelFactor = 0.25f;
	public OnDragNotification onDragStarted, onDragFinished, onStoppedMoving;
	// The last movement of the content: a drag step or a momentum step, zero once stopped.
	public Vector3 moveValue;

	UIPanel mPanel;
	bool mPressed, mMoving, mBoundsValid, mForceStop;
	Vector3 mMomentum, mMin, mMax;

	public bool isDragging { get; private set; }
	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	// Setting it stops momentum and spring at once.
	public bool forceStop
	{
		get { return mForceStop; }
		set { mForceStop = value; if (value) { mMomentum = Vector3.zero; DisableSpring(); } }
	}

	public void InvalidateBounds() { mBoundsValid = false; }

	// Content bounds: corners of the enabled widgets below, in the panel's space.
	bool CalculateBounds()
	{
		if (mBoundsValid) return true;
		bool any = false;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = transform.InverseTransformPoint(c);
				if (!any) { mMin = mMax = p; any = true; continue; }
				mMin = new Vector3(Math.Min(mMin.x, p.x), Math.Min(mMin.y, p.y), 0f);
				mMax = new Vector3(Math.Max(mMax.x, p.x), Math.Max(mMax.y, p.y), 0f);
			}
		}
		return mBoundsValid = any;
	}

	// How far the content must move so the view lies within it (content smaller than the view: top/left aligned).
	Vector3 ConstrainOffset(bool align)
	{
		if (panel == null || !CalculateBounds()) return Vector3.zero;
		Vector3[] v = panel.localCorners;
		float x = movement == Movement.Vertical ? 0f : Axis(mMin.x, mMax.x, v[0].x, v[2].x, false, align);
		float y = movement == Movement.Horizontal ? 0f : Axis(mMin.y, mMax.y, v[0].y, v[2].y, true, align);
		return new Vector3(x, y, 0f);
	}

	static float Axis(float cmin, float cmax, float vmin, float vmax, bool top, bool align)
	{
		if (align || cmax - cmin <= vmax - vmin) return top ? vmax - cmax : vmin - cmin;
		if (cmax < vmax) return vmax - cmax;
		if (cmin > vmin) return vmin - cmin;
		return 0f;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 off = ConstrainOffset(false);
		if (Math.Abs(off.x) < 0.01f && Math.Abs(off.y) < 0.01f) return false;
		if (instant) MoveRelative(off);
		else SpringPanel.Begin(gameObject, transform.localPosition + off, 13f);
		return true;
	}

	// Content back to the top-left of the view.
	public void ResetPosition()
	{
		InvalidateBounds();
		mMomentum = Vector3.zero;
		DisableSpring();
		MoveRelative(ConstrainOffset(true));
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			mPressed = true; mMoving = false; mForceStop = false; isDragging = false;
			mMomentum = Vector3.zero;
			DisableSpring();
			InvalidateBounds();
			return;
		}
		if (!mPressed) return;
		mPressed = false;
		bool dragged = isDragging;
		isDragging = false;
		if (dragEffect == DragEffect.None) mMomentum = Vector3.zero;
		if (restrictWithinPanel && mMomentum == Vector3.zero) RestrictWithinBounds(dragEffect == DragEffect.None);
		if (dragged && onDragFinished != null) onDragFinished();
		if (dragged) mMoving = true;
	}

	// delta in screen pixels, as UICamera sends it.
	public void Drag(Vector2 delta)
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy) return;
		if (!isDragging) { isDragging = true; if (onDragStarted != null) onDragStarted(); }
		float adj = UIRoot.GetPixelSizeAdjustment(gameObject);
		Vector3 off = new Vector3(movement == Movement.Vertical ? 0f : delta.x * adj, movement == Movement.Horizontal ? 0f : delta.y * adj, 0f);
		MoveRelative(off);
		moveValue = off;
		mMomentum = dragEffect == DragEffect.None ? Vector3.zero : off;
		if (restrictWithinPanel && dragEffect == DragEffect.None) RestrictWithinBounds(true);
	}

	void Update()
	{
		float keep = MathF.Exp(-dampenStrength * Time.deltaTime);
		if (mPressed) { mMomentum *= keep; return; }
		if (!mMoving) return;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null && sp.enabled) { mMomentum = Vector3.zero; return; }
		if (dragEffect != DragEffect.None && Math.Abs(mMomentum.x) + Math.Abs(mMomentum.y) > 0.5f)
		{
			MoveRelative(mMomentum);
			moveValue = mMomentum;
			mMomentum *= keep;
			if (restrictWithinPanel && RestrictWithinBounds(false)) mMomentum = Vector3.zero;
			return;
		}
		mMomentum = Vector3.zero;
		if (restrictWithinPanel && RestrictWithinBounds(false)) return;
		mMoving = false;
		moveValue = Vector3.zero;
		if (onStoppedMoving != null) onStoppedMoving();
	}
}

// Forwards the NGUI press and drag messages of its object to the scroll view above it.
public class UIDragScrollView : MonoBehaviour
{
	// While set, no drag reaches any scroll view (a release still does, so none stays pressed).
	public static bool disable;
	public UIScrollView scrollView;

	UIScrollView view { get { if (scrollView == null) scrollView = GetComponentInParent<UIScrollView>(); return scrollView; } }

	void OnPress(bool pressed) { if (enabled && (!disable || !pressed) && view != null) view.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && !disable && view != null) view.Drag(delta); }
}

// Eases its object's localPosition to target; a panel's clipOffset moves the opposite way, as in a drag.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - MathF.Exp(-strength * Time.deltaTime));
		bool done = Vector3.Distance(after, target) < 0.5f;
		if (done) after = target;
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

// When a drag of the scroll view above ends, springs the child nearest the view's centre into the centre.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public float springStrength = 8f;
	public GameObject centeredObject;
	UIScrollView mScrollView;

	void Start() { Recenter(); }

	public void Recenter()
	{
		if (mScrollView == null)
		{
			mScrollView = GetComponentInParent<UIScrollView>();
			if (mScrollView == null) return;
			mScrollView.onDragFinished += Recenter;
		}
		if (mScrollView.panel == null) return;
		Transform pt = mScrollView.panel.transform, best = null;
		Vector3[] v = mScrollView.panel.localCorners;
		Vector3 centre = pt.TransformPoint((v[0] + v[2]) * 0.5f);
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = Vector3.Distance(t.position, centre);
			if (d < bestDist) { bestDist = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		if (mScrollView == null || mScrollView.panel == null) return;
		Transform pt = mScrollView.panel.transform;
		Vector3[] v = mScrollView.panel.localCorners;
		Vector3 off = pt.InverseTransformPoint(target.position) - (v[0] + v[2]) * 0.5f;
		if (mScrollView.movement == UIScrollView.Movement.Horizontal) off.y = 0f;
		if (mScrollView.movement == UIScrollView.Movement.Vertical) off.x = 0f;
		off.z = 0f;
		SpringPanel.Begin(pt.gameObject, pt.localPosition - off, springStrength);
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}
}

// Lays the active children out in cells, in child order: along x (Horizontal) or down y (Vertical),
// starting a new line every maxPerLine (0 = one line).
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (hideInactive && !t.gameObject.activeSelf) continue;
			int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(a * cellWidth, -b * cellHeight, t.localPosition.z)
				: new Vector3(b * cellWidth, -a * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UITable : MonoBehaviour
{
}
