using UnityEngine;
using com.sytelor;

/// <summary>
/// Log-in view: the server checks the user name and password; on success the session, the account type and
/// the main view follow, otherwise the server's message is shown.
/// </summary>
public class LoginView : MonoBehaviour
{
	[SerializeField] private UIInput _userInput = null;
	[SerializeField] private UIInput _pwdInput = null;
	[SerializeField] private GameObject _loginBtn = null;

	void Start()
	{
		UIEventListener.Get(_loginBtn).onClick += _OnLogin;
	}

	private void _OnLogin(GameObject g)
	{
		PopupManager.ShowLoading("正在登录，请稍候……", false);
		ModelManager.OnLogin(_userInput.value, _pwdInput.value, kv =>
		{
			Loading.Close();
			if (kv.Key)
			{
				AppConfig.IsLogined = true;
				AppConfig.AccountType = kv.Value.account_type;
				ViewManager.Show(ViewName.MainView);
				ViewManager.Delete(ViewName.LoginView);
			}
			else
			{
				PopupManager.Prompt(kv.Value.errmsg);
			}
		});
	}
}
