/*
 * Builds the menu bar's row of six top-level filter buttons and keeps their labels in step with
 * the choices made in the second-level list. Start fills the row with the single-room filters.
 * InstHouseMainMenuBtns fills the same six slots with the floor-plan filters. Both take buttons
 * from the shared SceneMainMenuBtn.list by index and create prefab copies only for the slots the
 * pool lacks. A click opens the slide-out through DesginMenuUIControl, sets its header, and asks
 * DesginMenuPanel to fill the list. DesginMenuPanel then calls the Set...Name methods here, so the
 * button shows what was picked.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace sytelor.ui.tsm
{
    /// <summary>
    /// 设计中心菜单栏面板（显示在名家设计页面下）
    /// </summary>
    public class DesginMainMenuPanel : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy. DesginMenuPanel reaches this panel through it to
        /// relabel a top button after every choice, so this component must be awake before any
        /// second-level entry is clicked.
        /// </summary>
        public static DesginMainMenuPanel instance;

        #region 菜单主分类
        /// <summary>
        /// _mainMenuParent must carry a UIGrid, because both button-building methods call
        /// Reposition on it. New prefab copies are parented under it.
        /// </summary>
        [Header("菜单主分类")]
        [SerializeField]
        private Transform _mainMenuParent;   //父节点
        [SerializeField]
        private SceneMainMenuBtn _mainMenuPrefab;    //按钮预制

        /// <summary>
        /// Handles to the six single-room buttons, assigned in InstSingleMainMenuBtns. The matching
        /// Set...Name methods dereference them, so those setters need that method to have run
        /// first.
        /// </summary>
        private SceneMainMenuBtn _space;    //空间按钮
        private SceneMainMenuBtn _style;    //风格按钮
        private SceneMainMenuBtn _area;     //区域按钮
        private SceneMainMenuBtn _download; //下载按钮
        private SceneMainMenuBtn _sort;     //排序按钮
        private SceneMainMenuBtn _recommend;//推荐按钮

        /// <summary>
        /// Handles to the six floor-plan buttons, assigned only in InstHouseMainMenuBtns, which
        /// Start does not call. SetHouseName and the other floor-plan setters need that method to
        /// have run before they are used.
        /// </summary>
        private SceneMainMenuBtn _house;    //户型
        private SceneMainMenuBtn _houseStyle;//风格
        private SceneMainMenuBtn _city;//城市
        private SceneMainMenuBtn _estate;//楼盘
        private SceneMainMenuBtn _houseDownload;    //下载按钮
        private SceneMainMenuBtn _housesort;     //排序按钮
        #endregion

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            instance = null;
        }

        private void Start()
        {
            // Only the single-room set is built when the scene starts. The floor-plan set replaces
            // it only when InstHouseMainMenuBtns is called.
            InstSingleMainMenuBtns();

        }

        #region 单间二级菜单     

        /// <summary>
        /// 实例化单间菜单按钮
        /// </summary>
        public void InstSingleMainMenuBtns()
        {
            // The pool size is read once before the six calls, so buttons created during them do
            // not change which slots count as reused. With 4 pooled buttons, slots 0–3 are
            // relabelled and rewired, and slots 4 and 5 become new prefab copies. With 6 or more,
            // all six are reused and nothing is created.
            int itemCount = SceneMainMenuBtn.list.Count;

            // The index argument picks the pooled slot, so each filter always lands in the same
            // position: space in slot 0 and recommend in slot 5. The name is the default label
            // that the setters below return to on "全部".
            _space = _InstMainMenuBtn(6, itemCount, 0, "空间", _OnSpace);   //空间
            _style = _InstMainMenuBtn(6, itemCount, 1, "风格", _OnSceneStyle);    //风格
            _area = _InstMainMenuBtn(6, itemCount, 2, "配饰", _OnSceneArea);    //区域
            _download = _InstMainMenuBtn(6, itemCount, 3, "下载状态", _OnSceneDownload);    //下载
            _sort = _InstMainMenuBtn(6, itemCount, 4, "排序", _OnSceneSort); //排序
            _recommend = _InstMainMenuBtn(6, itemCount, 5, "商家推荐", _OnRecommend); //推荐

            // Re-lays the grid after any new copies were parented, so that created and reused
            // buttons share one layout.
            _mainMenuParent.GetComponent<UIGrid>().Reposition();   //按钮排序
        }

        /// <summary>
        /// 点击空间
        /// </summary>
        /// <param name="str"></param>
        private void _OnSpace(string str)
        {
            // The string argument is not read by any of these handlers. DesginMenuUIControl.Show
            // returns early when the panel is already open, so clicking another top button while
            // it is open keeps the panel in place and only swaps the header and the list contents.
            Debug.Log("点击空间");
            //打开空间菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_Single();
            // DesginMenuPanel loads the options and marks the stored choice, so it needs its
            // instance to be awake.
            DesginMenuPanel.instance.InstSpace();   //实例化子分类菜单列表
        }

        public void SetSpaceName(string str)
        {
            // DesginMenuPanel passes the chosen entry's name here. "全部" brings back the default
            // label: picking it shows "空间" again, and any other name, such as a room type's name,
            // replaces the label. str must not be null, because Equals is called on it.
            _space.SetName(str.Equals("全部") ? "空间" : str);
        }

        /// <summary>
        /// 点击风格
        /// </summary>
        /// <param name="str"></param>
        private void _OnSceneStyle(string str)
        {
            Debug.Log("风格");
            //打开风格菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_Single();
            DesginMenuPanel.instance.InstSceneStyle();
        }

        public void SetStyleName(string str)
        {
            // Same pattern as SetSpaceName, with "风格" as the default label.
            _style.SetName(str.Equals("全部") ? "风格" : str);
        }

        /// <summary>
        /// 点击区域
        /// </summary>
        /// <param name="str"></param>
        private void _OnSceneArea(string str)
        {
            Debug.Log("区域");
            //打开区域菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_Single();
            DesginMenuPanel.instance.InstSceneArea();
        }

        /// <summary>
        /// Receives the running list of selected accessory names kept by DesginMenuPanel. The
        /// accessory menu is multi-select, so the label may show several names. Null or an empty
        /// list brings back "配饰".
        /// </summary>
        public void SetAreaName(List<string> names)
        {
            if (names == null || names.Count == 0)
                _area.SetName("配饰");
            else
            {
                string joined = string.Empty;
                // The separator "、" goes only between items. Three names A, B and C become
                // "A、B、C", and a single name gets no separator.
                for (int i = 0; i < names.Count; i++)
                {
                    joined += names[i];

                    if (i < names.Count - 1)
                        joined += "、";
                }
                _area.SetName(joined);
            }
        }

        /// <summary>
        /// 点击下载
        /// </summary>
        /// <param name="str"></param>
        private void _OnSceneDownload(string str)
        {
            Debug.Log("下载");
            //打开下载菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_Single();
            DesginMenuPanel.instance.InstSceneDownload();
        }

        public void SetDownloadName(string str)
        {
            // "全部" shows the default "下载状态", and the other download entries show their own names.
            _download.SetName(str.Equals("全部") ? "下载状态" : str);
        }

        /// <summary>
        /// 点击排序
        /// </summary>
        /// <param name="str"></param>
        private void _OnSceneSort(string str)
        {
            Debug.Log("排序");
            //打开排序菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_Single();
            DesginMenuPanel.instance.InstSceneSort();
        }

        public void SetSortName(string str)
        {
            // No "全部" mapping here, because the sort menu has no all entry. The label is always
            // the name of the chosen sort.
            _sort.SetName(str);
        }

        private void _OnRecommend(string str)
        {
            Debug.Log("推荐");
            //打开推荐菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_Single();
            DesginMenuPanel.instance.InstRecommend();
        }

        public void SetRecommendName(string str)
        {
            // Unlike the other setters, this one never shows str. "全部" gives "商家推荐", and any other
            // value gives the fixed text "推荐场景".
            _recommend.SetName(str.Equals("全部") ? "商家推荐" : "推荐场景");
        }
        #endregion

        #region 户型二级菜单        
        /// <summary>
        /// 实例化户型菜单按钮
        /// </summary>
        public void InstHouseMainMenuBtns()
        {
            // Uses the same pooled slots 0–5 as InstSingleMainMenuBtns. When the pool already
            // holds them, the same button objects are relabelled and their click handlers
            // replaced, and the single-room fields keep pointing at those objects.
            int itemCount = SceneMainMenuBtn.list.Count;

            _house = _InstMainMenuBtn(6, itemCount, 0, "户型", _OnHouse);   //户型
            _houseStyle = _InstMainMenuBtn(6, itemCount, 1, "风格", _OnHouseStyle);    //风格
            _city = _InstMainMenuBtn(6, itemCount, 2, "城市", _OnCity);    //城市
            _estate = _InstMainMenuBtn(6, itemCount, 3, "楼盘", _OnEstate);    //楼盘
            _houseDownload = _InstMainMenuBtn(6, itemCount, 4, "下载", _OnHouseDownload);    //下载
            _housesort = _InstMainMenuBtn(6, itemCount, 5, "排序", _OnHouseSort); //排序
            // Re-lays the grid so that any copies created for missing slots take their place in
            // the row.
            _mainMenuParent.GetComponent<UIGrid>().Reposition();   //按钮排序
        }

        /// <summary>
        /// 点击户型
        /// </summary>
        /// <param name="str"></param>
        private void _OnHouse(string str)
        {
            // The floor-plan handlers differ from the single-room ones only in calling
            // SetTitle_House, which switches the slide-out header to the floor-plan icon and
            // title.
            Debug.Log("点击户型 : " + str);
            //打开户型菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_House();
            DesginMenuPanel.instance.InstHouse();   //实例化子分类菜单列表
        }

        public void SetHouseName(string str)
        {
            // "全部" brings back "户型", and any other name replaces it.
            _house.SetName(str.Equals("全部") ? "户型" : str);
        }

        /// <summary>
        /// 点击风格
        /// </summary>
        /// <param name="str"></param>
        private void _OnHouseStyle(string str)
        {
            Debug.Log("风格");
            //打开风格菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_House();
            DesginMenuPanel.instance.InstHouseStyle();
        }

        public void SetHouseStyleName(string str)
        {
            _houseStyle.SetName(str.Equals("全部") ? "风格" : str);
        }

        /// <summary>
        /// 点击城市
        /// </summary>
        /// <param name="str"></param>
        private void _OnCity(string str)
        {
            Debug.Log("城市");
            //打开城市菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_House();
            DesginMenuPanel.instance.InstCity();
        }

        public void SetCityName(string str)
        {
            // "全部" brings back "城市". _OnCity in DesginMenuPanel calls this with the picked city's
            // name.
            _city.SetName(str.Equals("全部") ? "城市" : str);
        }

        /// <summary>
        /// 点击楼盘
        /// </summary>
        /// <param name="str"></param>
        private void _OnEstate(string str)
        {
            Debug.Log("楼盘");
            //打开楼盘菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_House();
            DesginMenuPanel.instance.InstEstate();
        }

        public void SetEstateName(string str)
        {
            // Besides the estate menu, DesginMenuPanel._OnCity calls this with "全部" when a new
            // city is picked, which resets the label to "楼盘".
            _estate.SetName(str.Equals("全部") ? "楼盘" : str);
        }



        /// <summary>
        /// 点击下载
        /// </summary>
        /// <param name="str"></param>
        private void _OnHouseDownload(string str)
        {
            Debug.Log("排序");
            //打开下载菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_House();
            DesginMenuPanel.instance.InstHouseDownload();
        }

        public void SetHouseDownloadName(string str)
        {
            // The default here is "下载". DesginMenuPanel's house download menu labels its first
            // entry "下载状态", so picking that entry shows "下载状态" rather than the default.
            _houseDownload.SetName(str.Equals("全部") ? "下载" : str);
        }

        /// <summary>
        /// 点击排序
        /// </summary>
        /// <param name="str"></param>
        private void _OnHouseSort(string str)
        {
            Debug.Log("排序");
            //打开排序菜单
            DesginMenuUIControl.instance.Show();
            DesginMenuUIControl.instance.SetTitle_House();
            DesginMenuPanel.instance.InstHouseSort();
        }

        public void SetHouseSortName(string str)
        {
            // Like SetSortName, this has no "全部" mapping. The chosen sort name is shown as passed.
            _housesort.SetName(str);
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 创建一个空间类型按钮
        /// </summary>
        /// <param name="dataCount"></param>
        /// <param name="itemCount"></param>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="clickEvent"></param>
        /// <returns></returns>
        private SceneMainMenuBtn _InstMainMenuBtn(int dataCount, int itemCount, int index, string name, Action<string> clickEvent)
        {
            // Only index and itemCount decide the branch; dataCount is not read. With itemCount 6,
            // index 5 reuses list[5]. With itemCount 0, every call creates a new copy. A reused
            // button gets a new label and a new click handler through InfoSet.
            if (index < itemCount)
            {
                SceneMainMenuBtn btn = SceneMainMenuBtn.list[index];
                btn.InfoSet(name, clickEvent);
                return btn;
            }
            else 
                return _InstMainMenuBtn(name, clickEvent);
        }


        /// <summary>
        /// Makes a new menu button from _mainMenuPrefab for a slot the pool does not cover.
        /// </summary>
        private SceneMainMenuBtn _InstMainMenuBtn(string name, Action<string> clickEvent)
        {
            SceneMainMenuBtn btn = Instantiate(_mainMenuPrefab);
            Transform tr = btn.transform;
            // Assigning Transform.parent keeps the world scale, so the local scale is reset to one
            // afterwards so the button keeps the prefab's size inside the UI hierarchy.
            tr.parent = _mainMenuParent;
            tr.localScale = Vector3.one;
            btn.InfoSet(name, clickEvent);
            return btn;
        }

        /// <summary>
        /// 关闭列表没用的菜单
        /// </summary>
        /// <param name="dataCount"></param>
        /// <param name="itemCount"></param>
        private void _CloseOther(int dataCount, int itemCount)
        {
            // Hides pooled buttons from index dataCount up to itemCount. It returns when dataCount
            // exceeds itemCount, and when they are equal the loop runs zero times. With 6 needed
            // and 8 pooled, indexes 6 and 7 are hidden.
            if (dataCount > itemCount)
                return;

            for (int i = dataCount; i < itemCount; i++)
            {
                SceneMainMenuBtn.list[i].Hide();
            }
        }
        #endregion
    }
}
