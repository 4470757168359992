/*
 * Controls the crop region drawn on a picture through the material vector _Vector, which holds
 * start x, start y, width and height as fractions of the picture. SetRender must be called after
 * _oriImage is set; it hooks InitMaterial to the picture's onRender, which captures the material
 * once and sizes the region from Width, Height, OriWidth and OriHeight. SetPos moves the region's
 * start as the frame is dragged. CullPic reads the region back, cuts those pixels, saves them to a
 * file and records the crop through CullPictureInfoManager. SetSize, SetPos and CullPic use the
 * captured material, so InitMaterial must have run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.sytelor;

public class NguiShaderTest : MonoBehaviour
{
	[HideInInspector]
	public GameObject _oriImage;
	private int _width;
	private int _height;

	private int _oriHieght;
	private int _oriWidth;
	private UITexture _oriImageTex;

	private Material _mat;

	private UITexture _cullFrame;


	public int Width
	{
		get
		{
			return _width;
		}

		set
		{
			_width = value;
		}
	}

	public int Height
	{
		get
		{
			return _height;
		}

		set
		{
			_height = value;
		}
	}

	public int OriHeight
	{
		get
		{
			return _oriHieght;
		}

		set
		{
			_oriHieght = value;
		}
	}

	public int OriWidth
	{
		get
		{
			return _oriWidth;
		}

		set
		{
			_oriWidth = value;
		}
	}

	void Start()
	{
	}

	public void SetRender ()
	{
		_oriImageTex = _oriImage.GetComponent<UITexture>();
		_cullFrame = _oriImage.transform.Find ("CullFrame").GetComponent<UITexture>();

		_oriImageTex.onRender += InitMaterial;
	}

	private void OnDisable()
	{
		_oriImageTex.onRender -= InitMaterial;
	}

	void Update()
	{

	}

	//width height 图片的大小
	//界限  x = width/oriwidth  
	public void SetSize(int width, int height, int oriWidth, int oriHeight)
	{
		// Scales the picture's shown size by the crop-to-source ratio with integer maths. For
		// example, a 600-wide crop of a 1200-wide source on a 400-wide picture gives a 200-wide
		// frame.
		_cullFrame.width = width * _oriImageTex.width / OriWidth;
		_cullFrame.height = height * _oriImageTex.height / oriHeight;

		//这个必须有，要么，就不居中了
		_cullFrame.transform.localPosition = Vector3.zero;
       

	    // Ratios are clamped to 0..1 and the region is centred, so a ratio of 0.5 gives a start of
	    // 0.25.
	    var widthRatio = Mathf.Clamp01((float) width/oriWidth);
        var heightRatio = Mathf.Clamp01((float) height / oriHeight);
       
        var startX = 0.5f - widthRatio / 2;
        var startY = 0.5f - heightRatio / 2;
		_mat.SetVector("_Vector", new Vector4(startX, startY, widthRatio, heightRatio));
	}

	public void CullPic(Texture2D tex,string id)
	{
			
		var region = _mat.GetVector("_Vector");

		float xp = region.x;
		float yp = region.y;
		float endxp = region.x + region.z;
		float endyp = region.y + region.w;


        // For example, a 1200x900 texture with the region (0.25, 0.25, 0.5, 0.5) gives xMin 300,
        // xMax 900 and width 600, and yMin 225, yMax 675 and height 450.
        int xMin = Mathf.RoundToInt(tex.width * xp);
        int yMin = Mathf.RoundToInt(tex.height * yp);
        int xMax = Mathf.RoundToInt(tex.width * endxp);
        int yMax = Mathf.RoundToInt(tex.height * endyp);
      
		int width = xMax - xMin; // width = realWidth
		int height = yMax - yMin;// width = realHeight


        List<CullPictureInfo> list = CullPictureInfoManager.FindListById(id);

		// The crop is saved before the entries are added, so GetPath sees the same count as below.
		// With no entries yet, the file gets slot 1, the whole texture is recorded as index 0 and
		// the crop as index 1; otherwise both use the current count.
		RestoreCullPic(tex, width, height, xMin, yMin);

		int i = 0;
		if (list == null)
		{
			Debug.Log("裁剪图片傻了，这里是怎么回事？");
			return;
		}

		if (list.Count <= 0)
		{
			CullPictureInfoManager.AddToList(id, 0, 0, 0, tex.width, tex.height);
			i = 1;
		}

		else
		{
			i = list.Count;
		}

		CullPictureInfoManager.AddToList(id, Width, Height, i, width, height);


	}

	public void InitMaterial(Material mat)
	{
		if (_mat == null)
		{
			_mat = mat;

			// Without a frame size, the material is kept but the region is not sized yet.
			if (Width == 0 || Height == 0)
			{
				Debug.Log("meiyou kuangao");
			}
			else
			{
				SetSize(Width,Height,OriWidth,OriHeight);
			}
		}
	}

	public void SetPos(Vector2 p)
	{
		var region = _mat.GetVector("_Vector");

		float oriWidth = _oriImageTex.width;
		float oriHeight = _oriImageTex.height;
        // Adds half the picture size, treating the picture's centre as the origin, then divides to
        // get a 0..1 fraction. For example, p.x of -200 on a 400-wide picture gives 0.
        var startX = (p.x + oriWidth / 2) / (oriWidth);
        var startY = (p.y + oriHeight / 2) / (oriHeight);

        _mat.SetVector("_Vector", new Vector4(startX, startY, region.z, region.w));
    }

    //截图
    public void RestoreCullPic(Texture2D oriImage, int width, int height, int xMin, int yMin)
	{
		if (oriImage == null)
		{
			Debug.Log("没有原图，无法截取");
			return;
		}



		// RGB24 without mipmaps, so any alpha in the source is dropped.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				tex.SetPixel(i, j, oriImage.GetPixel(i + xMin, j + yMin));
			}
		}
		tex.Apply();


		string path = GetPath();

		SaveImageToCache(path, tex);

		Resources.UnloadUnusedAssets();

		GC.Collect();
	}

	private string GetPath()
	{
		// Uses Details.instance.Model.id rather than the id passed to CullPic. The count includes
		// hidden entries.
		string id = Details.instance.Model.id;

		string folderPath = AppConfig.User_GoodsCullDirectory + id + "/";

		if (!System.IO.Directory.Exists(folderPath))
		{
			System.IO.Directory.CreateDirectory(folderPath);
		}


		List<CullPictureInfo> list = CullPictureInfoManager.FindListById(id);


		int i = 0;
		if (list.Count <= 0)
		{
			i = 1;
		}
		else
		{
			i = list.Count;
		}
		string exName = ".jpg";
		return folderPath + id + "-" + i + exName;
	}

	private void SaveImageToCache(string path, Texture2D texture)
	{

		if (string.IsNullOrEmpty(System.IO.Path.GetExtension(path)))
		{
			Debug.LogError("Invalid path: " + path);
			return;
		}
		byte[] bytes = texture.EncodeToPNG();
		System.IO.File.WriteAllBytes(path, bytes);
	}
}
