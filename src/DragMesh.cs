/*
 * Drives NGUI mesh thumbnails in the mesh panel. A click toggles this thumbnail as MeshManager's
 * CurMesh and, when a placed mesh is current with a different area type, replaces its shape. A
 * drag sums horizontal and vertical movement separately; only a mostly sideways drag turns into a
 * mesh drag, which disables scrolling, opens DragProductPanel with this thumbnail's texture and
 * marks it as CurMesh. Ending any drag closes the panel, re-enables scrolling and asks MeshManager
 * to release the drawing mesh with this areaType and size.
 */
using UnityEngine;
using com.sytelor;

//ui模型脚本
//用于NGUI下的拖拽生成脚本
public class DragMesh : MonoBehaviour
{
    /// <summary>
    /// 设置大小
    /// </summary>
    [SerializeField]
    public Vector2 size = Vector2.one;

    /// <summary>
    /// 将模型放置在画布上，相机跟着转动，模型会到处偏
    /// 需要人为的 纠正方向，这个变量是用来区分你需要哪个方向
    /// </summary>
    [SerializeField]
    public DMGenerator.AreaType areaType;

    /// <summary>
    /// Set when a drag starts and cleared when it ends; StartMeshDrag reads it.
    /// </summary>
    Transform _rt;

    /// <summary>
    /// _scrollDistance sums vertical deltas and _outDistanct horizontal ones, both reset in
    /// OnDragStart. _isDrag stays true until the mesh drag starts, so StartMeshDrag runs at most
    /// once per drag.
    /// </summary>
    float _scrollDistance;
    float _outDistanct;
    bool _isDrag;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += _OnSelect;
	}

	public void OnDragStart ()
	{
        _scrollDistance = 0;
        _outDistanct = 0;
        _isDrag = true;
		_rt = transform;
	}

	public void OnDrag (Vector2 v2)
	{
        // The horizontal total keeps its sign, so only rightward movement counts. For example,
        // deltas of +30 then +15 reach 45, which starts the mesh drag if the vertical total's
        // magnitude is under 40.
        _outDistanct += (v2.x);
        if (_isDrag)
        {
            //本意上来说是没有按到panel下__不作处理
            _scrollDistance += (v2.y);

            //往下滑需要往左生成
            //往上滑动需要往右出生
            //根据水平或者垂直确定上下或者左右
            var distance =  Mathf.Abs(_scrollDistance);
            if (distance < 40 && _outDistanct>40)
            {
                StartMeshDrag();
            }
        }


        //移动
        if (UIManager.isIpad)
        {
            // The drag preview follows the mouse on every call, whether or not a mesh drag has
            // started; UIManager.isIpad picks the UI camera.
            DragProductPanel._Instance._dragProduct.localPosition = DragProductPanel._Instance._dragProduct.parent.InverseTransformPoint(UIManager.IpadUICamera.ScreenToWorldPoint(Input.mousePosition));

        }
        else
        {
            DragProductPanel._Instance._dragProduct.localPosition = DragProductPanel._Instance._dragProduct.parent.InverseTransformPoint(UIManager.UICamera.ScreenToWorldPoint(Input.mousePosition));

        }
	}

	/// <summary>
	/// Also runs after a drag that stayed a vertical scroll, so ReleaseDrawingMesh and the OldMesh
	/// copy happen then too.
	/// </summary>
	public void OnDragEnd ()
	{
        DragProductPanel._Instance.Close();
        _rt = null;
        _isDrag = false;
        //恢复滑动
        MeshPanel.instance.ScrollViewList.ScrollView.enabled = true;
        Singleton<MeshManager>.Instance.ReleaseDrawingMesh(areaType, size);
        Singleton<MeshManager>.Instance.OldMesh = Singleton<MeshManager>.Instance.CurMesh;
            
    }

    private void StartMeshDrag()
    {
        _isDrag = false;
        PavingManager.IsDraging = true;
        MeshPanel.instance.ScrollViewList.ScrollView.enabled = false;

           
        // Control of any selected placed mesh is released before the preview opens.
        if (MeshManager.selectedDM)
        {
            Singleton<MeshManager>.Instance.ReleaseMeshControl();

        }
        //这种模型话用于将一个图片放到另外一个上，全面替换
        DragProductPanel._Instance.InfoSet(_rt.GetComponentInChildren<UITexture>().mainTexture,_rt.GetComponentInChildren<UITexture>().mainTexture.width, _rt.GetComponentInChildren<UITexture>().mainTexture.height);


        DragProductPanel._Instance.Open();

        //先进行一次信息匹配

        var infoCheck = _rt.GetComponent<MeshInfoCheck>();

        // Click runs only when this thumbnail's info check is not already the last one clicked.
        if (MeshInfoCheck._last != infoCheck)
        {
            infoCheck.Click();
        }

            Singleton<MeshManager>.Instance.CurMesh = this.gameObject;
    }

    private void _OnSelect(GameObject go)
    {
        //取消
        if (Singleton<MeshManager>.Instance.CurMesh == this.gameObject)
        {
            Singleton<MeshManager>.Instance.CurMesh = null;
        }
        else//替换或者选中
        {
            Singleton<MeshManager>.Instance.CurMesh = this.gameObject;
        }

        //模型替换了应该可以点击瓷砖
        if (MeshManager.CurMeshObject != null)
        {
            // The current placed mesh is rebuilt only when its area type differs from this
            // thumbnail's.
            if (MeshManager.CurMeshObject.GetComponent<DMGenerator>().MeshAreaType != areaType)
            {
                Singleton<MeshManager>.Instance.ReplaceMesh(MeshManager.CurMeshObject.transform, areaType);
            }

        }
    }
}
