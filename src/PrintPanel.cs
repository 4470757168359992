/*
 * Drives a print dialog made of a QR code texture, an editable caption, a printer chooser list and
 * a copy count that feed a print button. Printer rows share static state. Clicking a row marks it
 * and stores its name and number as pending, and only Printer.Confirm, called by the panel's
 * confirm button, copies them into curName and curNum. InstPinter rebuilds the rows from name and
 * number pairs and reselects the row whose name equals the confirmed curName. OnShow resets the
 * caption and the confirmed printer and disables the print button, which _OnConfirm enables again
 * once a printer number has been confirmed.
 */
using UnityEngine;
using com.sytelor;
using System;
using System.Collections.Generic;

public class Printer : MonoBehaviour
{
    /// <summary>
    /// The row currently marked. A click unmarks it before marking the new one, and the panel
    /// clears it on close and whenever the list is rebuilt.
    /// </summary>
    public static Printer last;

    public static string curName;
    public static string curNum;

    /// <summary>
    /// Set by a click but used only by Confirm, so leaving the list without confirming keeps the
    /// previously confirmed printer.
    /// </summary>
    private static string _pendingName;
    private static string _pendingNum;

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private GameObject _select;

    private string _num;
    private bool _isSelect;  
    
    void OnClick()
    {
        if(null == last)
        {
            Debug.Log("last is null");
        }
        else
        {
            Debug.Log("last name is :" + last._name.text);
        }
        
        if(null != last)
        {
            last._OnRest();
        }
        // Unmarking happens before marking, so clicking the row that is already marked unmarks and
        // then remarks it, leaving it selected.
        _OnSelect();

        _pendingName = _name.text;
        _pendingNum = _num;
        last = this;

    }
    /// <summary>
    /// Marks this row without touching the pending values; the list rebuild uses it to show the
    /// printer that is already confirmed.
    /// </summary>
    public void Select()
    {
        _OnSelect();
        last = this;
    }

    public void InfoSet(string name ,string num)
    {
        _name.text = name;
        _num = num;
    }

    /// <summary>
    /// The flag stops repeated calls from toggling _select again; _OnRest mirrors it.
    /// </summary>
    private void _OnSelect()
    {
        if (_isSelect)
        {
            return;
        }
        _isSelect = true;
        _select.SetActive(true);
    }

    private void _OnRest()
    {
        if (!_isSelect)
        {
            return;
        }
        _isSelect = false;
        _select.SetActive(false);
    }

    /// <summary>
    /// Copies the pending values even when they are null; the panel's confirm handler then rejects
    /// them through IsNullOrEmpty.
    /// </summary>
    public static void Confirm()
    {
        curName = _pendingName;
        curNum = _pendingNum;
    }


}


public class PrintPanel : MonoBehaviour {

    public static PrintPanel instance;

    #region 显示隐藏界面
    [Header("显示隐藏界面")]
    [SerializeField]
    private ShowHideTween _showHide;
	
	[SerializeField]
	private GameObject _close;

    [System.NonSerialized]
    public System.Action backEvent;

    #endregion

    #region 主界面
    [SerializeField]
    private GameObject _setPrintView;

    [SerializeField]
    private GameObject _printerView;

    #endregion


    #region 设置二维码图片
    [Header("设置二维码图片")]
    [SerializeField]
    private UITexture _qrCode;

    #endregion

    #region 输入二维码名称
    [Header("输入二维码名称")]
    [SerializeField]
    private UIInput _inputName;

    [SerializeField]
    private UILabel _name;

    private string _printName;

    #endregion


    #region 选择打印机
    [Header("选择打印机")]
    [SerializeField]
    private GameObject _selectPrinter;

    [SerializeField]
    private UILabel _curPrinterName;

    #endregion


    #region 打印机列表页面
    [Header("打印机列表页面")]
    [SerializeField]
    private GameObject _closePrinter;

    [SerializeField]
    private GameObject _confirm;


    [SerializeField]
    private Transform _parent;

    [SerializeField]
    private Printer _prefab;

    [SerializeField]
    private UIScrollView _scroll;

    //测试数据
    private Dictionary<string,string> _testPrinter = new Dictionary<string, string>();

    #endregion

    #region 设置打印张数
    [Header("设置打印张数")]
    [SerializeField]
    private UIInput _printNum;

    [SerializeField]
    private GameObject _add;

    [SerializeField]
    private GameObject _reduce;

    #endregion

    #region 打印按钮
    [Header("打印按钮")]
    [SerializeField]
    private UIButton _btn;

    [SerializeField]
    private GameObject _btnText;

