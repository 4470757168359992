/*
 * Drives tile paving in a Unity room scene: each frame, unless a tile is being dragged or the
 * pointer is over UI, it reads single-touch state and, depending on the AppConfig mode flags,
 * highlights paving areas, opens a gap or scale adjustment on a tapped area, hands the tap to
 * MeshManager, or paves the tapped area. Paving uses the static paving type and up to four
 * products (main, red, green, blue). OnPavingTile loads the mask and gap images and then each
 * product picture through nested callbacks, and _Excute writes them into the mesh material through
 * a PavingFactory method chosen by name. Which areas a paving type may cover comes from a product
 * type's paving_area string, fetched by _GetPavingArea and matched by substring, and each raycast
 * first narrows colliders to those areas through _FilterCollider. The static paving type should be
 * set before the red, green and blue products, because their setters read its channel count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// 铺砖管理
    /// </summary>
    public class PavingManager : Singleton<PavingManager>
    {
        /// <summary>
        /// The mesh most recently highlighted by _OnHightlight; clearing the highlight does not
        /// reset it, so it keeps pointing at the last mesh that was lit.
        /// </summary>
        private Transform _lastHightlightMesh;
        /// <summary>
        /// 上一个显示区域
        /// </summary>
        private Transform _lastTran;
        /// <summary>
        /// Global light intensity saved when a gap or scale adjustment dims an old-style scene, and
        /// restored by OnAdjustEnded; new scenes leave it untouched.
        /// </summary>
        private float _lastGlobalLightIntensity;
        /// <summary>
        /// 上一帧鼠标位置
        /// </summary>
        private Vector3 _lastMousePos;

        /// <summary>
        /// 是否被拖拽
        /// </summary>
        public static bool IsDraging { get { return MouseOrbitZoom1.IsPause; } set { MouseOrbitZoom1.IsPause = value; } }
        /// <summary>
        /// 获取或设置铺贴类型
        /// </summary>
        public static PavingTypeItem PavingTypeItem { get; set; }
        /// <summary>
        /// 主花色
        /// </summary>
        public static GoodsListItem ProductItem_Main { get; set; }

        /// <summary>
        /// 红花色
        /// </summary>
        private static GoodsListItem _productItem_Red;
        /// <summary>
        /// What is stored depends on the paving type current at the moment of assignment: with
        /// display_channel_number below 2 the red product becomes null. For example, channel number
        /// "3" keeps red and green but makes the blue setter store null. With no paving type set,
        /// the value is stored as given, and setting the paving type afterwards does not clear it.
        /// A non-numeric channel number makes int.Parse throw. The getter is private, so only this
        /// class reads the stored product.
        /// </summary>
        public static GoodsListItem ProductItem_Red
        {
            private get { return PavingManager._productItem_Red; }
            set {
                if(PavingTypeItem != null && int.Parse(PavingTypeItem.display_channel_number) < 2)
                {
                    PavingManager._productItem_Red = null;
                }
                else
                {
                    PavingManager._productItem_Red = value;
                } }
        }

        /// <summary>
        /// 绿花色
        /// </summary>
        private static GoodsListItem _productItem_Green;
        /// <summary>
        /// Same rule as the red setter with a threshold of 3: green is kept only when the paving
        /// type shows at least three channels, or when no paving type is set.
        /// </summary>
        public static GoodsListItem ProductItem_Green
        {
            private get { return PavingManager._productItem_Green; }
            set {
                if (PavingTypeItem != null && int.Parse(PavingTypeItem.display_channel_number) < 3)
                {
                    PavingManager._productItem_Green = null;
                }
                else
                {
                    PavingManager._productItem_Green = value;
                }
            }
        }

        /// <summary>
        /// 蓝花色
        /// </summary>
        private static GoodsListItem _productItem_Blue;
        /// <summary>
        /// Same rule with a threshold of 4: blue is kept only for a four-channel paving type, or
        /// when no paving type is set.
        /// </summary>
        public static GoodsListItem ProductItem_Blue
        {
            private get { return PavingManager._productItem_Blue; }
            set {
                if (PavingTypeItem != null && int.Parse(PavingTypeItem.display_channel_number) < 4)
                {
                    PavingManager._productItem_Blue = null;
                }
                else
                {
                    PavingManager._productItem_Blue = value;
                }
            }
        }

        /// <summary>
        /// Together with _lastPavingMesh, remembers the target of the last _Excute call that got
        /// past its repeat check, so a repeat request with unchanged textures can return early.
        /// </summary>
        private PavingTypeItem _lastPavingType;
        private Transform _lastPavingMesh;

        /// <summary>
        /// Lets other code react when a tap opens a gap or scale adjustment on an area.
        /// </summary>
        public event Action<Renderer> onAreaSettingEvent;
        /// <summary>
        /// Touch handling is skipped while a tile is dragged, which also pauses MouseOrbitZoom1
        /// through IsDraging, and while the pointer is over UI.
        /// </summary>
        private void Update()
        {
            if (!PavingManager.IsDraging && !TouchManager.IsOverUI)
            {
                OnClickMesh();
            }
        }

        /// <summary>
        /// 开始拖动铺贴
        /// </summary>
        public void OnDragTile()
        {
            // Dragging pauses the orbit camera. The area display and highlighting all happen
            // inside the _GetPavingArea callback, so with no paving type selected nothing beyond
            // the pause occurs. A hit is lit green when its parent is under the mesh root or its
            // parent's name appears in the area string; otherwise only the previous highlight is
            // cleared.
            IsDraging = true;

            this._GetPavingArea((pavingArea) =>
            {
                if (pavingArea != null && pavingArea.Contains(PavingAreaType.QBJQ.ToString()))
                {
                    PavingAreaUtility.Show(PavingAreaType.QBJQ, true);
                }

                if (pavingArea != null && pavingArea.Contains(PavingAreaType.TPH.ToString()))
                {
                    PavingAreaUtility.Show(PavingAreaType.TPH, true);
                }

                if (pavingArea != null && pavingArea.Contains(PavingAreaType.DPH.ToString()))
                {
                    PavingAreaUtility.Show(PavingAreaType.DPH, true);
                }

                RaycastHit? hit = this._GetMainCameraRaycastHit();
                if (hit.HasValue)
                {
                    Transform tran = hit.Value.transform;
                    if (pavingArea != null && tran.parent.name.Contains(AppConfig.MeshRootName))
                    {
                        _OnHightlight(_lastHightlightMesh, false, Color.green);
                        _OnHightlight(tran, true, Color.green);
                    }
                    else if (pavingArea != null && pavingArea.Contains(tran.parent.name))
                    {
                        _OnHightlight(_lastHightlightMesh, false, Color.green);
                        _OnHightlight(tran, true, Color.green);
                    }
                    else
                    {
                        _OnHightlight(_lastHightlightMesh, false, Color.green);
                    }
                }
            });
        }

        /// <summary>
        /// 释放铺贴
        /// </summary>
        public void OnReleaseTile()
        {
            // Clears the drag highlight, resumes the camera, then paves whatever lies under the
            // pointer at release; _OnPavingTile raycasts again rather than reusing the drag hit.
            _OnHightlight(_lastHightlightMesh, false, Color.green);

            PavingManager.IsDraging = false;

            this._OnPavingTile();
        }

        /// <summary>
        /// 调整结束
        /// </summary>
        public void OnAdjustEnded()
        {
            // _lastTran is set by a gap or scale tap and cleared here, so with no adjustment open
            // this does nothing.
            if (_lastTran == null)
            {
                return;
            }
            // Meshes under the mesh root have their lighting reset through MeshManager; other
            // areas get their material light intensity set back to 0.
            bool isMesh = false;
            if (_lastTran.parent.name.Contains(AppConfig.MeshRootName))
            {
                isMesh = true;
            }
            Renderer renderer = this._lastTran.GetComponent<Renderer>();
            if (renderer != null)
            {
                // In Unity, renderer.material gives this renderer its own material instance, so
                // the light change stays on this area, unlike the sharedMaterial used for
                // highlighting.
                Material material = renderer.material;
                if (!AppConfig.IsNewScene)
                {
                    ShaderUtility.GlobalLightIntensity = _lastGlobalLightIntensity;
                }
                else
                {
                    ShaderUtility.SetGlobalLoghtIntensity(0);
                }
                if (!isMesh)
                {
                    ShaderUtility.UseDefaultLightIntensity(material, 0);
                }
                else
                {
                    MeshManager.Instance.CurrentMeshLightState(_lastTran, false);
                }
            }
            // Cleared so a second call returns at the guard and the next tap starts a fresh
            // adjustment.
            _lastTran = null;
        }

        /// <summary>
        /// 手指操作瓷砖
        /// </summary>
        public void OnClickMesh()
        {
            // While hotspot editing is on, touches are ignored here entirely. In each frame at
            // most one touch-phase branch runs, checked in the order began, stationary, moved,
            // ended.
            if (HotspotManager.Instance.IsEditing)
            {
                return;
            }

            if (TouchManager.IsSingleTouchBegan)        // 单指触碰开始
            {
                // The start position is kept so the ended branch can tell a tap, moved under 2
                // pixels, from a drag.
                _lastMousePos = Input.mousePosition;

                if (AppConfig.IsEnableTileRotation)
                {
                    this._GetMainCameraRaycastHit();
                }
                else if (AppConfig.IsEnableTileOffset)
                {
                    this._GetMainCameraRaycastHit();
                }
            }
            else if (TouchManager.IsSingleTouchStationary)        // 单指触碰保持不动
            {
                // 点击多个区域时的区域高亮
                if (!MouseOrbitZoom1.IsRotating && !PanoramaCameraController.IsRotating && !AppConfig.IsAutoRotateCamera && 
                    !AppConfig.IsEnableTileRotation && !AppConfig.IsEnableTileGap && !AppConfig.IsEnableTileOffset && 
                    !AppConfig.IsEnableMesh)
                {
                    // Runs only in plain viewing, with no camera rotation or auto-rotation and
                    // none of the rotation, gap, offset or mesh modes on. A null area string,
                    // including a failed lookup, does nothing; otherwise a touched area outside
                    // the allowed set, and not under the mesh root, is lit red with a prompt that
                    // the product cannot be applied there.
                    this._GetPavingArea((pavingArea) =>
                    {
                        if (pavingArea == null)
                        {
                            return;
                        }
                        if (pavingArea.Contains(PavingAreaType.QBJQ.ToString()))
                        {
                            PavingAreaUtility.Show(PavingAreaType.QBJQ, true);
                        }

                        if (pavingArea.Contains(PavingAreaType.TPH.ToString()))
                        {
                            PavingAreaUtility.Show(PavingAreaType.TPH, true);
                        }

                        if (pavingArea.Contains(PavingAreaType.DPH.ToString()))
                        {
                            PavingAreaUtility.Show(PavingAreaType.DPH, true);
                        }

                        RaycastHit? hit = this._GetMainCameraRaycastHit();
                        if (hit.HasValue)
                        {
                            // Substring test: the parent name must appear somewhere in the area
                            // string for the hit to count as allowed.
                            if (!pavingArea.Contains(hit.Value.transform.parent.name))
                            {
                                if (!hit.Value.transform.parent.name.Contains(AppConfig.MeshRootName))
                                {
                                    _OnHightlight(hit.Value.transform, true, Color.red);

                                    PopupManager.Prompt("选择的产品（或铺贴方案）不能应用到该区域...", 2f, 1f);
                                }
                            }
                        }
                    });
                }
            }
            else if (TouchManager.IsSingleTouchMoved)     // 单指触碰拖动
            {
                // Any finger movement clears the red highlight set by the stationary branch.
                _OnHightlight(_lastHightlightMesh, false, Color.red);
            }
            else if (TouchManager.IsSingleTouchEnded)     // 单指触碰结束
            {
                // Only a tap acts: for example, a release 1.5 pixels from the start passes, while
                // 3 pixels counts as a drag and only clears the highlight below.
                if (Vector3.Distance(Input.mousePosition, _lastMousePos) < 2f)
                {
                    if (AppConfig.IsEnableTileRotation)
                    {

                    }
                    else if (AppConfig.IsEnableTileOffset)
                    {

                    }
                    else if (AppConfig.IsEnableTileGap || AppConfig.IsEnableTileScale)
                    {
                        RaycastHit? hit = this._GetMainCameraRaycastHit();

                        if (hit.HasValue)
                        {
                            PavingAreaController controller = hit.Value.transform.GetComponent<PavingAreaController>();

                            //明装管 龙骨
                            string[] notConfigPaving = new string[] { "PH", "BJQ", "LDD", "LMZ", "TLM", "FM" };
                            // Gap support is decided by substrings of the hit object's own name,
                            // and any listed token disables it. Because the match is by substring,
                            // "PH" also excludes names such as "TPH" or "DPH".
                            bool isSupportGap = true;
                            foreach (var notPaving in notConfigPaving)
                            {
                                if (hit.Value.transform.name.Contains(notPaving))
                                {
                                    isSupportGap = false;
                                    break;
                                }
                            }

                            // Gap mode checks only the name tokens; scale mode checks only the
                            // PavingAreaController, and an area without that component passes the
                            // scale check.
                            if (AppConfig.IsEnableTileGap && !isSupportGap)
                            {
                                PopupManager.Prompt("该区域不支持砖缝调节", 2f, 1f);
                            }
                            else if (AppConfig.IsEnableTileScale && null != controller && !controller.SupportScale)
                            {
                                PopupManager.Prompt("该区域不支持缩放调节", 2f, 1f);
                            }
                            else
                            {
                                Transform tran = hit.Value.transform;

                                // Objects whose parent name contains the mesh controller name are
                                // left alone; this return leaves OnClickMesh, so the highlight
                                // clear at the end of the ended branch is not reached for this
                                // tap.
                                if (tran.parent.name.Contains(AppConfig.MeshController))
                                {
                                    return;
                                }

                                // An adjustment still open on an area is ended first. The current
                                // global intensity is saved before the scene is dimmed, so
                                // OnAdjustEnded can restore it. New scenes use fixed values
                                // instead: -0.5 now, and 0 when the adjustment ends.
                                OnAdjustEnded();
                                if (!AppConfig.IsNewScene)
                                {
                                    _lastGlobalLightIntensity = ShaderUtility.GlobalLightIntensity;

                                    ShaderUtility.GlobalLightIntensity = 0.1f;
                                }
                                else
                                {
                                    ShaderUtility.SetGlobalLoghtIntensity(-0.5f);
                                }

                                // The tapped area becomes the open adjustment. It stands out
                                // against the dimmed scene through a material intensity of 1 in
                                // old scenes or 0.1 in new scenes, or through MeshManager for
                                // meshes under the mesh root.
                                _lastTran = tran;
                                bool isMesh = false;
                                if (_lastTran.parent.name.Contains(AppConfig.MeshRootName))
                                {
                                    isMesh = true;
                                }
                                Renderer renderer = this._lastTran.GetComponent<Renderer>();
                                if (renderer != null)
                                {
                                    Material material = renderer.material;
                                    if (!isMesh)
                                    {
                                        if (!AppConfig.IsNewScene)
                                        {
                                            ShaderUtility.UseDefaultLightIntensity(material, 1);
                                        }
                                        else
                                        {
                                            ShaderUtility.UseDefaultLightIntensity(material, 0.1f);
                                        }
                                    }
                                    else
                                    {
                                        MeshManager.Instance.CurrentMeshLightState(_lastTran, true);
                                    }
                                    // Subscribers receive the renderer only after the area has
                                    // been lit, and not at all for an area without a Renderer.
                                    if (this.onAreaSettingEvent != null)
                                    {
                                        this.onAreaSettingEvent(renderer);
                                    }
                                }
                            }
                        }
                    }
                    else if (AppConfig.IsEnableMesh)
                    {
                        // Mesh mode hands the tap to MeshManager instead of paving.
                        CheckCreateMesh();
                    }
                    else
                    {
                        // With no adjustment or mesh mode on, a tap paves the tapped area with the
                        // current paving type and products.
                        this._OnPavingTile();
                    }
                }

                // Runs after every ended touch, tap or not, clearing any red highlight left by the
                // stationary branch.
                _OnHightlight(_lastHightlightMesh, false, Color.red);
            }
        }

        /// <summary>
        /// 高光控制
        /// </summary>
        /// <param name="t">要高光显示的mesh</param>
        /// <param name="isHighlight">是否开启高光显示 true or false</param>
        /// <param name="highlightColor">当前高光显示的值</param>
        private void _OnHightlight(Transform t, bool isHighlight, Color highlightColor)
        {
            // The highlight is written to sharedMaterial, so in Unity it shows on every renderer
            // sharing that material, not only on t. Only turning a highlight on updates
            // _lastHightlightMesh; turning it off sets the color to black and the intensity to 0
            // but keeps the mesh reference.
            if (t == null || t.GetComponent<Renderer>() == null)
            {
                return;
            }

            Material material = t.GetComponent<Renderer>().sharedMaterial;
            if (isHighlight)
            {
                _lastHightlightMesh = t;
                ShaderUtility.SetHighlightColor(material, highlightColor);
                ShaderUtility.SetHighlightIntensity(material, 0.2f);
            }
            else
            {
                ShaderUtility.SetHighlightColor(material, Color.black);
                ShaderUtility.SetHighlightIntensity(material, 0);
            }
        }

        /// <summary>
        /// 给区域铺砖
        /// </summary>
        private void _OnPavingTile()
        {
            // No paving while the camera auto-rotates.
            if (AppConfig.IsAutoRotateCamera)
            {
                return;
            }

            RaycastHit? hit = this._GetMainCameraRaycastHit();
            if (hit.HasValue)
            {
                Transform tran = hit.Value.transform;

                // The gap image type is read from the hit material's _GapImageType property and
                // used as the type for loading both the mask and gap images in OnPavingTile. The
                // hit object must have a Renderer here.
                int type = tran.GetComponent<Renderer>().sharedMaterial.GetInt("_GapImageType");
                NewGoodsListItem productMain = null;
                NewGoodsListItem productRed = null;
                NewGoodsListItem productGreen = null;
                NewGoodsListItem productBlue = null;
                 // Each selected product is wrapped with its current index, and a null slot stays
                 // null. The red, green and blue values have already been filtered by their
                 // setters against the paving type's channel count.
                 if(ProductItem_Main != null)
                    productMain = this.ChangeToNewGood(ProductItem_Main);
                 if(ProductItem_Red != null)
                    productRed = this.ChangeToNewGood(ProductItem_Red);
                if (ProductItem_Green != null)
                    productGreen = this.ChangeToNewGood(ProductItem_Green);
                if (ProductItem_Blue != null)
                    productBlue = this.ChangeToNewGood(ProductItem_Blue);

                Debug.Log("当前产品的砖缝图类型是：" + type);
                this.OnPavingTile(PavingManager.PavingTypeItem, tran, productMain, productRed, productGreen,productBlue, true, type);
            }
        }

        /// <summary>
        /// 将GoodsListItem转换为NewGoodsListItem
        /// </summary>
        /// <param name="goods"></param>
        /// <returns></returns>
        private List<NewGoodsListItem> ChangeToNewGoodsList(List<GoodsListItem> goods)
        {
            // Maps each item to a NewGoodsListItem carrying its current index, keeping the order;
            // an empty list gives an empty result.
            List<NewGoodsListItem> result = new List<NewGoodsListItem>();
            goods.ForEach((item) =>
            {
                result.Add(new NewGoodsListItem(item, item.GetCurrentIndex()));
            });

            return result;
        }

        /// <summary>
        /// 将GoodsListItem转换为NewGoodsListItem
        /// </summary>
        /// <param name="good"></param>
        /// <returns></returns>
        private NewGoodsListItem ChangeToNewGood(GoodsListItem good)
        {
            // Pairs the good with the index GetCurrentIndex returns at the time of the call.
            return new NewGoodsListItem(good, good.GetCurrentIndex());
        }

        /// <summary>
        /// Paves one mesh with a paving type and up to four products; isRecord decides whether the
        /// area's PavingAreaScheme records the choice. A null paving type shows a prompt, while a
        /// null mesh returns silently. The work runs in nested callbacks: mask image, gap image,
        /// then the main, red, green and blue pictures, ending in a single _Excute call.
        /// </summary>
        public void OnPavingTile(PavingTypeItem pavingType, Transform mesh, NewGoodsListItem productMain, NewGoodsListItem productRed, NewGoodsListItem productGreen, NewGoodsListItem productBlue, bool isRecord = true, int type = 1)
        {
            if (pavingType == null)
            {
                PopupManager.Prompt("请先选择产品再进行换砖！", 2f, 1f);
                return;
            }
            if (null == mesh)
            {
                return;
            }

            // productList always holds four slots in the order main, red, green, blue, with null
            // for unused ones; it is what gets recorded, saved and counted later.
            List<NewGoodsListItem> productList = new List<NewGoodsListItem>();
            productList.Insert(0, productMain);
            productList.Insert(1, productRed);
            productList.Insert(2, productGreen);
            productList.Insert(3, productBlue);

            // Mask and gap images both come from the paving type, selected by PavingType.Mask or
            // PavingType.Gap plus the gap image type. Their scale and offset strings go through
            // _StringToVector2, and rotations are parsed with the invariant culture, so "1.5"
            // reads as 1.5 whatever the device locale.
            pavingType.GetImage((maskTex) =>
            {
                TextureInfo maskTexInfo = new TextureInfo(maskTex);
                maskTexInfo.Scale = this._StringToVector2(pavingType.mask_scale_times);
                maskTexInfo.Offset = this._StringToVector2(pavingType.mask_offset);
                maskTexInfo.Rotation = float.Parse(pavingType.mask_rotation, CultureInfo.InvariantCulture);

                pavingType.GetImage((gapTex) =>
                {
                    TextureInfo gapTexInfo = new TextureInfo(gapTex);
                    gapTexInfo.Scale = this._StringToVector2(pavingType.gap_scale_times);
                    gapTexInfo.Offset = this._StringToVector2(pavingType.gap_offset);
                    gapTexInfo.Rotation = float.Parse(pavingType.gap_rotation, CultureInfo.InvariantCulture);

                    // The main product is checked only after both images have loaded, so the
                    // prompt appears after that loading.
                    if (productMain == null)
                    {
                        PopupManager.Prompt("请先选择产品再进行换砖！", 2f, 1f);
                        return;
                    }

                    productMain.good.GetPicture_1024((mainTex) =>
                    {
                        CullPictureInfo mainInfo = productMain.good.GetCurrentInfo();
                        // Tile size comes from the selected cut info when one exists and the
                        // current index is not 0; at index 0 or with no info, the good's own
                        // horizontal and vertical strings are used. Either way the value is parsed
                        // as an invariant-culture float.
                        string Horizontal = (null != mainInfo && productMain.good.GetCurrentIndex() != 0) ? mainInfo.width.ToString() : productMain.good.horizontal;
                        string Vertical = (null != mainInfo && productMain.good.GetCurrentIndex() != 0) ? mainInfo.height.ToString() : productMain.good.vertical;
                        TextureInfo mainTexInfo = new TextureInfo(mainTex, float.Parse(Horizontal, CultureInfo.InvariantCulture), float.Parse(Vertical, CultureInfo.InvariantCulture));
                        // Product textures get zero scale; the tile size is carried in the
                        // TextureInfo built just above.
                        mainTexInfo.Scale = new Vector2(0, 0);
                        mainTexInfo.Offset = this._StringToVector2(pavingType.main_offset);
                        mainTexInfo.Rotation = 0;
                        // The chain stops at the first missing product: every remaining channel is
                        // filled with the main texture, using the main size and scale but that
                        // channel's own offset and rotation from the paving type. For example,
                        // with main and green set but red null, green is never loaded and all
                        // three color channels show the main texture.
                        if (productRed == null)
                        {
                            this._Excute(pavingType, mesh, maskTexInfo, gapTexInfo, mainTexInfo, new TextureInfo(mainTex, mainTexInfo.Size, mainTexInfo.Scale, this._StringToVector2(pavingType.red_offset), float.Parse(pavingType.red_rotation, CultureInfo.InvariantCulture)),
                                new TextureInfo(mainTex, mainTexInfo.Size, mainTexInfo.Scale, this._StringToVector2(pavingType.green_offset), float.Parse(pavingType.green_rotation, CultureInfo.InvariantCulture)), 
                                new TextureInfo(mainTex, mainTexInfo.Size, mainTexInfo.Scale, this._StringToVector2(pavingType.blue_offset), float.Parse(pavingType.blue_rotation, CultureInfo.InvariantCulture)), productList, isRecord);
                            return;
                        }

                        productRed.good.GetPicture_1024((redTex) =>
                        {
                            CullPictureInfo redInfo = productRed.good.GetCurrentInfo();
                            string redHorizontal = null != redInfo && productRed.good.GetCurrentIndex() != 0 ? redInfo.width.ToString() : productRed.good.horizontal;
                            string redVertical = null != redInfo && productRed.good.GetCurrentIndex() != 0 ? redInfo.height.ToString() : productRed.good.vertical;
                            TextureInfo redTexInfo = new TextureInfo(redTex, float.Parse(redHorizontal, CultureInfo.InvariantCulture), float.Parse(redVertical, CultureInfo.InvariantCulture));
                            redTexInfo.Scale = new Vector2(0, 0);
                            redTexInfo.Offset = this._StringToVector2(pavingType.red_offset);
                            redTexInfo.Rotation = float.Parse(pavingType.red_rotation, CultureInfo.InvariantCulture);
                            // Red is loaded; a missing green fills both green and blue from the
                            // main texture in the same way.
                            if (productGreen == null)
                            {
                                this._Excute(pavingType, mesh, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, new TextureInfo(mainTex, mainTexInfo.Size, mainTexInfo.Scale, this._StringToVector2(pavingType.green_offset), float.Parse(pavingType.green_rotation, CultureInfo.InvariantCulture)), new TextureInfo(mainTex, mainTexInfo.Size, mainTexInfo.Scale, this._StringToVector2(pavingType.blue_offset), float.Parse(pavingType.blue_rotation, CultureInfo.InvariantCulture)), productList, isRecord);
                                return;
                            }

                            productGreen.good.GetPicture_1024((greenTex) =>
                            {
                                CullPictureInfo greenInfo = productGreen.good.GetCurrentInfo();
                                string greenHorizontal = null != greenInfo && productGreen.good.GetCurrentIndex() != 0 ? greenInfo.width.ToString() : productGreen.good.horizontal;
                                string greenVertical = null != greenInfo && productGreen.good.GetCurrentIndex() != 0 ? greenInfo.height.ToString() : productGreen.good.vertical;
                                TextureInfo greenTexInfo = new TextureInfo(greenTex, float.Parse(greenHorizontal, CultureInfo.InvariantCulture), float.Parse(greenVertical, CultureInfo.InvariantCulture));
                                greenTexInfo.Scale = new Vector2(0, 0);
                                greenTexInfo.Offset = this._StringToVector2(pavingType.green_offset);
                                greenTexInfo.Rotation = float.Parse(pavingType.green_rotation, CultureInfo.InvariantCulture);
                                // A missing blue fills only the blue channel from the main
                                // texture.
                                if (productBlue == null)
                                {
                                    this._Excute(pavingType, mesh, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, new TextureInfo(mainTex, mainTexInfo.Size, mainTexInfo.Scale, this._StringToVector2(pavingType.blue_offset), float.Parse(pavingType.blue_rotation, CultureInfo.InvariantCulture)), productList, isRecord);
                                    return;
                                }
                                // Each picture request passes the product's current index, the
                                // same index that chose its size above.
                                productBlue.good.GetPicture_1024((blueTex) =>
                                {
                                    CullPictureInfo blueInfo = productBlue.good.GetCurrentInfo();
                                    string blueHorizontal = null != blueInfo && productBlue.good.GetCurrentIndex() != 0 ? blueInfo.width.ToString() : productBlue.good.horizontal;
                                    string blueVertical = null != blueInfo && productBlue.good.GetCurrentIndex() != 0 ? blueInfo.height.ToString() : productBlue.good.vertical;
                                    TextureInfo blueTexInfo = new TextureInfo(blueTex, float.Parse(blueHorizontal, CultureInfo.InvariantCulture), float.Parse(blueVertical, CultureInfo.InvariantCulture));
                                    blueTexInfo.Scale = new Vector2(0, 0);
                                    blueTexInfo.Offset = this._StringToVector2(pavingType.blue_offset);
                                    blueTexInfo.Rotation = float.Parse(pavingType.blue_rotation, CultureInfo.InvariantCulture);
                                    this._Excute(pavingType, mesh, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, productList, isRecord);
                                },productBlue.good.GetCurrentIndex());

                            }, productGreen.good.GetCurrentIndex());
                        }, productRed.good.GetCurrentIndex());
                    }, productMain.good.GetCurrentIndex());
                }, PavingType.Gap, type);

            }, PavingType.Mask,type);
        }

        /// <summary>
        /// 将以字符串拼接的数字转换为以Vector2类型返回
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private Vector2 _StringToVector2(string str)
        {
            // Parses "x,y" with the invariant culture: "1.5,2" gives (1.5, 2) and ",4" gives (0,
            // 4). Null, empty, a single value such as "3", or three parts such as "1,2,3" all give
            // (0, 0). A part that is not a number makes float.Parse throw.
            if (string.IsNullOrEmpty(str))
            {
                return new Vector2();
            }
            char[] delimiter = new char[] { ',' };
            string[] arr = str.Split(delimiter);
            if (arr == null)
            {
                return new Vector2();
            }
            else if (arr.Length == 2)
            {
                float x = string.IsNullOrEmpty(arr[0]) ? 0 : float.Parse(arr[0], CultureInfo.InvariantCulture);
                float y = string.IsNullOrEmpty(arr[1]) ? 0 : float.Parse(arr[1], CultureInfo.InvariantCulture);
                return new Vector2(x, y);
            }
            else
            {
                return new Vector2();
            }
        }

        /// <summary>
        /// 查找铺贴的区域
        /// </summary>
        /// <param name="pavingTypeItem"></param>
        /// <param name="callback"></param>
        private void _GetPavingArea(Action<string> callback, PavingTypeItem pavingTypeItem = null)
        {
            // Results come only through the callback. With neither an argument nor a static paving
            // type, it returns without ever calling back, so callers do not receive null in that
            // case.
            if (callback == null)
            {
                return;
            }

            if (pavingTypeItem == null)
            {
                if (PavingManager.PavingTypeItem != null)
                {
                    pavingTypeItem = PavingManager.PavingTypeItem;
                }
                else
                {
                    return;
                }
            }

            // The callback receives null when the product type list fails to load, has no list, or
            // holds no matching type; otherwise it gets that type's paving_area string, which
            // callers test with substring Contains.
            ModelInfo.GetProductTypeList((kvp) =>
            {
                if (kvp.Key && kvp.Value != null && kvp.Value.list != null)
                {
                    ProductTypeItem pti = kvp.Value.list.Find((item) =>
                    {
                        // Paving types whose thumbnail name starts with "PH" always map to product
                        // type id "5", whatever their own product_type_id says.
                        if (pavingTypeItem.thumbnail_name.StartsWith("PH"))
                        {
                            return item.id == "5";
                        }
                        else
                        {
                            return item.id == pavingTypeItem.product_type_id;
                        }
                        
                    });

                    if (pti != null)
                    {
                        callback(pti.paving_area);
                    }
                    else
                    {
                        callback(null);
                    }
                }
                else
                {
                    callback(null);
                }
            }, false);
        }

        /// <summary>
        /// Applies loaded textures to the mesh's shared material after a repeat check and an area
        /// check. The area check and all effects run inside the _GetPavingArea callback for this
        /// paving type, so a rejected area leaves the material, records and counts unchanged.
        /// </summary>
        private void _Excute(PavingTypeItem pavingType, Transform mesh, TextureInfo maskTexInfo, TextureInfo gapTexInfo, TextureInfo mainTexInfo, TextureInfo redTexInfo, TextureInfo greenTexInfo, TextureInfo blueTexInfo, List<NewGoodsListItem> productList, bool isRecord)
        {
            Renderer renderer = mesh.GetComponent<Renderer>();
            if (renderer == null)
            {
                return;
            }
            Material mat = renderer.sharedMaterial;
            // Repeat check: same paving type and mesh as last time, the main texture already on
            // the material, and a mesh not under the mesh root. The channels the type displays are
            // then compared: "2" checks red, "3" red and green, "4" all three. Any other channel
            // number, such as "1", returns at once, since only the main texture matters. If any
            // compared channel differs, painting goes ahead.
            if (_lastPavingType != null && _lastPavingType == pavingType && _lastPavingMesh != null && _lastPavingMesh == mesh && mainTexInfo.Texture == mat.mainTexture && !mesh.parent.name.Contains(AppConfig.MeshRootName))
            {
                switch (pavingType.display_channel_number)
                {
                    case "2":
                        if (redTexInfo.Texture == ShaderUtility.GetRedTexture(mat))
                            return;
                        break;
                    case "3":
                        if (redTexInfo.Texture == ShaderUtility.GetRedTexture(mat) && greenTexInfo.Texture == ShaderUtility.GetGreenTexture(mat))
                            return;
                        break;
                    case "4":
                        if (redTexInfo.Texture == ShaderUtility.GetRedTexture(mat) && greenTexInfo.Texture == ShaderUtility.GetGreenTexture(mat) && blueTexInfo.Texture == ShaderUtility.GetBlueTexture(mat))
                            return;
                        break;
                    default:
                        return;
                }
            }

            // Set before the area check, so even a call rejected by area counts as the last paving
            // for the next repeat check.
            _lastPavingType = pavingType;
            _lastPavingMesh = mesh;
            _GetPavingArea((pavingArea) =>
            {
                if (pavingArea != null && (pavingArea.Contains(mesh.parent.name) || mesh.parent.name.Contains(AppConfig.MeshRootName)))
                {
                    // isRecord governs only the PavingAreaScheme record; the scheme save and usage
                    // counting below run either way.
                    if (isRecord)
                    {
                        var schemeRecord = mesh.GetComponent<PavingAreaScheme>();
                        if (schemeRecord != null)
                        {
                            schemeRecord.Record(pavingType, productList);
                        }
                    }
                    // Meshes whose names contain "BDX" or "BDJ", paved with product type "1",
                    // always use PavingFactory.YX, skipping the shader swap and the named method.
                    if ((mesh.name.Contains("BDX") || mesh.name.Contains("BDJ")) && pavingType.product_type_id == "1")
                    {
                        PavingFactory.YX(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
                    }
                    else
                    {
                        // The paving type names both a shader and a PavingFactory method. An empty
                        // shader name defaults to "SYTELOR/Opaque/M", and if Shader.Find cannot
                        // locate the chosen shader, "SYTELOR/Opaque/MRGB" is used. The method is
                        // found by name through reflection and invoked with a null target and
                        // eight arguments, so it has to be a public static method taking that
                        // list; when none is found, PavingFactory.QD runs instead.
                        string shaderName = string.IsNullOrEmpty(pavingType.shader_name) ? "SYTELOR/Opaque/M" : pavingType.shader_name;
                        MethodInfo methodInfo = typeof(PavingFactory).GetMethod(pavingType.method_name);
                        if (mat.shader.name != shaderName)
                        {
                            mat.shader = Shader.Find(shaderName) ?? Shader.Find("SYTELOR/Opaque/MRGB");
                        }

                        // The global rotation is saved, set to 0 while the factory method writes
                        // the material, then restored; for example, a rotation of 90 is read,
                        // zeroed, and put back as 90 afterwards.
                        float globalRotation = ShaderUtility.GetGlobalRotation(mat);
                        ShaderUtility.SetGlobalRotation(mat, 0);
                        if (methodInfo != null)
                        {
                            methodInfo.Invoke(null, new object[] { mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh });
                        }
                        else
                        {
                            PavingFactory.QD(mat, maskTexInfo, gapTexInfo, mainTexInfo, redTexInfo, greenTexInfo, blueTexInfo, mesh);
                        }
                        ShaderUtility.SetGlobalRotation(mat, globalRotation);
                    }
                    //记录
                    RoomSceneInfo.SaveSchemeInfo(new RoomSceneSchemeModel(mesh.gameObject, pavingType, productList));

                    // MeshManager receives the main texture info for this mesh after the material
                    // has been painted.
                    MeshManager.Instance.SetTextrue(mesh, mainTexInfo);

                    // 统计使用次数    
                    if (productList != null)
                    {
                        // Usage is reported once per distinct good and null slots are skipped; if
                        // main and red hold the same good, it is counted once.
                        List<GoodsListItem> analysisProductList = new List<GoodsListItem>();
                        foreach (var item in productList)
                        {
                            if (item == null || analysisProductList.Contains(item.good))
                            {
                                continue;
                            }
                            analysisProductList.Add(item.good);
                            ModelInfo.AnalysisProduct(null, item.good.id);
                        }
                    }
                }
            }, pavingType);
        }

       /// <summary>
       /// 筛选碰撞器
       /// </summary>
       /// <param name="enableAll"></param>
        private void _FilterCollider(bool enableAll = false)
        {
            // Runs the collider filter for nine area types; each call changes its colliders only
            // when its own area lookup calls back.
            this._ColliderEnabled(PavingAreaType.DPH, enableAll);
            this._ColliderEnabled(PavingAreaType.TPH, enableAll);
            this._ColliderEnabled(PavingAreaType.QBJQ, enableAll);
            this._ColliderEnabled(PavingAreaType.LDD, enableAll);
            this._ColliderEnabled(PavingAreaType.QHP, enableAll);
            this._ColliderEnabled(PavingAreaType.QLMZ, enableAll);
            this._ColliderEnabled(PavingAreaType.QYX, enableAll);
            this._ColliderEnabled(PavingAreaType.QYXTop, enableAll);
            this._ColliderEnabled(PavingAreaType.QYXBottom, enableAll);
        }

        /// <summary>
        /// Colliders under the room mesh root's child named after the area type are enabled only
        /// when the current paving area string lists that type, or all of them when enableAll is
        /// true. QYXTop and QYXBottom follow the QYX entry. If the child is missing or the lookup
        /// yields null, colliders keep their current state. GetComponentsInChildren skips inactive
        /// objects by default, so their colliders are not touched.
        /// </summary>
        private void _ColliderEnabled(PavingAreaType type, bool enableAll = false)
        {
            
            Transform root = AppConfig.RoomSceneMeshRoot;

            Transform area = root.Find(type.ToString());
            if (area != null)
            {
                Collider[] colliders = area.GetComponentsInChildren<Collider>();
                this._GetPavingArea((pavingArea) =>
                {
                    if (pavingArea == null)
                    {
                        return;
                    }
                    foreach (var collider in colliders)
                    {
                        if (PavingManager.PavingTypeItem == null)
                        {
                            collider.enabled = true;
                        }

                        if (type == PavingAreaType.QYXBottom || type == PavingAreaType.QYXTop)
                        {
                            collider.enabled = enableAll ? true : pavingArea.Contains(PavingAreaType.QYX.ToString());
                        }
                        else
                        {
                            collider.enabled = enableAll ? true : pavingArea.Contains(type.ToString());
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns null when there is no main camera or the pointer is over UI. Otherwise it first
        /// narrows colliders to allowed areas, then casts against the Default, Light and Mesh
        /// layers combined into one mask.
        /// </summary>
        private RaycastHit? _GetMainCameraRaycastHit()
        {
            if (Camera.main != null && !TouchManager.IsOverUI)
            {
                this._FilterCollider();
                return TouchManager.GetRaycastHit(Camera.main, ((1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Light")) | (1 << LayerMask.NameToLayer("Mesh"))));
            }
            return null;
        }

        /// <summary>
        /// A name containing "_v" anywhere is treated as versioned, and the marker goes before
        /// "_v."; for example, type 3 turns "tile_v.png" into "tile" + AppConfig.Vertical +
        /// "_v.png". If "_v" is present but not directly before a dot, as in "tile_v2.png", nothing
        /// matches and types 2 and 3 return the name unchanged.
        /// </summary>
        public string ResetGapImageName(string name, int type)
        {
            string gapImageName = string.Empty;
            if (name.Contains("_v"))
            {
                gapImageName = this.GetGapImageName(type, name, "_v");
            }
            else
            {
                gapImageName = this.GetGapImageName(type, name, null);
            }
            return gapImageName;
        }

        private string GetGapImageName(int type, string name, string versionSuffix)
        {
            string img = string.Empty;
            if (type == 1)
            {
                img = name;
            }
            else if (type == 2)
            {
                // For example, with versionSuffix "_v", "a_v.png" becomes "a" + AppConfig.Horizon +
                // "_v.png". When versionSuffix is null the pattern is just ".", so every dot gains the
                // prefix. A type other than 1, 2 or 3 returns an empty string.
                img = name.Replace(string.Format("{0}." , versionSuffix), string.Format("{0}{1}.",AppConfig.Horizon, versionSuffix));
            }
            else if (type == 3)
            {
                // Same replacement as type 2, with AppConfig.Vertical in place of
                // AppConfig.Horizon.
                img = name.Replace(string.Format("{0}.", versionSuffix), string.Format("{0}{1}.",AppConfig.Vertical,versionSuffix));
            }
            return img;
        }

        //请求官方砖缝图资源
        public void DownloadImage(Action<Texture2D> callback, string name) {
            string type = null;
            bool isVersioned = name.Contains("_v");
            if (isVersioned == true)
            {
                string[] arr = name.Split('.');
                type = arr[0].Substring(arr[0].Length - 1, 1);
            }
            
            // Something is loaded only when the official path lookup succeeds; on failure the
            // callback is never called. The file path joins the paving_gap directory with the name
            // and turns backslashes into forward slashes, since Path.Combine can insert a
            // backslash separator on Windows.
            ModelInfo.GetOfficialResourcePath((kvp) =>
            {
                string path = string.Empty;
                if (kvp.Key == true)
                {
                    path = kvp.Value.paving_gap;
                    
                    path = Path.Combine(path, name);
                    path = path.Replace("\\","/");
                    Debug.Log("tupian path:" + path);
                    AssetUtility.LoadImageImmediate(AppConfig.Official_Image_Paving_GapDirectory, path, (tex2D) =>
                    {
                        // The loaded texture is set to repeat wrapping and cached under the image
                        // name; the callback then receives the cached entry found by that name
                        // rather than tex2D itself.
                        Singleton<CacheManager>.Instance.AddImageToPavingGapList(name, TextureUtility.Setting(tex2D,true,TextureWrapMode.Repeat));
                        callback(Singleton<CacheManager>.Instance.GetPavingGapList.Find(item =>
                        {
                            return item.Key.Equals(name);
                        }).Value);
                    });
                }
            },false);
        }
        
        /// <summary>
        /// Does nothing while MeshManager is still finding or when there is no current mesh. A mesh
        /// whose Info has controltype 0 is released with Info's area type and size and then shows
        /// the mesh panel; otherwise the DragMesh component on the current mesh supplies the area
        /// type and size.
        /// </summary>
        public void CheckCreateMesh()
        {
            if (MeshManager.Instance._isFinding) return;
            if (MeshManager.Instance.CurMesh != null)
            {
                if (MeshManager.Instance.Info != null && MeshManager.Instance.Info.controltype == 0)
                {
                    MeshManager.Instance.ReleaseDrawingMesh(MeshManager.Instance.Info.AreaType, MeshManager.Instance.Info.Size);
                    MeshPanel.instance.Show();
                }
                else
                {
                    DragMesh dragMesh = MeshManager.Instance.CurMesh.GetComponent<DragMesh>();
                    MeshManager.Instance.ReleaseDrawingMesh(dragMesh.areaType, dragMesh.size);
                }
            }
        }
    }
}
