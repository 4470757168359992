// Stands in for NGUI's event side: UICamera (sends NGUI messages to the object the player names), UIEventListener, EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// The UI object being pressed or dragged; null when no UI touch is in progress.
	public static GameObject hoveredObject;
	public static bool isOverUI { get { return hoveredObject != null; } }

	// A new UI camera means a new run: clear what the last one left behind.
	void Awake() { hoveredObject = null; UIDragScrollView.disable = false; }

	public static void Notify(GameObject go, string funcName, object obj = null)
	{
		// This only sends to go itself; NGUI's Notify also sends the same message to
		// UICamera.genericEventHandler when one is set.
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// An inactive object, or one whose collider is disabled, takes no touches.
	public static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed && !CanTouch(go)) return false;
		hoveredObject = pressed ? go : null;
		Notify(go, "OnPress", pressed);
		return true;
	}

	public static bool Click(GameObject go)
	{
		if (!Press(go, true)) return false;
		Press(go, false);
		Notify(go, "OnClick");
		return true;
	}

	public static bool DoubleClick(GameObject go)
	{
		if (!Click(go)) return false;
		Notify(go, "OnDoubleClick");
		return true;
	}

	public static bool LongPress(GameObject go)
	{
		if (!Press(go, true)) return false;
		Notify(go, "OnLongPress");
		Press(go, false);
		return true;
	}

	public static bool DragStart(GameObject go)
	{
		if (!Press(go, true)) return false;
		Notify(go, "OnDragStart");
		return true;
	}

	public static void DragMove(GameObject go, Vector2 delta) { Notify(go, "OnDrag", delta); }

	public static void DragEnd(GameObject go)
	{
		Notify(go, "OnDragEnd");
		Press(go, false);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	/// <summary>
	/// Only these callbacks exist here; NGUI's listener also has onHover, onSelect, onScroll,
	/// onKey, onDrop and onSubmit, among others.
	/// </summary>
	public VoidDelegate onClick, onDoubleClick, onDragStart, onDragEnd, onLongPress;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }
	void OnLongPress() { if (onLongPress != null) onLongPress(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	public bool oneShot;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	// The same callback is listed once.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate d in list) if (d.mCallback == callback) return d;
		EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
}
