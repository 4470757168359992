// Stands in for UnityEngine.UI and RectTransform: screen-space graphics that a GraphicRaycaster hits by their rectangles.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public bool raycastTarget = true;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Image : Graphic { }

	public class GraphicRaycaster : BaseRaycaster
	{
		public override void Raycast(PointerEventData e, List<RaycastResult> list)
		{
			foreach (var g in GetComponentsInChildren<Graphic>())
			{
				if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null) continue;
				var local = g.transform.InverseTransformPoint(e.position);
				// Hits go to the front of the list in reverse child order, without the depth sort
				// that Unity's GraphicRaycaster applies.
				if (g.rectTransform.rect.Contains(new Vector2(local.x, local.y)))
					list.Insert(0, new RaycastResult { gameObject = g.gameObject, module = this });
			}
		}
	}
}
