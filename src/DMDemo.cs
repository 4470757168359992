/*
 * Handles left clicks in the scene to select or deselect placed mesh areas. A click is ignored, or
 * only ends dragging, when there is no main camera, a tile rotation, gap or offset mode is on, the
 * pointer is over UI, or mesh editing is off. Otherwise a ray that skips the UI layer decides.
 * Hitting a child of a mesh root, or a child of a controller under one, makes that root's
 * DMGenerator the selected one, highlights the hit object and shows the control panels. Hitting
 * any other collider clears the current mesh and hides the panels. A ray that hits nothing changes
 * nothing.
 */
using UnityEngine;
using com.sytelor;

public class DMDemo : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Camera.main == null)
            {
                return;
            }

            // Tile adjusting modes take the click, so dragging stops and selection is left
            // untouched.
            if (AppConfig.IsEnableTileRotation || AppConfig.IsEnableTileGap || AppConfig.IsEnableTileOffset)
            {
                PavingManager.IsDraging = false;
                return;
            }

            if (TouchManager.IsOverUI == true) return;


            // With mesh editing off, the selected mesh loses its control but stays assigned as
            // selectedDM.
            if (AppConfig.IsEnableMesh == false)
            {
                if (MeshManager.selectedDM != null)
                {
                    MeshManager.selectedDM.EnableControl = false;
                }

                PavingManager.IsDraging = false;
                return;
            }

            Vector3 mousePos = Input.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            RaycastHit hit;
            //射线检测商品和商品模型
            int layerMask = 1 << LayerMask.NameToLayer("UI");
            layerMask = ~layerMask;

            if (Physics.Raycast(ray, out hit, 10000, layerMask))
            {
                var ht = hit.transform;
                var htp = hit.transform.parent;
				//根据名字检测被射线击中的物体附属物是不是模型
                if (ht.parent != null && (ht.parent.name.Contains(AppConfig.MeshRootName)||htp.name.Contains(AppConfig.MeshController)))
                {
					//判断如果是添加的mesh又或者是市面上的mesh

					string meshRootName;//看看是不是hidemesh类型
					if (ht.parent.name.Contains(AppConfig.MeshRootName))
					{
                        meshRootName = ht.parent.name;
                    }
                    else
                    {
                        meshRootName = htp.parent.name;
                    }

                    //每次都能击中其他的mesh，调用的是其他mesh的_dmGenerator
                    //但是没有叫其他mesh的_dmGenerator的EnableControl设置为false,所以只需要在mesh确定被击中的时候，即可关闭打开突出显示
                    if (MeshManager.selectedDM)
                    {
                        MeshManager.selectedDM.EnableControl = false;

                    }

					// In finding mode every mesh highlight is switched off before only the hit one
					// is highlighted.
					if (Singleton<MeshManager>.Instance._isFinding)
					{
						Singleton<MeshManager>.Instance.SetAllMeshHighlight(false);
					}



                    // Transform.Find with a plain name searches direct children, so the root must
                    // sit directly under AppConfig.RoomSceneMeshRoot.
                    var meshRoot = AppConfig.RoomSceneMeshRoot.Find(meshRootName);
                    MeshManager.selectedDM = meshRoot.GetComponent<DMGenerator>();
                    MeshManager.selectedDM.EnableControl = true;

                    Singleton<MeshManager>.Instance.SetMeshHighlight(ht);


                    PavingManager.IsDraging = true;


                    //新模型被点到了
                    if (MeshManager.CurMeshObject != meshRoot.gameObject) MeshControlContentPanel.instance.Hide();
                    MeshManager.CurMeshObject = meshRoot.gameObject;
                    //之前没选中，之后选中了
					if (Singleton<MeshManager>.Instance._isFinding)
                    {
                        MeshPanel.instance.Show();
						MeshControlContentPanel.instance.Show();
						Singleton<MeshManager>.Instance._isFinding = false;
					}
                    //之前选中了，之后切换成另外一个
                    else
                    {
						MeshControlContentPanel.instance.Show();
					}
                }
				else
				{
                    
                    // A click on a non-mesh collider drops control from the selected DMGenerator
                    // but leaves MeshManager.selectedDM assigned.
                    if (MeshManager.selectedDM)
                    {
                        MeshManager.selectedDM.EnableControl = false;
                    }

					//没有之前事被选中，之后选中了null
					if (MeshManager.CurMeshObject != null&&!Singleton<MeshManager>.Instance._isFinding)
					{
						Singleton<MeshManager>.Instance.ResetMeshHighlight();
					}

					//之前有选中了mesh，之后取消选中，需要处理，但是_isFinding为true的话，panel已经被建设显示了
					if (MeshManager.CurMeshObject != null)
                    {
                        MeshManager.CurMeshObject = null;
                        Singleton<MeshManager>.Instance.CurMesh = null;
                        MeshInfoCheck.ResetMeshInfo();
                    }

                    //不能创建，正常放置
                    PavingManager.IsDraging = false;

					//隐藏panel
					if (Singleton<MeshManager>.Instance._isFinding)
					{
						MeshPanel.instance.Hide();
						MeshControlContentPanel.instance.Hide();
					}
					else
					{
                        MeshControlContentPanel.instance.Hide();
                    }
                }


            }
        }
    }
}
