/*
 * Cuts crops from one source texture, each described by a PictureInfo whose StartPos and EndPos
 * are fractions of the texture size. Adding an item copies the pixels into a new texture, stores
 * it on the item and writes it to a file in the current goods' cull folder. When the list is
 * empty, the first crop also inserts a whole-picture entry that holds the source texture itself.
 * The constructor replays any given infos through the same AddToList path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using com.sytelor;

public class CullPictureManager
{
	public List<PictureInfo> list;
	public Texture2D OriImage
	{
		get
		{
			return _oriImage;
		}
	} 

	public List<Texture2D> Textures 
	{
		get
		{
			return list.Select(item => item.tex2D).ToList();
		}
	}

	private Texture2D _oriImage;

	private const int MaxSize = 5;


	public CullPictureManager (Texture2D oriImage,List<PictureInfo> infos)
	{
		_oriImage = oriImage;

		list = new List<PictureInfo>();

		if (infos != null)
		{
			foreach (var info in infos)
			{
				AddToList(info);
			}
		}
	}
	
    /// <summary>
    /// Contains compares by reference, since PictureInfo defines no Equals. CheckCount passes while
    /// the list holds at most MaxSize items: at 5 it passes and the list grows to 6, after which it
    /// refuses.
    /// </summary>
    public bool AddToList (PictureInfo item)
    {
        if (!CheckCount())
        {
            Debug.Log("没有个数了");
            return false;
        }
        if (list.Contains(item))
        {
            return false;
        }

        RestoreCullPic(_oriImage, item);
        list.Add(item);
        return true;
    }

	public void RemoveItemInList (PictureInfo item)
	{
		if (list == null)
		{
			return;
		}
		if (list.Contains(item))
		{
			list.Remove(item);
		}
	}

	/// <summary>
	/// Indexes outside 0..Count-1 are ignored rather than thrown.
	/// </summary>
	public void RemoveItemInList (int index)
	{
		if (list == null)
		{
			return;
		}
		if (index < 0 || index >= list.Count) {
			return;
		}
		list.RemoveAt (index);
	}

	public bool CheckCount ()
	{
		return list.Count > MaxSize ? false : true;
	}

	public void RestoreCullPic (Texture2D oriImage, PictureInfo item)
	{
		if (oriImage == null)
		{
			Debug.Log("没有原图，无法截取");
			return;
		}

		float startxp = item.StartPos.x;
		float startyp = item.StartPos.y;
		float endxp = item.EndPos.x;
		float endyp = item.EndPos.y;


		// The whole-picture entry is added before the crop, so it takes position 0 and this crop's
		// file slot starts at 1.
		if (list != null && list.Count<=0)
		{
			var whole = new PictureInfo(Vector2.zero, Vector2.zero);
			whole.tex2D = oriImage;
			list.Add(whole);
		}

		// Fractions become pixel bounds. A 1000x800 source with StartPos (0.2, 0.25) and EndPos
		// (0.7, 0.75) gives xMin 200, yMin 200 and a 500x400 crop.
		int xMin = Mathf.RoundToInt(oriImage.width * startxp);
		int yMin = Mathf.RoundToInt(oriImage.height * startyp);
		int xMax = Mathf.RoundToInt(oriImage.width * endxp);
		int yMax = Mathf.RoundToInt(oriImage.height * endyp);
		int width = xMax - xMin;
		int height = yMax - yMin;

		// Copies pixel by pixel from the offset source; GetPixel needs a readable source texture.
		Texture2D tex = new Texture2D(width, height);
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				tex.SetPixel(i, j, oriImage.GetPixel(i + xMin, j + yMin));
			}
		}
		tex.Apply();


		item.tex2D = tex;
	    item.tex2D.wrapMode = TextureWrapMode.Repeat;
   

        // The file name uses the slot this item takes in the list (the whole picture is 0), the
        // index its saved entry has.
        SaveImageToCache(GetPath(), tex);

		Debug.Log(tex.width);
		Debug.Log(tex.height);
	}


	/// <summary>
	/// The folder is keyed on Details.instance.Model.id, not on anything in the item, and is
	/// created when missing.
	/// </summary>
	private string GetPath() 
	{
		string id = Details.instance.Model.id;
		string folderPath = AppConfig.User_GoodsCullDirectory + id + "/";
		if (!System.IO.Directory.Exists(folderPath))
		{
			System.IO.Directory.CreateDirectory(folderPath);
		}
		int slot = 0;
		if (list == null)
		{
			slot = 0;
		}
		else 
		{
			slot = list.Count;			
		}
        string exName = ".jpg";
		return folderPath + id + "-" + slot + exName;
	}

    /// <summary>
    /// Rejects paths without an extension; otherwise WriteAllBytes replaces any file already at
    /// that slot.
    /// </summary>
    private void SaveImageToCache(string path,Texture2D texture)
    {
        if (string.IsNullOrEmpty(Path.GetExtension(path)))
        {
            Debug.LogError("Invalid path: " + path);
            return;
        }
        byte[] bytes = texture.EncodeToPNG();
        System.IO.File.WriteAllBytes(path, bytes);
    }
}
