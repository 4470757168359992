using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Server files (paths under /files) are downloaded once into CacheDirectory, then read from it.
    /// A size above 0 asks the server for that picture size and caches it as name_size.ext. A file once loaded gives
    /// the same texture again (PavingManager tells a repeated paving by its textures).
    /// </summary>
    public static class AssetUtility
    {
        private static readonly Dictionary<string, Texture2D> _loaded = new Dictionary<string, Texture2D>();

        public static string CacheDirectory { get { return Application.persistentDataPath + "/Cache/"; } }

        public static string CachePath(string path, int size)
        {
            return CacheDirectory + (size > 0 ? Path.ChangeExtension(path, null) + "_" + size + Path.GetExtension(path) : path);
        }

        public static bool IsCached(string path, int size)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(CachePath(path, size));
        }

        public static Texture2D LoadCached(string path, int size)
        {
            string file = CachePath(path, size);
            return TextureUtility.Load(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
        }

        public static void LoadImage(string path, int size, Action<Texture2D> callback)
        {
            if (string.IsNullOrEmpty(path)) callback(null);
            else _Load(size > 0 ? path + "?size=" + size : path, CachePath(path, size), callback);
        }

        /// <summary>
        /// Same as LoadImage, cached by file name in the given directory.
        /// </summary>
        public static void LoadImageImmediate(string cacheDirectory, string path, Action<Texture2D> callback)
        {
            _Load(path, cacheDirectory + Path.GetFileName(path), callback);
        }

        private static void _Load(string path, string file, Action<Texture2D> callback)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Texture2D tex;
            if (_loaded.TryGetValue(file, out tex) && tex != null) callback(tex);
            else if (File.Exists(file)) callback(_loaded[file] = TextureUtility.Load(File.ReadAllBytes(file), name));
            else ModelManager.Download(path, file, data => callback(data == null ? null : _loaded[file] = TextureUtility.Load(data, name)));
        }
    }
}
