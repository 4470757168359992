/*
 * Captures the screen into a new Texture2D at full or half size and passes it to the callback
 * before returning. With no camera it reads whatever is on screen, UI included. With a camera it
 * renders only that camera into a temporary render texture, restores the camera's own target, and
 * reads the copy. The temporary texture is released afterwards.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
    public static class ScreenshotUtility
    {
        public static void CaptureScreen(Action<Texture2D> callback, bool isHalfSize)
        {
            callback(_Capture(null, isHalfSize));
        }

        public static void CaptureScreenWithoutUI(Action<Texture2D> callback, bool isHalfSize)
        {
            // Without a main camera the callback gets null instead of a texture.
            callback(Camera.main == null ? null : _Capture(Camera.main, isHalfSize));
        }

        private static Texture2D _Capture(Camera camera, bool isHalfSize)
        {
            int width = isHalfSize ? Screen.width / 2 : Screen.width;
            int height = isHalfSize ? Screen.height / 2 : Screen.height;
            RenderTexture rt = null;
            if (camera != null)
            {
                RenderTexture old = camera.targetTexture;
                rt = new RenderTexture(width, height, 24);
                camera.targetTexture = rt;
                camera.Render();
                camera.targetTexture = old;
                RenderTexture.active = rt;
            }
            Texture2D tex = new Texture2D(width, height);
            tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tex.Apply();
            RenderTexture.active = null;
            if (rt != null)
            {
                rt.Release();
            }
            return tex;
        }
    }
}
