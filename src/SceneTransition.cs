/*
 * Shows a screenshot overlay at full alpha while the room changes. Close replays the alpha tween
 * from its start, and when it finishes the overlay is hidden and reset to UIManager.defauleGray,
 * unless it was reopened in the meantime.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
	[SerializeField] UITexture _image;
	[SerializeField] GameObject _obj;
	[SerializeField] TweenAlpha _tween;

	bool _isOpen;
	
	void Start()
	{
		EventDelegate.Add(_tween.onFinished,_Finish);
	}

	public void Open(Texture2D tex)
	{
		if (_isOpen) return;

		_isOpen = true;
		_obj.SetActive(true);
		_image.alpha = 1;
		_image.ResetAnchors();

		_image.mainTexture = tex;
	}

	public void Close()
	{
		if (!_isOpen) return;
		_isOpen = false;
		_tween.ResetToBeginning();
		_tween.Play(true);
	}

	void _Finish()
	{
		if (!_isOpen)
		{
			_obj.SetActive(false);
			_image.mainTexture = UIManager.defauleGray;
		}
	}
}
