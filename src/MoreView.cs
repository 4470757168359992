/*
 * Drives a menu with a left column of buttons that swap a right-hand sub-view, plus buttons for
 * downloading all assets, toggling full screen, logging out, returning to the main view and
 * quitting. _lastView remembers the shown sub-view so each switch shows the new one and deletes
 * the old, and the About and scene-download buttons trade highlight colors to mark which is
 * current. Start opens About as the default, matching its initial highlight.
 */
using UnityEngine;
using com.sytelor;

public class MoreView : MonoBehaviour {

    [SerializeField]
    private UILabel _account = null;
    [SerializeField]
    private GameObject _sceneDownload = null;
    [SerializeField]
    private GameObject _about = null;
    [SerializeField]
    private GameObject _downloadAll = null;
    [SerializeField]
    private GameObject _fullScreen = null;
    [SerializeField]
    private GameObject _loginOut = null;
    [SerializeField]
    private GameObject _backMain = null;
    [SerializeField]
    private GameObject _quit = null;

    /// <summary>
    /// Sub-view now on the right; deleted whenever a sub-view switch, the main view or logout
    /// replaces it.
    /// </summary>
    private ViewName _lastView;
    /// <summary>
    /// Tracks the last requested screen mode; read from Screen at Start, then flipped on each
    /// click.
    /// </summary>
    private bool _fullState = false;

    private void Start() {
        _lastView = ViewName.AboutView;
        _SetName();
        _FullScreenState();
        _about.GetComponent<UISprite>().color = UIManager.Select;
        _about.GetComponentInChildren<UILabel>().color = Color.white;

        UIEventListener.Get(_about).onClick += _OnAbout;
        UIEventListener.Get(_sceneDownload).onClick += _OnDownloadScene;
        UIEventListener.Get(_downloadAll).onClick += _OnDownloadAll;
        UIEventListener.Get(_fullScreen).onClick += _OnFullScreen;
        UIEventListener.Get(_loginOut).onClick += _OnLoginOut;
        UIEventListener.Get(_quit).onClick += _OnQuit;
        UIEventListener.Get(_backMain).onClick += _OnBackMain;

        ViewManager.Show(ViewName.AboutView);
    }

    private void _SetName() {
        // kv.Value is read in both branches: the name on success, errmsg on failure.
        ModelInfo.GetStoreInfo(AppConfig.IsLogined, kv => {
            if (kv.Key) {
                _account.text = kv.Value.name;
            }
            else {
                PopupManager.Prompt(kv.Value.errmsg);
            }
        });
    }

    private void _OnAbout(UnityEngine.GameObject g) {
        // Without this guard, Show followed by Delete of the same view would remove the view that
        // was just shown.
        if (_lastView == ViewName.AboutView) return;

        ViewManager.Show(ViewName.AboutView);
        ViewManager.Delete(_lastView);
        _lastView = ViewName.AboutView;

        g.GetComponent<UISprite>().color = UIManager.Select;
        g.GetComponentInChildren<UILabel>().color = UnityEngine.Color.white;
        _sceneDownload.GetComponent<UISprite>().color = UnityEngine.Color.white;
        _sceneDownload.GetComponentInChildren<UILabel>().color = UIManager.Color102;
    }

    private void _OnDownloadScene(UnityEngine.GameObject g) {
        if (_lastView == ViewName.DownloadedSceneView) return;
        ViewManager.Show(ViewName.DownloadedSceneView);
        ViewManager.Delete(_lastView);
        _lastView = ViewName.DownloadedSceneView;

        _about.GetComponent<UISprite>().color = UnityEngine.Color.white;
        _about.GetComponentInChildren<UILabel>().color = UIManager.Color102;
        g.GetComponent<UISprite>().color = UIManager.Select;
        g.GetComponentInChildren<UILabel>().color = UnityEngine.Color.white;
    }

    private void _OnDownloadAll(UnityEngine.GameObject g) {

        // NotReachable shows a notice and stops, a LAN connection starts downloading at once, and
        // the remaining case, carrier data, asks for confirmation first because the download uses
        // mobile data.
        if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
        {
            PopupManager.ShowTitleBtn("未能检测到可用的网络，请设置您的网络","知道了",null);
            return;
        }
        else if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            PopupManager.ProgBar("卖力下载中……", null);
            Singleton<AssetManager>.Instance.DownloadAllProductsAndPavings();
            // Forwards each progress fraction from the asset manager to the progress bar opened
            // above.
            Singleton<AssetManager>.Instance.ProgressCallback = f => PopupManager.progressBarValue = f;
        }
        else
        {
            PopupManager.ShowTitleBtns("下载全部产品资源数据，需要耗费\n您的部分流量和等待时间哦~","耐心下载","残忍离开",() => {
                PopupManager.ProgBar("卖力下载中……", null);
                Singleton<AssetManager>.Instance.DownloadAllProductsAndPavings();
                Singleton<AssetManager>.Instance.ProgressCallback = f => PopupManager.progressBarValue = f;
            });
        }
        
    }

    private void _OnFullScreen(GameObject g) {
        // Each click flips the flag and applies a fixed mode, 1920x1080 full screen or 1600x900
        // windowed, toggling the child named Select to match.
        _fullState = !_fullState;
        if (_fullState) {
            Screen.SetResolution(1920, 1080, true);
            g.transform.Find("Select").gameObject.SetActive(true);
        }
        else {
            Screen.SetResolution(1600, 900, false);
            g.transform.Find("Select").gameObject.SetActive(false);

        }
    }

    private void _FullScreenState() {
        // Syncs the flag and the Select child with the actual screen mode, so the first click
        // toggles from the real state.
        _fullState = Screen.fullScreen;
        if (_fullState) {
            _fullScreen.transform.Find("Select").gameObject.SetActive(true);
        }
        else {
            _fullScreen.transform.Find("Select").gameObject.SetActive(false);
        }
    }

    private void _OnLoginOut(GameObject g) {
        PopupManager.ShowTitleBtns("退出账号将不能离线使用，可以点击右上角按钮直接关闭软件", "退出", "取消",
        () => {
            UnityEngine.Debug.Log("退出账号");
            // _QuitEvent is subscribed just before logout and unsubscribes itself when the event
            // fires, so repeated logouts don't stack handlers.
            ModelManager.onLogoutEvent += _QuitEvent;
            ModelManager.OnLoginOut();
            LocalPanoramaListModel.Clear();
        });
    }

    private void _QuitEvent() {
        // Returns to login and deletes this menu, its sub-view and the other main views so none
        // stays open after logout.
        ViewManager.Show(ViewName.LoginView);
        ViewManager.Delete(ViewName.MoreView);
        ViewManager.Delete(_lastView);
        ViewManager.Delete(ViewName.ProductView);
        ViewManager.Delete(ViewName.DesginView);
        ViewManager.Delete(ViewName.FullShotView);
        ViewManager.Delete(ViewName.SceneView);
        ViewManager.Delete(ViewName.ShopInfoView);
        ModelManager.onLogoutEvent -= _QuitEvent;
    }

    private void _OnQuit(GameObject g) {
        Application.Quit();
    }

    private void _OnBackMain(GameObject g) {
        ViewManager.Show(ViewName.MainView);
        ViewManager.Delete(ViewName.MoreView);
        ViewManager.Delete(_lastView);
    }

}
