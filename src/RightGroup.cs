/*
 * Slides the right panel with a TweenPosition, using _isOpenRight to ignore repeated calls. Close
 * only plays the tween backwards. The tween's finish callback deactivates the root only while the
 * panel is still marked closed, so a finish that follows an Open leaves it visible.
 */
using UnityEngine;

/// <summary>
/// 直接显示右侧面板
/// </summary>
public class RightGroup : MonoBehaviour {

	public static RightGroup instance;

	[SerializeField] private TweenPosition _tweenPos;
	[SerializeField] private GameObject _root;

	private bool _isOpenRight;
	private bool _isStart = true;

	void Awake () {
		instance = this;
	}

	void OnDestroy () {
		instance = null;
	}

	void Start () {
		Debug.LogError ("右侧UI绑定： " + name);
		// Every finished tween, forward or back, calls _Close, which is why _Close checks the open
		// flag.
		EventDelegate.Add (_tweenPos.onFinished, _Close);
	}

	/// <summary>
	/// 打开右侧弹框
	/// </summary>
	public void Open () {

		if (_isOpenRight) {
			return;
		}
		_root.SetActive (true);
		_isOpenRight = true;
		_tweenPos.Play (true);
	}

	/// <summary>
	/// 关闭右侧面板
	/// </summary>
	public void Close () {
		if (!_isOpenRight) {
			return;
		}
		_isOpenRight = false;
		// The root stays active here until the reverse tween finishes.
		_tweenPos.Play (false);
	}

	private void _Close () {
		if (!_isOpenRight) {
			_root.SetActive (false);
		}
	}

	public void StartOpen () {
		if (_isStart) {
			_isStart = false;
		}
	}
}
