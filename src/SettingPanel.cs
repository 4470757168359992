/*
 * Shows a settings overlay with tweens, a list of paving area toggles and a scene reset button.
 * Open activates the first child and fills the toggles from PavingAreaUtility's asynchronous area
 * list, reusing existing rows and creating more as needed. _Close reverses the tweens and brings
 * back the product panel, function group and preview switch. _TweenFinish deactivates the child
 * once the close tween ends.
 */
using UnityEngine;
using com.sytelor;

public class SettingPanel : MonoBehaviour {

    public static SettingPanel instance;

    [SerializeField]
    private TweenAlpha _tweenAlpha;

    [SerializeField]
    private TweenScale _tweenScale;

    [SerializeField]
    private TweenPosition _tweenPos;

    [SerializeField]
    private GameObject _bg;

    [SerializeField]
    private GameObject _close;
    
    /// <summary>
    /// Tells _TweenFinish whether the tween that just finished was the closing one.
    /// </summary>
    private bool _isClose;

    #region 铺贴区域开关
    [SerializeField]
    private SwitchArea _switchArea;

    [SerializeField]
    private Transform _areaSwitchParent;

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private UISprite _bgSprite;

    [SerializeField]
    private GameObject _areaShowControl;

    #endregion

    #region 重置场景
    [Header("重置场景")]
    [SerializeField]
    private GameObject _restScene;

    #endregion
    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    void Start () {
        UIEventListener.Get(_bg).onClick += _Close;
        UIEventListener.Get(_close).onClick += _Close;

        EventDelegate.Add(_tweenAlpha.onFinished, _TweenFinish);

        UIEventListener.Get(_restScene).onClick += _OnRestScene;
    }

    public void Open()
    {
        _isClose = false;
        transform.GetChild(0).gameObject.SetActive(true);
        _tweenAlpha.Play(true);
        _tweenPos.Play(true);
        _tweenScale.Play(true);

        _InitSwitchAreaBtn();
    }

    private void _Close(GameObject g)
    {
        _Close();
    }
    private void _Close()
    {
        Debug.Log("关闭设置执行");
        _isClose = true;
        _tweenAlpha.Play(false);
        _tweenPos.Play(false);
        _tweenScale.Play(false);
        // These panels are shown when the close starts, not after the tween ends.
        ProductPanel.instance.Show();
        FunctionGroup.instance.Open();

        Preview.instance.ShowSwitchBtn();
    }

    void _TweenFinish()
    {
        if (_isClose)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            _isClose = false;
        }
    }

    private void _InitSwitchAreaBtn()
    {
        PavingAreaUtility.GetAreaList((areaList)=> {
            // A null list leaves the rows and the background as they were.
            if (null == areaList)
            {
                return;
            }

            int childNum = _areaSwitchParent.childCount;
            int dataNum = areaList.Count;
            // The background is sized before the empty check, so an empty list still collapses it
            // and hides the area control.
            _SetBgHeight(dataNum);
            if (dataNum < 1)
            {
                return;
            }

            // Rows are reused in order. Surplus rows are deactivated rather than destroyed, and
            // missing ones are created from _switchArea under the same parent.
            if (childNum >= dataNum)
            {
                for (int i = 0; i < childNum; i++)
                {
                    Transform tf = _areaSwitchParent.GetChild(i);
                    if (i < dataNum)
                    {
                        tf.gameObject.SetActive(true);
                        SwitchArea sa = tf.GetComponent<SwitchArea>();
                        sa.InfoSet(areaList[i].Key, areaList[i].Value);
                        
                    }
                    else
                    {
                        tf.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < dataNum; i++)
                {
                    if (i < childNum)
                    {
                        Transform tf = _areaSwitchParent.GetChild(i);
                        tf.gameObject.SetActive(true);
                        SwitchArea sa = tf.GetComponent<SwitchArea>();
                        sa.InfoSet(areaList[i].Key, areaList[i].Value);
                    }
                    else
                    {
                        SwitchArea instItem = GameObject.Instantiate(_switchArea);
                        Transform tf = instItem.transform;
                        tf.parent = _areaSwitchParent;
                        tf.localPosition = Vector3.zero;
                        tf.localScale = Vector3.one;
                        instItem.InfoSet(areaList[i].Key, areaList[i].Value);
                    }
                }
            }

            _grid.Reposition();
            // Invoke finds _InvokeRePos by name, so renaming it would stop the second reposition
            // 0.2 seconds later.
            this.Invoke("_InvokeRePos", 0.2f);
        });
    }

    void _InvokeRePos()
    {
        _grid.Reposition();
    }

    /// <summary>
    /// 背景高度根据数目而变化
    /// </summary>
    /// <param name="areaNum"></param>
    private void _SetBgHeight(int areaNum)
    {
        if (areaNum < 1)
        {
            _areaShowControl.SetActive(false);
            _bgSprite.height = 530;
            return;
        }
        _areaShowControl.SetActive(true);

        // Areas are laid out three per row. Four areas give 2 rows and a height of 608 + 220 =
        // 828; three areas give 1 row and 718.
        int lineNum = (int)Mathf.Ceil(areaNum / 3f);
        _bgSprite.height = 608 + lineNum*110;
    }

    /// <summary>
    /// The reset is skipped when no room scene exists, but the panel closes either way.
    /// </summary>
    private void _OnRestScene(GameObject g)
    {
        if (AppConfig.CurrentRoomSceneInstance != null)
        {
            AppConfig.CurrentRoomSceneInstance.ResetRoomScene(null);
        }
        _Close();
    }
}
