/*
 * Fills an about panel with the app version and a contact number fetched through ModelInfo, and
 * wires the number label and a link button to place a call or open a page. The fetched model is
 * cached in _model; each click handler uses it once loaded, otherwise it fetches again and falls
 * back to a fixed prompt or a fixed address if that fetch also fails.
 */
using com.sytelor;

public class AboutView : UnityEngine.MonoBehaviour {

    [UnityEngine.SerializeField] private UILabel _version;
    [UnityEngine.SerializeField] private UILabel _phone;
    [UnityEngine.SerializeField] private UnityEngine.GameObject _openUrl;

    private void Start() {
        _version.text = "版本号：v" + UnityEngine.Application.version;
        ModelInfo.GetOfficialInfo(kv => {
            if (kv.Key) {
                _model = kv.Value;
                _phone.text = kv.Value.contact_number;
            }
        });

        UIEventListener.Get(_phone.gameObject).onClick += _OnCall;
        UIEventListener.Get(_openUrl).onClick += _OnOpenUrl;
    }

    private OfficialContactInfoResponseModel _model = null;

    private void _OnCall(UnityEngine.GameObject g) {
        if (_model != null) _model.CallPhone();
        else {
            ModelInfo.GetOfficialInfo(kv => {
                if (kv.Key) kv.Value.CallPhone();
                else PopupManager.Prompt("请拨打砖立方官方联系电话:010-55550123");
            });
        }
    }

    private void _OnOpenUrl(UnityEngine.GameObject g) {
        if (_model != null) _model.OpenUrl();
        else {
            ModelInfo.GetOfficialInfo(kv => {
                if (kv.Key) kv.Value.OpenUrl();
                else UnityEngine.Application.OpenURL("http://www.official-site.example/");
            });
        }
    }

}
