using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public sealed class GuiUtility
{
    /// <summary>
    /// Raycasts a new event at the pointer's position and returns true on any hit.
    /// </summary>
    public static bool IsOverUI(GraphicRaycaster graphicRayCaster)
    {
        PointerEventData e = new PointerEventData(EventSystem.current);
        e.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        graphicRayCaster.Raycast(e, raycastResults);
        return raycastResults.Count > 0;
    }
}
