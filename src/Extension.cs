/*
 * Extension helpers that set a UITexture's image and fit it into a bounding box, plus
 * Color/Color32 conversions. `SetSize` first takes the texture's pixel size, then scales by width
 * and falls back to height when the result is too tall.
 */
using UnityEngine;

public static class Extension {

	/** 设置ui图标纹理及大小 */
	public static void SetImage(this UITexture uiTex, Texture2D tex, int maxW, int maxH = 0)
	{
		// A `maxH` of 0 makes the box square, using `maxW` for both sides.
		if (maxH == 0)
		{
			maxH = maxW;
		}
		uiTex.mainTexture = tex;
		uiTex.SetSize(maxW, maxH);
	}

	/** 设置ui图标纹理及大小 */
	public static void SetImage(this UITexture uiTex, Texture tex, int maxW, int maxH = 0)
	{
		if (maxH == 0)
		{
			maxH = maxW;
		}
		uiTex.mainTexture = tex;
		uiTex.SetSize(maxW, maxH);
	}

	public static void SetSize(this UITexture uiTex, int maxSize)
	{
		uiTex.SetSize(maxSize, maxSize);
	}

	public static void SetSize(this UITexture uiTex, int maxW, int maxH)
	{
		// Example: a 200×100 texture with `maxW` 50 and `maxH` 20 becomes 50×25 by width; 25 > 20,
		// so it is refit by height to 40×20.
		uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		uiTex.MakePixelPerfect();
		uiTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
		uiTex.width = maxW;
		if(uiTex.height > maxH)
		{
			uiTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			uiTex.height = maxH;
		}
	}


	/** 设置默认图片 */
	public static void SetImageDefault(this UITexture uiTex, int width,int height)
	{
		uiTex.mainTexture = UIManager.defauleGray;
		// Free aspect lets the exact width and height be applied without one driving the other.
		uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		uiTex.width = width;
		uiTex.height = height;
	}

	/** 设置默认图片 */
	public static void SetImageDefault(this UITexture uiTex,Texture2D tex, int width,int height)
	{
		uiTex.mainTexture = tex;
		uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		uiTex.width = width;
		uiTex.height = height;
	}

	public static Color32 ToColor32(this Color c)
	{
		// Relies on Unity's implicit conversions between Color and Color32.
		return c;
	}

	public static Color ToColor(this Color32 c)
	{
		return c;
	}
}
