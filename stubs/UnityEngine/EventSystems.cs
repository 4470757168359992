// Stands in for UnityEngine.EventSystems: an EventSystem that turns the Host's pointer into drag events for handlers found by raycasters.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData { public BaseEventData(EventSystem es) { } }
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem es) : base(es) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public bool dragging { get; set; }
		public GameObject pointerDrag { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
		public BaseRaycaster module;
		public float distance;
	}

	public abstract class BaseRaycaster : MonoBehaviour
	{
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	public class PhysicsRaycaster : BaseRaycaster
	{
		public LayerMask eventMask = -1;
		public override void Raycast(PointerEventData e, List<RaycastResult> list)
		{
			var cam = GetComponent<Camera>(); if (cam == null) return;
			foreach (var h in Physics.RaycastAll(cam.ScreenPointToRay(e.position), cam.farClipPlane, eventMask & cam.cullingMask))
				list.Add(new RaycastResult { gameObject = h.collider.gameObject, module = this, distance = h.distance });
		}
	}

	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 10;
		PointerEventData _p;
		Vector2 _last;
		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }

		public void RaycastAll(PointerEventData e, List<RaycastResult> results)
		{
			results.Clear();
			// The results list is left unsorted here, unlike Unity's EventSystem.RaycastAll, which
			// sorts hits before returning them; Update does its own ordering of the hits.
			foreach (var r in FindObjectsOfType<BaseRaycaster>()) r.Raycast(e, results);
		}

		static GameObject Handler<T>(GameObject go)
		{
			for (var t = go?.transform; t != null; t = t.parent) if (t.gameObject.GetComponents<T>().Any(c => c is Behaviour b && b.isActiveAndEnabled)) return t.gameObject;
			return null;
		}
		static void Send<T>(GameObject go, System.Action<T> call)
		{
			if (go == null) return;
			foreach (var c in go.GetComponents<T>()) if (c is Behaviour b && b.isActiveAndEnabled) call(c);
		}

		void Update()
		{
			Vector2 pos = Input.mousePosition;
			// Only the left mouse button drives presses and drags in this stub, unlike Unity's
			// input modules, which also handle the other mouse buttons and touches.
			if (Input.GetMouseButtonDown(0))
			{
				_p = new PointerEventData(this) { position = pos, pressPosition = pos };
				var hits = new List<RaycastResult>(); RaycastAll(_p, hits);
				var first = hits.OrderBy(h => h.module is PhysicsRaycaster ? 1 : 0).ThenBy(h => h.distance).FirstOrDefault();
				_p.pointerDrag = Handler<IDragHandler>(first.gameObject) ?? Handler<IBeginDragHandler>(first.gameObject);
				_last = pos;
				return;
			}
			if (_p == null) return;
			_p.position = pos; _p.delta = pos - _last; _last = pos;
			if (Input.GetMouseButton(0))
			{
				if (_p.pointerDrag == null) return;
				if (!_p.dragging && (pos - _p.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
				{
					_p.dragging = true;
					Send<IBeginDragHandler>(_p.pointerDrag, h => h.OnBeginDrag(_p));
				}
				if (_p.dragging && _p.delta.sqrMagnitude > 0) Send<IDragHandler>(_p.pointerDrag, h => h.OnDrag(_p));
			}
			else
			{
				if (_p.dragging) Send<IEndDragHandler>(_p.pointerDrag, h => h.OnEndDrag(_p));
				_p = null;
			}
		}
	}
}
