// Stands in for NGUI's controls: UIProgressBar, UISlider, UIScrollBar, UIInput, UIToggle, UIButtonColor, UIButton, UIRoot.
using System.Collections.Generic;
using UnityEngine;

// value (0..1) shows as the foreground's drawRegion; a drag on the bar's own object moves the value along it.
public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public FillDirection fillDirection = FillDirection.LeftToRight;
	[SerializeField] protected float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set { float v = Mathf.Clamp01(value); if (mValue == v) return; mValue = v; ForceUpdate(); EventDelegate.Execute(onChange); }
	}

	public float alpha
	{
		get { UIWidget w = foregroundWidget != null ? foregroundWidget : backgroundWidget; return w != null ? w.alpha : 1f; }
		set { if (foregroundWidget != null) foregroundWidget.alpha = value; if (backgroundWidget != null) backgroundWidget.alpha = value; }
	}

	protected virtual float thumbSize { get { return 0f; } }

	protected virtual void Start() { ForceUpdate(); }

	public virtual void ForceUpdate()
	{
		float s = mValue * (1f - thumbSize);
		if (foregroundWidget != null) foregroundWidget.drawRegion = Region(thumbSize > 0f ? s : 0f, s + thumbSize);
	}

	// The part from a to b (0..1) along the fill direction, as x0, y0, x1, y1.
	Vector4 Region(float a, float b)
	{
		switch (fillDirection)
		{
			case FillDirection.RightToLeft: return new Vector4(1f - b, 0f, 1f - a, 1f);
			case FillDirection.BottomToTop: return new Vector4(0f, a, 1f, b);
			case FillDirection.TopToBottom: return new Vector4(0f, 1f - b, 1f, 1f - a);
			default: return new Vector4(a, 0f, b, 1f);
		}
	}

	protected void OnDrag(Vector2 delta)
	{
		UIWidget w = backgroundWidget != null ? backgroundWidget : foregroundWidget != null ? foregroundWidget : GetComponent<UIWidget>();
		if (!enabled || w == null) return;
		bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
		float d = (horizontal ? delta.x / w.width : delta.y / w.height) * UIRoot.GetPixelSizeAdjustment(gameObject);
		if (fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom) d = -d;
		if (thumbSize < 1f) value = mValue + d / (1f - thumbSize);
	}
}

public class UISlider : UIProgressBar
{
}

// The foreground is a thumb of barSize, placed along the bar by value.
public class UIScrollBar : UIProgressBar
{
	[SerializeField] float mSize = 1f;

	public float barSize { get { return mSize; } set { float v = Mathf.Clamp01(value); if (mSize == v) return; mSize = v; ForceUpdate(); } }

	protected override float thumbSize { get { return mSize; } }
}

// value shows in label (the label's own first text while value is empty); changing it runs onChange, Submit runs onSubmit.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = "";
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string mDefaultText;

	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label == null) return;
		if (mValue.Length > 0) label.text = mValue;
		else mDefaultText = label.text;
	}

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value.Length > 0 ? value : mDefaultText ?? "";
			EventDelegate.Execute(onChange);
		}
	}

	public void Submit() { EventDelegate.Execute(onSubmit); }
}

// A click flips it; in a group (non-zero) a click only turns it on and the others of the group under the same root go off.
public class UIToggle : MonoBehaviour
{
	public int group;
	public UIWidget activeSprite;
	[SerializeField] bool mIsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	void OnClick() { if (enabled && (group == 0 || !mIsActive)) value = !mIsActive; }

	public bool value
	{
		get { return mIsActive; }
		set
		{
			if (mIsActive == value) return;
			mIsActive = value;
			if (value && group != 0)
				foreach (UIToggle t in transform.root.GetComponentsInChildren<UIToggle>(true))
					if (t != this && t.group == group) t.value = false;
			if (activeSprite != null) activeSprite.alpha = value ? 1f : 0f;
			EventDelegate.Execute(onChange);
		}
	}
}

// Colours the target widget (own object unless tweenTarget): pressed while pressed, else defaultColor
// (taken from the widget at first use).
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	bool mInit, mPressed;
	Color mDefault;
	UIWidget mWidget;

	UIWidget widget
	{
		get
		{
			if (mInit) return mWidget;
			mInit = true;
			mWidget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
			mDefault = mWidget != null ? mWidget.color : Color.white;
			return mWidget;
		}
	}

	public Color defaultColor
	{
		get { UIWidget w = widget; return mDefault; }
		set { UIWidget w = widget; mDefault = value; UpdateColor(); }
	}

	protected void OnPress(bool isPressed)
	{
		if (!enabled) return;
		mPressed = isPressed;
		UpdateColor();
	}

	protected void UpdateColor()
	{
		UIWidget w = widget;
		if (w != null) w.color = CurrentColor();
	}

	protected virtual Color CurrentColor() { return mPressed ? pressed : mDefault; }
}

// isEnabled is its collider's state (UICamera skips objects with a disabled collider).
public class UIButton : UIButtonColor
{
	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
		set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; UpdateColor(); }
	}

	protected override Color CurrentColor() { return isEnabled ? base.CurrentColor() : disabledColor; }
}

// UI units per screen pixel: manualHeight / Screen.height, or 1 when manualHeight is 0.
public class UIRoot : MonoBehaviour
{
	public int manualHeight;

	public float pixelSizeAdjustment { get { return manualHeight > 0 && Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; } }

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot r = go.transform.root.GetComponent<UIRoot>();
		return r != null ? r.pixelSizeAdjustment : 1f;
	}
}
