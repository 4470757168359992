/*
 * Keeps per-id lists of crop entries in one shared instance. The instance is loaded lazily from
 * CullPictureInfoManager.json in the user data directory the first time Read runs, and is written
 * back only when Save is called. Every static helper goes through Read, so callers never need to
 * load first. Clean drops the cached instance so that the next Read reloads from disk.
 * DeleteItemInList only clears an entry's isShow flag, and the five-entry cap counts only the
 * shown entries of one id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 裁剪的时候将区域存起来
/// </summary>
public class CullPictureInfoManager
{
	/// <summary>
	/// Cached instance that Read fills; it is null before the first Read and again after Clean.
	/// </summary>
	private static CullPictureInfoManager _instance;

	/// <summary>
	/// Cap on shown entries per id, checked by CheckMaxCount: with 4 shown the add goes ahead, with
	/// 5 it is refused.
	/// </summary>
	private const int MaxCount = 5;

	public List<CullPictureInfo> List { get; private set; }

	/// <summary>
	/// Sets AppConfig.IsUsedLocalCullInfo on every call, even when the cached instance is simply
	/// returned.
	/// </summary>
	public static CullPictureInfoManager Read ()
	{
		AppConfig.IsUsedLocalCullInfo = true;
		if (_instance != null) {
			return _instance;
		}

		string path = AppConfig.User_DataDirectory + "CullPictureInfoManager.json";

		if (System.IO.File.Exists (path)) {
			_instance = FileUtility.LoadObjectFromJsonFile<CullPictureInfoManager> (path);
			return _instance;
		}

		_instance = new CullPictureInfoManager ();
		_instance.List = new List<CullPictureInfo> ();
		return _instance;
	}

	/// <summary>
	/// Goes through Read, so saving before any load first reloads the file, or writes an empty list
	/// when no file exists yet.
	/// </summary>
	public static void Save ()
	{
		string path = AppConfig.User_DataDirectory + "CullPictureInfoManager.json";
		var manager = Read ();
		FileUtility.SaveObjectToJsonFile<CullPictureInfoManager> (path, manager);
	}

    public static void Clean()
    {
        if (_instance!=null)
        {
            if (_instance.List!=null)
            {
                _instance.List.Clear();
            }
            _instance = null;
        }
    }

	/// <summary>
	/// The cap check runs before the duplicate check, so an id that is already full logs the
	/// capacity message even for a repeated entry; new entries start shown.
	/// </summary>
	public static void AddToList (string id,int width,int height,int index, int realWidth,int realHeight)
	{
		CullPictureInfoManager manager = Read ();
		if (manager == null) {
			return;
		}
		if (CheckMaxCount (id)) {
			CullPictureInfo culldata = new CullPictureInfo (id, width, height, index, realWidth, realHeight);
			if (!manager.List.Contains (culldata)) {
				culldata.isShow = true;
				manager.List.Add (culldata);
			} else {
				Debug.Log ("已经包含该截图点了");
			}
		} else {
			Debug.Log ("没有更多位置来储存截图点了");
		}
	}

	public static void DeleteItemInList (string id,int index)
	{
		CullPictureInfoManager manager = Read ();
		if (manager == null) {
			return;
		}
		// index is a position among all entries with this id, hidden ones included, not the stored
		// index field. For example, with three entries for the id, index 1 hides the second one
		// found.
		var entriesForId = manager.List.FindAll (item => item.id == id);
		if (index < 0 || index >= entriesForId.Count) {
			Debug.Log ("尝试删除一个不存在的数据：" + id + "  , " + (index - 1));
			return;
		}
		entriesForId [index].isShow = false;
	}

	public static List<CullPictureInfo> FindListById (string id)
	{
		CullPictureInfoManager manager = Read ();
		if (manager == null) {
			return null;
		}
		// FindAll builds a new list, empty when nothing matches; the result includes entries whose
		// isShow was cleared.
		var found = manager.List.FindAll (item => item.id == id);
		if (found != null) {
			return found;
		}
		return null;
	}

	public static List<CullPictureInfo> FindShowListById(string id)
    {
        CullPictureInfoManager manager = Read();
        if (manager == null)
        {
            return null;
        }
        // Same match as FindListById, but entries hidden by DeleteItemInList are left out.
        var shown = manager.List.FindAll(item => item.id == id && item.isShow);
        if (shown != null)
        {
			return shown;
        }
		return null;
    }

    public static bool CheckMaxCount(string id)
    {
        CullPictureInfoManager manager = Read();
        if (manager == null)
        {
            return false;
        }
        // Counts only shown entries for this id, so hidden entries free up room under MaxCount.
        var shown = manager.List.FindAll(item => item.id == id && item.isShow);
        if (shown != null &&  shown.Count < MaxCount && shown.Count>=0)
        {
			return true;
        }
        return false;
    }
}

/// <summary>
/// One stored crop entry. In NguiShaderTest.CullPic, width and height are the frame size, realWidth
/// and realHeight are the cropped pixel size, and index is the entry's slot for its id (0 for the
/// whole picture).
/// </summary>
public class CullPictureInfo
{
    public string id;
	public int index;
    public int width;
    public int height;
	public bool isShow;
	public int realWidth;
	public int realHeight;


	public CullPictureInfo (string goodsId,int goodWidth,int goodHeight,int i, int rWidth,int rHeight)
	{
		id = goodsId;
		width = goodWidth;
		height = goodHeight;
		index = i;
		realWidth = rWidth;
		realHeight = rHeight;
	}

	public CullPictureInfo ()
    {

    }
}