    [SerializeField]
    private GameObject _waitText;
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
        _AddEvent_ShowHide();
        _AddEvent_InputName();
        _AddEvent_SelectPrinter();

        _AddEvent_SetPrintNum();

        _AddEvent_Btn();
    }

    private void _AddEvent_ShowHide()
    {
        UIEventListener.Get(_close).onClick += _OnClose;
    }

    /// <summary>
    /// Expects a QR texture. With null, the old texture stays and a prompt is shown instead.
    /// </summary>
    public void OnShow(Texture2D QRCode)
    {
        _showHide.Show();

        _SetQRCode(QRCode);

        _inputName.value = "扫我~观看720全景~";
        _curPrinterName.text = "选择打印机";
        Printer.curName = string.Empty;
        Printer.curNum = string.Empty;

        _DisableBtn();


    }
	

	/// <summary>
	/// Hide receives _Close as its completion callback. When no backEvent is set, SceneShare's
	/// shareType picks the screen to return to: save goes to ShareTo, and any other value goes to
	/// ShareTo_ShowQRCode.
	/// </summary>
	private void _OnClose(GameObject g)
    {
        _showHide.Hide(_Close);
        Printer.last = null;
		if(null == backEvent)
		{
			if(SceneShare.instance.shareType == ShareType.save)
			{
				ShareTo.instance.Show();
			}
			else
			{
				ShareTo_ShowQRCode.instance.Show();
			}
		}
		else
		{
			backEvent();
		}
		
    }


    private void _Close()
    {
        
    }

    #region  二维码图片
    private void _SetQRCode(Texture2D tex)
    {
        if (null != tex)
        {
            _qrCode.mainTexture = tex;
        }
        else
        {
            PopupManager.Prompt("没有获取到二维码图片，请联系官方。\n电话：0000-00000000");
        }
    }

    #endregion

    #region 二维码名称

    private void _AddEvent_InputName()
    {
        EventDelegate.Add(_inputName.onChange, _SetPrintName);
    }

    /// <summary>
    /// Runs on every edit, so the caption label mirrors the input text as it is typed.
    /// </summary>
    private void _SetPrintName()
    {
        _printName = _inputName.value;
        _name.text = _printName;
    }
    #endregion

    #region 打印机
    private void _AddEvent_SelectPrinter()
    {
        UIEventListener.Get(_selectPrinter).onClick += _OpenPrinterView;
        UIEventListener.Get(_confirm).onClick += _OnConfirm;

        UIEventListener.Get(_closePrinter).onClick += _ClosePinterView;
    }

    /// <summary>
    /// Swaps the settings view for the printer list and schedules the repeated scroll resets.
    /// </summary>
    private void _OpenPrinterView(GameObject g)
    {
        Debug.Log("这里应该提示是否打开了蓝牙");
        _printerView.SetActive(true);
        _setPrintView.SetActive(false);

        _InvokeRest();
    }
    private void _ClosePinterView(GameObject g)
    {
        _setPrintView.SetActive(true);
        _printerView.SetActive(false);
    }

    /// <summary>
    /// Confirm runs first so the check sees the row just clicked. With no row clicked, the number
    /// is empty and the list stays open.
    /// </summary>
    private void _OnConfirm(GameObject g)
    {
        Printer.Confirm();
        if (string.IsNullOrEmpty(Printer.curNum))
        {
            PopupManager.Prompt("请选择一个打印机，或者点击返回键退出");
            return;
        }
        _setPrintView.SetActive(true);
        _printerView.SetActive(false);
        _curPrinterName.text = Printer.curName;

        _EnableBtn();
    }

    /// <summary>
    /// Each pair is a printer name and number. For example, ("P1","0001") creates a row named P1,
    /// and that row starts marked if P1 is the confirmed printer.
    /// </summary>
    public void InstPinter(List<KeyValuePair<string, string>> list)
    {
        Debug.Log("实例化打印机 " + list.Count);
        Printer.last = null;

        int childCount = _parent.childCount;
        if (childCount > 0)
        {
            //清理列表
            for (int i = 0; i < childCount; i++)
            {
                GameObject.Destroy(_parent.GetChild(i).gameObject);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        foreach(var kv in list)
        {
            Printer p = _Inst();
            p.InfoSet(kv.Key, kv.Value);
            if (kv.Key == Printer.curName)
            {
                p.Select();
            }
        }

        _parent.GetComponent<UIGrid>().Reposition();
        _scroll.ResetPosition();
        _InvokeRest();
    }

    /// <summary>
    /// Invoke looks the method up by its name string, so renaming _RestPos would silently stop
    /// these calls. The scroll view is reset 0.1, 0.2, 0.5, 1 and 2 seconds after the call.
    /// </summary>
    private void _InvokeRest()
    {
        this.Invoke("_RestPos", 0.1f);
        this.Invoke("_RestPos", 0.2f);
        this.Invoke("_RestPos", 0.5f);
        this.Invoke("_RestPos", 1f);
        this.Invoke("_RestPos", 2f);
    }
    private void _RestPos()
    {
        _scroll.ResetPosition();
    }

    /// <summary>
    /// Parents the new row under the grid and sets its scale back to one after reparenting.
    /// </summary>
    private Printer _Inst()
    {
        
        Printer p = GameObject.Instantiate(_prefab);
        Transform tf = p.transform;
        tf.parent = _parent;
        tf.localScale = Vector3.one;

        return p;
    }
    #endregion
    #region 设置打印张数

    private void _AddEvent_SetPrintNum()
    {
        UIEventListener.Get(_add).onClick += _OnAdd;
        UIEventListener.Get(_reduce).onClick += _OnReduce;
    }
    /// <summary>
    /// Re-reads the visible label text first so counting starts from what is shown. "5" becomes 6,
    /// and any text that does not parse becomes 1.
    /// </summary>
    private void _OnAdd(GameObject g)
    {
        int val = 0;
        _printNum.value = _printNum.label.text.Trim();
        if (int.TryParse(_printNum.value, out val))
        {
            val++;
        }
        else
        {
            val = 1;
        }
        _printNum.value = val.ToString();
    }
    /// <summary>
    /// Never goes below one. "3" gives 2, "1" gives 0 which is clamped to 1, and text that does not
    /// parse gives 1.
    /// </summary>
    private void _OnReduce(GameObject g)
    {
        int val = 0;
        _printNum.value = _printNum.label.text.Trim();
        if (int.TryParse(_printNum.value, out val))
        {
            val--;
        }
        else
        {
            val = 1;
        }

        if(val <= 1)
        {
            val = 1;
        }

        _printNum.value = val.ToString();
    }

    /// <summary>
    /// Returns the entered count when it parses as a positive integer, otherwise 1. Both "0" and
    /// "-2" give 1.
    /// </summary>
    private int _getPrintNum
    {
        get
        {
            int val = 0;
            _printNum.value = _printNum.label.text.Trim();
            if (int.TryParse(_printNum.value, out val) && val > 0)
            {
                return val;
            }
            return 1;
        }
    }

    
    #endregion
    
    #region 打印按钮

    private void _AddEvent_Btn()
    {
        UIEventListener.Get(_btn.gameObject).onClick += _OnClickBtn;
    }

    private void _DisableBtn()
    {
        _btn.isEnabled = false;
    }

    private void _EnableBtn()
    {
        _btn.isEnabled = true;
    }

    private void _SetBtnToPrint()
    {
        _EnableBtn();

        _btnText.SetActive(true);
        _waitText.SetActive(false);
    }
    /// <summary>
    /// Disables the button and shows the waiting text, then restores the button by name through
    /// Invoke after ten seconds.
    /// </summary>
    private void _SetBtnToWait()
    {
        _DisableBtn();

        _btnText.SetActive(false);
        _waitText.SetActive(true);

        this.Invoke("_SetBtnToPrint", 10f);
    }

    /// <summary>
    /// QRUrl is read from the current panorama only on Android. Elsewhere it stays empty and the
    /// click only shows the prompt.
    /// </summary>
    private void _OnClickBtn(GameObject g)
    {
        string QRUrl = string.Empty; //二维码的图片的地址

        if (Application.platform == RuntimePlatform.Android)
        {
            QRUrl = UIManager.CurrentPanorama.url;
        }

        if (string.IsNullOrEmpty(QRUrl))
        {
            PopupManager.Prompt("还没有二维码数据，请重新生成");
            return;
        }

        // The caption falls back to a default when _printName is empty, which holds until the
        // input's change handler has run.
        _SetBtnToWait();
        if (string.IsNullOrEmpty(_printName))
        {
            _printName = "扫我~观看720全景";
        }

        Debug.LogError("打印的张数： " + _getPrintNum);
    }
    #endregion


    private void _TestData()
    {
        _testPrinter.Add("打印机1", "0001");
        _testPrinter.Add("打印机2", "0002");
        _testPrinter.Add("打印机3", "0003");
        _testPrinter.Add("打印机4", "0004");
        _testPrinter.Add("打印机5", "0005");
        _testPrinter.Add("打印机6", "0006");
        _testPrinter.Add("打印机7", "0007");
    }
}
