/*
 * Fills in the parts of a popup prefab for several popup styles: an image with one button, a
 * progress readout, a tinted logo with text, a plain prompt, and a title with two buttons with or
 * without body text. Each method sets only the widgets its style needs and leaves the rest as they
 * are, and the button methods append click handlers that call the supplied actions.
 */
using System;
using UnityEngine;
using com.sytelor;

public class PopupBox : MonoBehaviour {

    [SerializeField] private UILabel _title;
    [SerializeField] private UILabel _btn1;
    [SerializeField] private UILabel _btn2;
    [SerializeField] private UILabel _content;
    [SerializeField] private UITexture _image;
    [SerializeField] private UISprite _icon1;
    [SerializeField] private UISprite _icon2;

    /// <summary>
    /// Fraction of work done, expected in 0..1; a value above 1 only logs a warning and is still
    /// stored.
    /// </summary>
    private float _mProgress = 0;
    public float progress {
        get { return _mProgress; }
        set {
            if (value > 1) Debug.LogWarning("进度值应该在0~1");
            _mProgress = value;
        }
    }

    public void ShowImage(string title, Texture2D tex, string btnText, System.Action clickEvent) {
        // A null or empty title hides the title label.
        if (String.IsNullOrEmpty(title)) _title.gameObject.SetActive(false);
        _title.text = title;
        _image.mainTexture = tex;
        _image.SetSize(300);
        _btn1.text = btnText;
        UIEventListener.Get(_btn1.gameObject).onClick += g => {
            clickEvent();
        };
    }

    public void Progress(string title, float max = 1) {
        _title.text = title;
        // Shows progress as a whole percentage truncated toward zero, so 0.456 becomes "45%", and
        // uses the same fraction as the fill amount of _icon1.
        _content.text = ((int)(progress * 100)).ToString() + "%";
        _icon1.fillAmount = progress;
    }

    public void LogoContent(string spName, Color32 spColor, string content) {
        _icon1.spriteName = spName;
        _icon1.MakePixelPerfect();
        _icon1.color = spColor;
        _icon2.color = spColor;
        _content.text = content;
    }

    public void Prompt(string s) {
        _content.text = s;
    }

    public void TitleBtns(string title, string btn1Tex, string btn2Tex, Action btn1Evebt, Action btn2Event) {
        _title.text = title;
        _btn1.text = btn1Tex;
        _btn2.text = btn2Tex;
        UIEventListener.Get(_btn1.gameObject).onClick += g => {
            btn1Evebt();
        };
        UIEventListener.Get(_btn2.gameObject).onClick += g => {
            btn2Event();
        };
    }

    public void TitleContentBtns(string title, string content, string btn1Tex, string btn2Tex, Action btn1Evebt, Action btn2Event) {
        _title.text = title;
        _content.text = content;
        _btn1.text = btn1Tex;
        _btn2.text = btn2Tex;
        UIEventListener.Get(_btn1.gameObject).onClick += g => {
            btn1Evebt();
        };
        UIEventListener.Get(_btn2.gameObject).onClick += g => {
            btn2Event();
        };
    }

}
