/*
 * Shows one panorama at a time. Open loads the PNG file into a texture and builds a root object
 * carrying a 90° camera, the camera controller and a renderer whose material uses that texture.
 * Close destroys that root. Open calls Close first, so a second Open replaces the panorama already
 * shown.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// The panorama on show: its six faces (one PNG strip, face after face) on a camera the user turns.
    /// </summary>
    internal static class PanoramaAsset
    {
        public const int FaceSize = 512;
        private static GameObject _root;

        public static void Open(string file, string name, Action<float> progress)
        {
            Close(null);
            // A missing file or a failed load returns after the warning, with progress never
            // called and no root left, since the earlier one was already closed.
            Texture2D tex = File.Exists(file) ? TextureUtility.Load(File.ReadAllBytes(file), name) : null;
            if (tex == null)
            {
                Debug.LogWarning("全景文件不存在 " + file);
                return;
            }
            progress(0.5f);
            _root = new GameObject("Panorama");
            _root.AddComponent<Camera>().fieldOfView = 90f;
            _root.AddComponent<PanoramaCameraController>();
            _root.AddComponent<MeshRenderer>().material = new Material(Shader.Find("SYTELOR/Opaque/M")) { mainTexture = tex };
            progress(1f);
        }

        public static void Close(Action<float> progress)
        {
            if (_root != null)
            {
                UnityEngine.Object.Destroy(_root);
                _root = null;
            }
            if (progress != null) progress(1f);
        }
    }
}
