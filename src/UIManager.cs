/*
 * Shared UI state and helpers: UI colours, a gray placeholder texture, the UI camera under the
 * view root, setters passing the chosen pattern and products to PavingManager, and the next
 * panorama title.
 */
using System;
using UnityEngine;
using com.sytelor;

public static class UIManager
{
	/// <summary>
	/// Select is the highlight colour that selected tabs take.
	/// </summary>
	public static readonly Color Select = new Color32(255, 140, 0, 255);
	public static readonly Color Color47 = new Color32(47, 47, 47, 255);
	public static readonly Color Color102 = new Color32(102, 102, 102, 255);
	public static readonly Color A1 = new Color32(0xA1, 0xA1, 0xA1, 255);

	public static bool isIpad;
	public static bool isUpdatePano;
	public static float LeftSpace;
	public static string curSceneName;
	public static PanoramaListItem CurrentPanorama;

	private static Texture2D _defauleGray;
	private static Camera _uiCamera;

	public static Texture2D defauleGray
	{
		get
		{
			// Created on first use as a 4 by 4 texture and reused until destroyed.
			if (_defauleGray == null)
			{
				_defauleGray = new Texture2D(4, 4);
				_defauleGray.name = "defauleGray";
			}
			return _defauleGray;
		}
	}

	public static float ScreenWidth { get { return Screen.width; } }

	public static Camera UICamera
	{
		get
		{
			// Looked up only once the view root exists; before that it returns null and tries
			// again on the next access.
			if (_uiCamera == null && ViewManager.rootTrans != null)
			{
				_uiCamera = ViewManager.rootTrans.GetComponentInChildren<Camera>();
			}
			return _uiCamera;
		}
	}

	public static Camera IpadUICamera { get { return UICamera; } }

	public static void SetFPS(int fps)
	{
		Application.targetFrameRate = fps;
	}

	public static void SetPave(PavingTypeItem pave)
	{
		// These setters only store into PavingManager's static fields; slots call them as products
		// are assigned.
		PavingManager.PavingTypeItem = pave;
	}

	public static void SetMain(GoodsListItem product)
	{
		PavingManager.ProductItem_Main = product;
	}

	public static void SetRed(GoodsListItem product)
	{
		PavingManager.ProductItem_Red = product;
	}

	public static void SetGreen(GoodsListItem product)
	{
		PavingManager.ProductItem_Green = product;
	}

	public static void SetBlue(GoodsListItem product)
	{
		PavingManager.ProductItem_Blue = product;
	}

	// The room's name and the number the account's next cloud panorama will have.
	public static void GetPanoTitle(Action<string> callback, bool isRefresh)
	{
		string room = AppConfig.CurrentRoomSceneInstance == null ? "全景" : AppConfig.CurrentRoomSceneInstance.name;
		// A failed count request gives number 1; otherwise count plus one, so a count of "4" for a
		// room named Kitchen gives Kitchen5. With no current room the base is the fixed fallback
		// title.
		ModelInfo.GetPanoramaCount(kv => callback(room + (kv.Key ? int.Parse(kv.Value.count) + 1 : 1)), isRefresh);
	}
}
