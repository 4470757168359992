/*
 * Small helpers that set a texture's sampling and decode image bytes into a named texture.
 */
using UnityEngine;

namespace com.sytelor
{
    public static class TextureUtility
    {
        /// <summary>
        /// Sets the wrap mode; smooth picks bilinear rather than point filtering.
        /// </summary>
        public static Texture2D Setting(Texture2D tex, bool smooth, TextureWrapMode wrapMode)
        {
            if (tex != null)
            {
                tex.wrapMode = wrapMode;
                tex.filterMode = smooth ? FilterMode.Bilinear : FilterMode.Point;
            }
            return tex;
        }

        public static Texture2D Load(byte[] data, string name)
        {
            Texture2D tex = new Texture2D(2, 2);
            tex.name = name;
            // LoadImage resizes the 2x2 placeholder to the decoded image. Bytes it cannot decode
            // give null rather than the placeholder.
            return tex.LoadImage(data) ? tex : null;
        }
    }
}
