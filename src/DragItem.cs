/*
 * Lets a UGUI item be dragged out and dropped into the scene to create a new mesh area. During the
 * drag, a copy of the item follows the pointer and ignores raycasts. On release the copy is
 * destroyed. If a ray from the pointer then hits a collider while not over UI, the DM prefab is
 * spawned at the hit point with the hit object's local rotation. That new DMGenerator becomes the
 * selected one and is initialised with this item's areaType and size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.sytelor;

public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Shared by all instances; Start only searches the scene while it is still unset.
    /// </summary>
    public static GraphicRaycaster graphicRaycaster { get; private set; }
    // Use this for initialization
    void Start()
    {
        if (graphicRaycaster == null)
        {
            graphicRaycaster = GameObject.FindObjectOfType<GraphicRaycaster>();
        }
    }

    public DMGenerator.AreaType areaType;
    public Vector2 size = Vector2.one;
    public void OnBeginDrag(PointerEventData eventData)
    {
        //用于校验
        if (MeshManager.selectedDM)
        {
            MeshManager.selectedDM.EnableControl = false;
            MeshManager.selectedDM = null;
        }

        _rt = Instantiate(gameObject).GetComponent<RectTransform>();
        _rt.SetParent(transform.parent);
        // The copy must not catch pointer raycasts while it sits under the pointer.
        _rt.GetComponent<Image>().raycastTarget = false;
    }
    public void OnDrag(PointerEventData eventData)
    {
        _rt.position = eventData.position;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Destroy(_rt.gameObject);
        _rt = null;
        //将物体放在最近绘制的地方
        Vector3 mousePos = Input.mousePosition;
        //射线
        Ray ray = Camera.main.ScreenPointToRay(mousePos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit) && TouchManager.IsOverUI == false)
        {
            Vector3 position = hit.point;
            Quaternion rot = hit.transform.localRotation;
            GameObject prefab = Resources.Load<GameObject>("DM");
            GameObject new_dm = Instantiate(prefab, position, rot);
            // Pushes the new mesh 0.002 units along its own forward axis, away from the hit point.
            new_dm.transform.position += new_dm.transform.forward * 0.002f;
            MeshManager.selectedDM = new_dm.GetComponent<DMGenerator>();
            MeshManager.selectedDM.Init(areaType, size);

        }
    }

    Transform _rt;
}
