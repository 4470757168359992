using UnityEngine;

public class InitApp : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Window fixed at 1600x900, not fullscreen.
		Screen.SetResolution(1600,900,false);
	}

	void Start(){
		// The login view is opened with a second argument of 1.
		ViewManager.Show(ViewName.LoginView,1f);
	}
}
