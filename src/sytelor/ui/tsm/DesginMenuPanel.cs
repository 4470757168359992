/*
 * Fills the slide-out second-level list with the options for whichever top-level filter was
 * clicked, and records the user's pick. Each Inst... method either gets its options through a
 * ModelInfo or ModelManager callback or uses a fixed set of two or three. It then hides pooled
 * SceneMenuBtn buttons beyond the option count, relabels or creates a button per option, and marks
 * the one matching the value held in DesginView. Finally it re-lays the grid and scrolls back to
 * the start. Each click handler writes the picked id into DesginView and sends the picked name to
 * DesginMainMenuPanel for the top button's label. The accessory menu alone is multi-select.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace sytelor.ui.tsm
{
    /// <summary>
    /// 设计中心的二级菜单面板
    /// </summary>
    public class DesginMenuPanel : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy. DesginMainMenuPanel calls the Inst... methods
        /// through it when a top-level button is clicked.
        /// </summary>
        public static DesginMenuPanel instance;

        /// <summary>
        /// _parent must carry a UIGrid, and its own parent a UIScrollView, because every Inst...
        /// method calls Reposition and ResetPosition on them.
        /// </summary>
        [SerializeField]
        private Transform _parent;
        [SerializeField]
        private SceneMenuBtn _prefab;

        /// <summary>
        /// Names of the selected accessories in click order, kept next to DesginView.areaIdList so
        /// DesginMainMenuPanel can show them joined. It starts empty whenever this component is
        /// created.
        /// </summary>
        List<string> _areaName = new List<string>();

        /// <summary>
        /// City id sent with the estate request. It starts as "1" and is replaced only by _OnCity,
        /// so opening the estate menu before any city pick asks for city "1".
        /// </summary>
        private string _curCityId = "1";

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            instance = null;
        }

        #region 空间二级菜单
        /// <summary>
        /// 加载空间类型菜单
        /// </summary>
        public void InstSpace()
        {
            // The callback runs when ModelInfo delivers the room types. kv.Key is checked first;
            // when it is false, a prompt is shown and the current buttons are left as they were.
            ModelInfo.GetRoomType((KeyValuePair<bool,RoomSceneTypeResponseModel> kv) => {

                if (kv.Key)
                {
                    // A reply that succeeds but has no entries hides every pooled button, so
                    // options from the previously opened menu do not stay on screen.
                    if (kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                    {
                        _CloseAllMenuBtn();
                        return;
                    }

                    List<RoomSceneTypeItem> tList = kv.Value.list;

                    int lDataCount = tList.Count;                                                   //数据数量
                    int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                    // Surplus buttons are hidden before the loop relabels the rest. With 4 room
                    // types and 7 pooled buttons, indexes 4–6 are hidden and 0–3 are relabelled.
                    // With 9 types and 7 buttons, nothing is hidden and two new buttons are
                    // created.
                    _CloseRedundantMenuBtn(lDataCount, lItemCount);

                    // The stored space id decides which button is drawn selected, so reopening the
                    // menu highlights the earlier pick. If no entry's id equals it, every reused
                    // button is reset.
                    string lastId = DesginView.instance.sceneSpaceId;

                    for (int i = 0, beyond = tList.Count; i < beyond; i++)
                    {
                        _Inst(lDataCount, lItemCount, i, tList[i].id, lastId, tList[i].name, _OnSpace);
                    }
                    _parent.GetComponent<UIGrid>().Reposition();                                    //按钮排序

                    // Scrolls back to the start, so a long list from a previous menu does not
                    // leave the new list part-way scrolled.
                    _parent.parent.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    PopupManager.Prompt("没有空间类型数据");
                }
            });
            
        }

        /// <summary>
        /// Single-select: the new id replaces the stored space id, and the name relabels the top
        /// button. A name of "全部" brings back its default label.
        /// </summary>
        private void _OnSpace(string str, string id)
        {
            Debug.Log("空间：  " + id);
            DesginView.instance.sceneSpaceId = id;
            DesginMainMenuPanel.instance.SetSpaceName(str);
        }
        #endregion

        #region 场景风格菜单
        /// <summary>
        /// 加载场景风格类型菜单
        /// </summary>
        public void InstSceneStyle()
        {
            // Same load pattern as InstSpace, reading the style list and marking sceneStyleId.
            ModelInfo.GetSceneStyle((KeyValuePair<bool,SceneStyleResponseModel> kv) => {

                if (kv.Key)
                {
                    if (kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                    {
                        _CloseAllMenuBtn();
                        return;
                    }
                       
                    List<SceneStyleItem> tList = kv.Value.list;

                    int lDataCount = tList.Count;                                                   //数据数量
                    int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                    _CloseRedundantMenuBtn(lDataCount, lItemCount);

                    string lastId = DesginView.instance.sceneStyleId;

                    for (int i = 0, beyond = tList.Count; i < beyond; i++)
                    {
                        _Inst(lDataCount, lItemCount, i, tList[i].id, lastId, tList[i].name, _OnSceneStyle);
                    }

                    _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

                    _parent.parent.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    PopupManager.Prompt("没有风格类型数据");
                }
            });
        }

        private void _OnSceneStyle(string str, string id)
        {
            Debug.Log("风格：  " + id);
            DesginView.instance.sceneStyleId = id;
            DesginMainMenuPanel.instance.SetStyleName(str);
        }
        #endregion

        #region 区域菜单
        /// <summary>
        /// 加载区域类型菜单
        /// </summary>
        public void InstSceneArea()
        {
            // Same load pattern, except that the whole accessory id list is passed to the List
            // overload of _Inst, so several buttons can show as selected at once.
            ModelInfo.GetRoomAccessory((KeyValuePair<bool,RoomAccessoryResponseModel> kv) => {
                if (kv.Key)
                {
                    if (kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                    {
                        _CloseAllMenuBtn();
                        return;
                    }
                    

                    List<RoomAccessoryItem> tList = kv.Value.list;

                    int lDataCount = tList.Count;                                                   //数据数量
                    int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                    _CloseRedundantMenuBtn(lDataCount, lItemCount);

                    List<string> lastId = DesginView.instance.areaIdList;

                    for (int i = 0, beyond = tList.Count; i < beyond; i++)
                    {
                        // clickSelf true is handed to InfoSet for this menu only. The other menus
                        // use the default of false.
                        _Inst(lDataCount, lItemCount, i, tList[i].id, lastId, tList[i].name, _OnSceneArea, true);
                    }

                    _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

                    _parent.parent.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    PopupManager.Prompt("没有区域类型数据");
                }
            }); 
        }

        private void _OnSceneArea(string str, string id)
        {
            Debug.Log("区域：  " + id);

            // The click toggles the id. If the id is already in areaIdList, it and its name are
            // removed; otherwise both are appended. With ids [3, 5], clicking 5 leaves [3] and
            // clicking 7 gives [3, 5, 7]. The label is refreshed in both cases.
            List<string> areaIds = DesginView.instance.areaIdList;
            for (int i = 0, beyond = areaIds.Count; i < beyond; i++)
            {
                if (areaIds[i].Equals(id))
                {
                    DesginView.instance.areaIdList.Remove(id);
                    _areaName.Remove(str);
                    DesginMainMenuPanel.instance.SetAreaName(_areaName);
                    // Returning right after the removal stops the loop from reading past the
                    // shortened list, whose cached length is now one too large.
                    return;
                }
            }

            DesginView.instance.areaIdList.Add(id);
            Debug.Log("点击区域： " + DesginView.instance.areaIdList.Count);

            _areaName.Add(str);
            DesginMainMenuPanel.instance.SetAreaName(_areaName);
        }
        #endregion

        #region 下载菜单
        /// <summary>
        /// 加载场景下载菜单
        /// </summary>
        public void InstSceneDownload()
        {
            // A fixed menu with no request behind it. Only pooled buttons from index 3 onward are
            // hidden.
            int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

            _CloseRedundantMenuBtn(3, lItemCount);

            // Maps DesginView.sceneDownoad to the string ids used below: None gives "0", NonCache
            // gives "1", and any other state gives "2". The entry whose id matches is then drawn
            // selected.
            string lastId = "0";
            if (DesginView.instance.sceneDownoad == DownloadState.None)                      //下载状态配置
                lastId = "0";
            else if (DesginView.instance.sceneDownoad == DownloadState.NonCache)
                lastId = "1";
            else
                lastId = "2";

            // Each entry's id is compared with lastId inside _Inst. With state NonCache, lastId is
            // "1", so only the "未下载" entry is selected.
            _Inst(3, lItemCount, 0, "0", lastId, "全部", _OnSceneDownload);    //加载全部
            _Inst(3, lItemCount, 1, "1", lastId, "未下载", _OnSceneDownload);  //加载未下载
            _Inst(3, lItemCount, 2, "2", lastId, "已下载", _OnSceneDownload);  //加载已下载

            _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

            _parent.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        private void _OnSceneDownload(string str, string id)
        {
            Debug.Log("下载：  " + id);
            //重置下载配置
            DownloadState state = DownloadState.None;
            // The reverse of the mapping in InstSceneDownload. Any id other than "0" or "1"
            // becomes Cache.
            if (id.Equals("0")) 
                state = DownloadState.None;
            else if (id.Equals("1"))
                state = DownloadState.NonCache;
            else
                state = DownloadState.Cache;

            DesginView.instance.sceneDownoad = state;

            // The "全部" entry makes the top button show its default "下载状态". The other two entries
            // show their own names.
            DesginMainMenuPanel.instance.SetDownloadName(str);
        }
        #endregion

        #region 排序菜单
        /// <summary>
        /// 加载场景排序菜单
        /// </summary>
        public void InstSceneSort()
        {
            int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

            _CloseRedundantMenuBtn(3, lItemCount);

            // Time gives "1", Popular gives "2", Square gives "3", and any other value falls back
            // to "1". The publish-time entry is therefore selected unless one of the other two
            // sorts is stored.
            string lastId = "1";
            if (DesginView.instance.sceneSort == RoomSceneSort.Time)
                lastId = "1";
            else if (DesginView.instance.sceneSort == RoomSceneSort.Popular)
                lastId = "2";
            else if (DesginView.instance.sceneSort == RoomSceneSort.Square)
                lastId = "3";
            else
                lastId = "1";

            _Inst(3, lItemCount, 0, "1", lastId, "发布时间", _OnSceneSort);    //发布时间(1)
            _Inst(3, lItemCount, 1, "2", lastId, "最高人气", _OnSceneSort);  //最高人气(2)
            _Inst(3, lItemCount, 2, "3", lastId, "面积大小", _OnSceneSort);  //面积大小(3)

            _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

            _parent.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        private void _OnSceneSort(string str, string id)
        {
            Debug.Log("排序：  " + id);
            //重置排序配置
            RoomSceneSort sort = RoomSceneSort.Time;
            // Unknown ids fall back to Time, which matches the default in InstSceneSort.
            if (id.Equals("1"))
                sort = RoomSceneSort.Time;
            else if (id.Equals("2"))
                sort = RoomSceneSort.Popular;
            else if (id.Equals("3"))
                sort = RoomSceneSort.Square;
            else
                sort = RoomSceneSort.Time;

            DesginView.instance.sceneSort = sort;

            DesginMainMenuPanel.instance.SetSortName(str);
        }
        #endregion

        #region 推荐菜单
        /// <summary>
        /// 加载场景推荐菜单
        /// </summary>
        public void InstRecommend()
        {
            int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

            // Only two entries here, so pooled buttons from index 2 onward are hidden. A recommend
            // value of false selects "0", and true selects "1".
            _CloseRedundantMenuBtn(2, lItemCount);

            string lastId = "0";
            if (DesginView.instance.recommend == false)
                lastId = "0";
            else
                lastId = "1";

            _Inst(3, lItemCount, 0,"0",lastId, "全部", _OnRecommend);    //加载全部
            _Inst(3, lItemCount, 1, "1", lastId, "商家推荐", _OnRecommend);  //加载商家推荐

            _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

            _parent.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        private void _OnRecommend(string str, string id)
        {
            Debug.Log("推荐：  " + id);
            //重置推荐配置
            DesginView.instance.recommend = id == "1";

            DesginMainMenuPanel.instance.SetRecommendName(str);
        }

        #endregion

        #region 户型二级菜单

        /// <summary>
        /// 加载户型类型菜单
        /// </summary>
        public void InstHouse()
        {

            // Same load pattern as InstSpace, with the floor-plan types and houseId.
            ModelInfo.GetHouseType((KeyValuePair<bool,HouseSceneTypeResponseModel> kv) => {
                if (kv.Key)
                {
                    if (kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                    {
                        _CloseAllMenuBtn();
                        return;
                    }
                       

                    List<HouseSceneTypeItem> tList = kv.Value.list;

                    int lDataCount = tList.Count;                                                   //数据数量
                    int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                    _CloseRedundantMenuBtn(lDataCount, lItemCount);

                    string lastId = DesginView.instance.houseId;

                    for (int i = 0, beyond = tList.Count; i < beyond; i++)
                    {
                        _Inst(lDataCount, lItemCount, i, tList[i].id, lastId, tList[i].name, _OnHouse);
                    }
                    _parent.GetComponent<UIGrid>().Reposition();                                    //按钮排序

                    _parent.parent.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    PopupManager.Prompt("没有户型类型数据");
                }
            });
           
        }

        private void _OnHouse(string str, string id)
        {
            Debug.Log("户型：  " + id);
            DesginView.instance.houseId = id;
            // "全部" brings back the "户型" label. Other names replace it.
            DesginMainMenuPanel.instance.SetHouseName(str);
        }
        #endregion

        #region 风格二级菜单
        /// <summary>
        /// 加载户型风格类型菜单
        /// </summary>
        public void InstHouseStyle()
        {
            // Uses the same style request as the scene menu, but the pick is stored in
            // houseStyleId, apart from sceneStyleId.
            ModelInfo.GetSceneStyle((KeyValuePair<bool,SceneStyleResponseModel> kv) => {

                if (kv.Key)
                {
                    if (kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                    {
                        _CloseAllMenuBtn();
                        return;
                    }
                       

                    List<SceneStyleItem> tList = kv.Value.list;

                    int lDataCount = tList.Count;                                                   //数据数量
                    int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                    _CloseRedundantMenuBtn(lDataCount, lItemCount);

                    string lastId = DesginView.instance.houseStyleId;

                    for (int i = 0, beyond = tList.Count; i < beyond; i++)
                    {
                        _Inst(lDataCount, lItemCount, i, tList[i].id, lastId, tList[i].name, _OnHouseStyle);
                    }

                    _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

                    _parent.parent.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    PopupManager.Prompt("没有风格类型数据");
                }
            });
           
        }

        private void _OnHouseStyle(string str, string id)
        {
            Debug.Log("风格：  " + id);
            DesginView.instance.houseStyleId = id;
            DesginMainMenuPanel.instance.SetHouseStyleName(str);
        }
        #endregion

        #region 城市菜单
        /// <summary>
        /// 加载城市菜单
        /// </summary>
        public void InstCity()
        {
            // Same load pattern, with the city list and cityId.
            ModelInfo.GetHouseCityList((KeyValuePair<bool,HouseSceneCityResponseModel> kv)=> {

                if (kv.Key)
                {
                    if (kv.Value == null || kv.Value.list == null || kv.Value.list.Count < 1)
                    {
                        _CloseAllMenuBtn();
                        return;
                    }
                       

                    List<HouseSceneCityItem> tList = kv.Value.list;

                    int lDataCount = tList.Count;                                                   //数据数量
                    int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                    _CloseRedundantMenuBtn(lDataCount, lItemCount);

                    string lastId = DesginView.instance.cityId;

                    for (int i = 0, beyond = tList.Count; i < beyond; i++)
                    {
                        _Inst(lDataCount, lItemCount, i, tList[i].id, lastId, tList[i].name, _OnCity);
                    }

                    _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

                    _parent.parent.GetComponent<UIScrollView>().ResetPosition();
                }
                else
                {
                    PopupManager.Prompt("没有城市类型数据");
                }
            });
        }

        private void _OnCity(string str, string id)
        {
            Debug.Log("城市：  " + id);
            // Kept here because InstEstate sends it with the estate request.
            _curCityId = id;
            //改变城市的时候重置楼盘名称
            DesginView.instance.cityId = id;
            DesginMainMenuPanel.instance.SetCityName(str);
            // A new city makes the estate choice out of date, so the estate filter and its label go
            // back to "全部".
            DesginView.instance.estateId = string.Empty;
            DesginMainMenuPanel.instance.SetEstateName("全部");
        }
        #endregion

        #region 楼盘菜单
        /// <summary>
        /// 加载楼盘菜单
        /// </summary>
        public void InstEstate()
        {
            //首先根据城市获取楼盘列表,请求失败可能没有选城市会出现这种情况
            ModelManager.OnGetHouseEstateListByCity((List<HouseSceneEstateItem> list)=> {
                // There is no success flag on this path. A null or empty list hides all buttons
                // and returns.
                if (list == null || list.Count < 1)
                {
                    _CloseAllMenuBtn();
                    return;
                }
                    

                // Puts an all entry with an empty id at the front unless the first item is already
                // named "全部". The empty id equals the estateId that _OnCity stores, so after a
                // city change this entry shows as selected. list[0].name must not be null.
                if (!list[0].name.Equals("全部"))       //第一条不是全部，添加一条全部
                {
                    HouseSceneEstateItem model = new HouseSceneEstateItem();
                    model.id = string.Empty;
                    model.name = "全部";
                    model.order = "0";
                    model.city_id = "0";

                    // The insertion changes the list the callback received, so the counts below
                    // include the added entry: 5 estates become 6 buttons.
                    list.Insert(0, model);
                }

                int lDataCount = list.Count;                                                   //数据数量
                int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

                _CloseRedundantMenuBtn(lDataCount, lItemCount);         //隐藏不需要的按钮

                // An empty estateId selects the inserted all entry. Any other stored id selects
                // the estate with that id, if it is in the list.
                string lastId = DesginView.instance.estateId;
                //加载菜单物体
                for (int i = 0, beyond = list.Count; i < beyond; i++)
                {
                    _Inst(lDataCount, lItemCount, i, list[i].id, lastId, list[i].name, _OnEstate);
                }

                _parent.GetComponent<UIGrid>().Reposition();                                    //按钮排序

                _parent.parent.GetComponent<UIScrollView>().ResetPosition();
            }, _curCityId);
                        
        }

        private void _OnEstate(string str, string id)
        {
            // Picking the inserted all entry stores its empty id, the same value _OnCity uses to
            // clear the estate filter.
            DesginView.instance.estateId = id;
            DesginMainMenuPanel.instance.SetEstateName(str);
        }
        #endregion

        #region 排序菜单
        /// <summary>
        /// 加载户型排序菜单
        /// </summary>
        public void InstHouseSort()
        {
            int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

            _CloseRedundantMenuBtn(3, lItemCount);

            // The floor-plan sort keeps the raw string id ("0" to "2") in houseSortId, whereas the
            // scene sort maps "1" to "3" onto an enum.
            string lastId = DesginView.instance.houseSortId;

            _Inst(3, lItemCount, 0, "0", lastId, "发布时间", _OnHouseSort);    //发布时间(1)
            _Inst(3, lItemCount, 1, "1", lastId, "最高人气", _OnHouseSort);  //最高人气(2)
            _Inst(3, lItemCount, 2, "2", lastId, "面积大小", _OnHouseSort);  //面积大小(3)

            _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

            _parent.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        private void _OnHouseSort(string str, string id)
        {
            Debug.Log("排序：  " + id);
            DesginView.instance.houseSortId = id;
            DesginMainMenuPanel.instance.SetHouseSortName(str);
        }
        #endregion

        #region 下载菜单
        /// <summary>
        /// 加载户型下载菜单
        /// </summary>
        public void InstHouseDownload()
        {
            int lItemCount = SceneMenuBtn.list.Count;                                       //列表按钮数量

            _CloseRedundantMenuBtn(3, lItemCount);

            // houseDownload holds the string id directly, so no enum mapping is needed to find the
            // selected entry.
            string lastId = DesginView.instance.houseDownload;

            // This first entry is named "下载状态" rather than "全部". SetHouseDownloadName therefore
            // shows that name instead of its default label.
            _Inst(3, lItemCount, 0, "0", lastId, "下载状态", _OnHouseDoenload);    //加载全部
            _Inst(3, lItemCount, 1, "1", lastId, "未下载", _OnHouseDoenload);  //加载未下载
            _Inst(3, lItemCount, 2, "2", lastId, "已下载", _OnHouseDoenload);  //加载已下载

            _parent.GetComponent<UIGrid>().Reposition();                                   //按钮排序

            _parent.parent.GetComponent<UIScrollView>().ResetPosition();
        }

        private void _OnHouseDoenload(string str, string id)
        {
            Debug.Log("xiazai ：  " + id);
            // The id is stored as given, and it is the same string that InstHouseDownload compares
            // to mark the selected entry.
            DesginView.instance.houseDownload = id;
            DesginMainMenuPanel.instance.SetHouseDownloadName(str);
        }
        #endregion

        #region 共用方法
        /// <summary>
        /// For a reused button, the one whose id equals lastId is selected and the rest are reset.
        /// A newly created button is selected when its id equals lastId.
        /// </summary>
        private void _Inst(int dataCount, int itemCount, int index, string id, string lastId, string name, Action<string, string> clickEvent, bool clickSelf = false)
        {
            // A reused button is given the new id, name and handler, then selected or reset by
            // comparing id with lastId. dataCount is not read. With itemCount 2 and index 2, a new
            // button is created instead.
            if (index < itemCount)
            {
                SceneMenuBtn btn = SceneMenuBtn.list[index];
                btn.InfoSet(id, name, clickSelf, clickEvent);
                if (id == lastId)
                    btn.SelectUI();
                else
                    btn.RestUI();
            }
            else
            {
                SceneMenuBtn btn = _Inst(id, name, clickEvent);
                if (id == lastId)
                    btn.SelectUI();
            }
        }

        //重载这个方法用来匹配区域的列表
        private SceneMenuBtn _Inst(int dataCount, int itemCount, int index, string id, List<string> lastId, string name, Action<string, string> clickEvent, bool clickSelf = false)
        {
            // Multi-select variant. A reused button is selected when its id appears anywhere in
            // the list: Find returns the first element that equals id, or null when none does.
            if (index < itemCount)
            {
                SceneMenuBtn btn = SceneMenuBtn.list[index];
                btn.InfoSet(id, name, clickSelf, clickEvent);
                if (lastId.Find((string selectedId)=> {
                    return selectedId == id;
                }) != null)
                    btn.SelectUI();
                else
                    btn.RestUI();

                return btn;
            }
            else
                return _Inst(id, name, clickEvent, clickSelf);
        }

        /// <summary>
        /// Makes a new list button from _prefab under _parent.
        /// </summary>
        private SceneMenuBtn _Inst(string id, string name, Action<string, string> clickEvent, bool clickSelf = false)
        {
            SceneMenuBtn btn = Instantiate(_prefab);
            Transform tr = btn.transform;
            // Assigning Transform.parent keeps the world scale, so the local scale is reset to one
            // afterwards so the copy matches the prefab's size in the grid.
            tr.parent = _parent;
            tr.localScale = Vector3.one;
            btn.InfoSet(id, name, clickSelf, clickEvent);
            return btn;
        }

        /// <summary>
        /// 关闭列表没用的菜单
        /// </summary>
        /// <param name="dataCount"></param>
        /// <param name="itemCount"></param>
        private void _CloseRedundantMenuBtn(int dataCount, int itemCount)
        {
            // Returns when no pooled buttons lie beyond the data. With 3 entries and 8 pooled
            // buttons, indexes 3–7 are hidden. With 3 and 3, it returns at once.
            if (dataCount >= itemCount) 
                return;

            for (int i = dataCount; i < itemCount; i++)
            {
                SceneMenuBtn.list[i].Hide();
            }
        }

        /// <summary>
        /// 关闭列表所有菜单
        /// </summary>
        private void _CloseAllMenuBtn()
        {         
            // Hides every pooled button. Used when a successful reply or the estate list has no
            // entries.
            for (int i = 0; i < SceneMenuBtn.list.Count; i++)
            {
                SceneMenuBtn.list[i].Hide();
            }
        }
        #endregion
    }
}
