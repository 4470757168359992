/*
 * Drives a six-faced box whose children are named Front, Back, Right, Left, Up and Down, placing
 * one stored texture on each face's shared material. Start finds the six materials and applies the
 * textures. Set6Sided replaces any face whose texture differs, passing the new one and its
 * TextureType through SetTextureSettings, then reapplies all six. Because shared materials are
 * edited, every renderer using the same material shows the change.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class SkyboxSetting : MonoBehaviour
{
    [SerializeField]
    Texture2D _front, _back, _right, _left, _up, _down;

    Material _frontMat, _backMat, _rightMat, _leftMat, _upMat, _downMat;

    Transform _transform;

    void Start()
    {
        _transform = transform;
        // A missing child or renderer makes the lookup throw; the error is logged and no textures
        // are applied.
        try
        {
            if (_frontMat == null)
            {
                _frontMat = _transform.Find("Front").GetComponent<Renderer>().sharedMaterial;
            }
            if (_backMat == null)
            {
                _backMat = _transform.Find("Back").GetComponent<Renderer>().sharedMaterial;
            }
            if (_rightMat == null)
            {
                _rightMat = _transform.Find("Right").GetComponent<Renderer>().sharedMaterial;
            }
            if (_leftMat == null)
            {
                _leftMat = _transform.Find("Left").GetComponent<Renderer>().sharedMaterial;
            }
            if (_upMat == null)
            {
                _upMat = _transform.Find("Up").GetComponent<Renderer>().sharedMaterial;
            }
            if (_downMat == null)
            {
                _downMat = _transform.Find("Down").GetComponent<Renderer>().sharedMaterial;
            }
        }
        catch (Exception)
        {
            Debug.LogError("天空盒丢失材质...");
            return;
        }
        Refresh();
    }

    /// <summary>
    /// 设置六面贴图
    /// </summary>
    /// <param name="front">前</param>
    /// <param name="back">后</param>
    /// <param name="right">右</param>
    /// <param name="left">左</param>
    /// <param name="up">上</param>
    /// <param name="down">下</param>
    public void Set6Sided(Texture2D front, Texture2D back, Texture2D right, Texture2D left, Texture2D up, Texture2D down, TextureType textureType)
    {
        // Faces are compared by reference, so passing the same texture again skips
        // SetTextureSettings for that face, while Refresh still runs for all six.
        if (_front != front)
        {
            SetTextureSettings(front, textureType);
            _front = front;
        }
        if (_back != back)
        {
            SetTextureSettings(back, textureType);
            _back = back;
        }
        if (_right != right)
        {
            SetTextureSettings(right, textureType);
            _right = right;
        }
        if (_left != left)
        {
            SetTextureSettings(left, textureType);
            _left = left;
        }
        if (_up != up)
        {
            SetTextureSettings(up, textureType);
            _up = up;
        }
        if (_down != down)
        {
            SetTextureSettings(down, textureType);
            _down = down;
        }
        Refresh();
    }

    /// <summary>
    /// Can be called from outside after new textures are stored. It first repeats the lookup for
    /// any material field still null, then writes all six textures, and a null texture clears that
    /// face.
    /// </summary>
    public void Refresh()
    {
        try
        {
            if (_frontMat == null)
            {
                _frontMat = _transform.Find("Front").GetComponent<Renderer>().sharedMaterial;
            }
            if (_backMat == null)
            {
                _backMat = _transform.Find("Back").GetComponent<Renderer>().sharedMaterial;
            }
            if (_rightMat == null)
            {
                _rightMat = _transform.Find("Right").GetComponent<Renderer>().sharedMaterial;
            }
            if (_leftMat == null)
            {
                _leftMat = _transform.Find("Left").GetComponent<Renderer>().sharedMaterial;
            }
            if (_upMat == null)
            {
                _upMat = _transform.Find("Up").GetComponent<Renderer>().sharedMaterial;
            }
            if (_downMat == null)
            {
                _downMat = _transform.Find("Down").GetComponent<Renderer>().sharedMaterial;
            }
        }
        catch (Exception)
        {
            // A failed lookup returns before any texture is written, so the faces keep whatever
            // they showed.
            Debug.LogError("天空盒丢失材质...");
            return;
        }

        _frontMat.mainTexture = _front;
        _backMat.mainTexture = _back;
        _rightMat.mainTexture = _right;
        _leftMat.mainTexture = _left;
        _upMat.mainTexture = _up;
        _downMat.mainTexture = _down;
    }

    void SetTextureSettings(Texture2D tex2D, TextureType textureType)
    {
    }

    bool IsChangeTextureSettings(Texture2D tex2D, TextureType textureType)
    {
        return false;
    }

    /// <summary>
    /// 贴图类型
    /// </summary>
    public enum TextureType
    {
        /// <summary>
        /// The kind of texture passed with Set6Sided: Lightmap 0, Skybox 1.
        /// </summary>
        Lightmap = 0, Skybox = 1
    }
}
