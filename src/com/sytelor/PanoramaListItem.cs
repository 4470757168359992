/*
 * Wraps one cloud panorama record from the server with helpers that fetch its use count, images,
 * products and QR code, and that download and open its asset. Download progress lives in a static
 * dictionary keyed by asset path, so every item sharing an asset sees the same value, and a cached
 * file always reads as 1. OpenAsset downloads first when needed and opens the cached file through
 * PanoramaAsset once it is there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A cloud panorama of the account; url is its link, qr_image the QR code of that link.
    /// </summary>
    public class PanoramaListItem
    {
        public string id;
        public string name;
        public string clicks;
        public string creation_time;
        public string picture;
        public string asset;
        public string goods_ids;
        public string url;
        public string qr_image;

        private static Dictionary<string, float> _progress = new Dictionary<string, float>();

        public string GetTime()
        {
            // creation_time holds Unix seconds shown as a local date; a non-numeric value makes
            // long.Parse throw.
            return DateTimeOffset.FromUnixTimeSeconds(long.Parse(creation_time)).ToLocalTime().ToString("yyyy-MM-dd");
        }

        public void GetSceneUseCount(Action<string> callback)
        {
            // A failed request reports "0" rather than nothing.
            ModelManager.Request<CountResponseModel>("GetSceneUseCount", kv => callback(kv.Key ? kv.Value.count : "0"), "id", id);
        }

        public void GetPicture(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 256, callback);
        }

        public bool isDownload()
        {
            return AssetUtility.IsCached(asset, 0);
        }

        public float GetDownloadProgress()
        {
            float f;
            return isDownload() ? 1f : _progress.TryGetValue(asset, out f) ? f : 0f;
        }

        public void DownloadPanorama(Action<float> callback)
        {
            // 0.01 marks a started download, so its progress differs from the 0 of one not begun
            // or failed.
            _progress[asset] = 0.01f;
            ModelManager.Download(asset, AssetUtility.CachePath(asset, 0), data =>
            {
                _progress[asset] = data == null ? 0f : 1f;
                callback(_progress[asset]);
            }, f =>
            {
                _progress[asset] = Mathf.Max(0.01f, f);
                callback(_progress[asset]);
            });
        }

        public void OpenAsset(Action<float> progress)
        {
            if (isDownload()) PanoramaAsset.Open(AssetUtility.CachePath(asset, 0), "pano_" + id, progress);
            else DownloadPanorama(f => { if (isDownload()) PanoramaAsset.Open(AssetUtility.CachePath(asset, 0), "pano_" + id, progress); else progress(Mathf.Min(f, 0.9f)); });
        }

        public void CloseAsset(Action<float> progress)
        {
            PanoramaAsset.Close(progress);
        }

        public void GetProducts(Action<List<GoodsListItem>> callback)
        {
            // No goods ids gives an empty list without a request.
            if (string.IsNullOrEmpty(goods_ids)) callback(new List<GoodsListItem>());
            else ModelManager.List("GetGoodsList", callback, "ids", goods_ids);
        }

        public void GetQRImage(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(qr_image, 0, callback);
        }

        /// <summary>
        /// The album stand-in: a folder under the data path.
        /// </summary>
        public void ShareToAlbum(Texture2D tex)
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Album");
            File.WriteAllBytes(Application.persistentDataPath + "/Album/QR_" + id + ".png", tex.EncodeToPNG());
        }
    }
}
