/*
 * Lets an iPad panel item either select a mesh patch or, when dragged far enough sideways, show a
 * floating product preview and release a new patch on drop. Clicking toggles MeshManager's current
 * mesh, or swaps the controlled mesh's area type if one is already being controlled. OnDragStart
 * must run before OnDrag, since it sets the transform that StartMeshDrag reads.
 */
using com.sytelor;
using UnityEngine;

/// <summary>
/// Ipad端的拖拽面片组件;可拖拽生成实体面片
/// </summary>
public class IPAD_DragMesh : MonoBehaviour
{
    public DMGenerator.AreaType areaType;//面片类型
    private Transform _rt = null;
    private float _scrollDistance = 0f;
    private float _outDistanct = 0f;
    private bool _isDrag = false;//拖拽时,关闭操控面板,但不释放选中的物体
    public Vector2 size = Vector2.one;//长宽比

    private void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnSelect;
    }

    /// <summary>
    /// 拖拽生成面片
    /// </summary>
    public void OnDragStart()
    {
        _scrollDistance = 0;
        _outDistanct = 0f;
        _isDrag = true;
        MeshManager.Instance.CurMesh = gameObject;
        _rt = transform;
    }

    public void OnDrag(Vector2 v2)
    {
        _outDistanct += v2.x;
        if (_isDrag)
        {
            _scrollDistance += v2.y;
            // Horizontal travel must pass 40 while vertical stays within 40 either way, so a
            // vertical scroll does not start a drag; e.g. x total 45 and y total 10 starts one.
            if (Mathf.Abs(_scrollDistance) < 40 && _outDistanct > 40)
            {
                StartMeshDrag();
            }
        }
        // The preview follows the pointer on every move, mapped from screen to its parent's space
        // through the UI camera.
        DragProductPanel._Instance._dragProduct.localPosition = DragProductPanel._Instance._dragProduct.parent.InverseTransformPoint(UIManager.IpadUICamera.ScreenToWorldPoint(Input.mousePosition));
    }

    public void OnDragEnd()
    {
        DragProductPanel._Instance.Close();
        _rt = null;
        _isDrag = false;
        // Runs on every drag end, even if the threshold was never reached.
        MeshManager.Instance.ReleaseDrawingMesh(areaType, size);
    }

    /// <summary>
    /// 拖拽面片时
    /// </summary>
    private void StartMeshDrag()
    {
        // Clearing the flag stops the threshold check, so the preview is set up only once per
        // drag.
        _isDrag = false;//onDrag方法生效时，拖拽产品面片
        PavingManager.IsDraging = true;
        if (MeshManager.selectedDM)
        {
            // 已选中
            MeshManager.Instance.ReleaseMeshControl();
        }
        DragProductPanel._Instance.InfoSet(_rt.GetComponentInChildren<UITexture>().mainTexture, _rt.GetComponentInChildren<UITexture>().mainTexture.width, _rt.GetComponentInChildren<UITexture>().mainTexture.height);
        DragProductPanel._Instance.Open();
    }

    /// <summary>
    /// 选中，取消选中或切换面片
    /// </summary>
    private void _OnSelect(GameObject go)
    {
        Debug.Log("开始选择面片");
        if (MeshManager.CurMeshObject == null)//未选中,选中/取消选中
        {
            if (MeshManager.Instance.CurMesh == gameObject)
            {
                MeshManager.Instance.CurMesh = null;
            }
            else
            {
                // 选中当前的物体
                MeshManager.Instance.CurMesh = gameObject;
            }
        }
        else//正在控制面片
        {
            DMGenerator curDMGenerator = MeshManager.CurMeshObject.GetComponent<DMGenerator>();
            // A patch with the same area type leaves the controlled mesh unchanged.
            if (curDMGenerator.MeshAreaType != areaType)
            {
                // 替换拖拽的面片
                MeshManager.Instance.ReplaceMesh(MeshManager.CurMeshObject.transform, areaType);
            }
        }
    }
}
