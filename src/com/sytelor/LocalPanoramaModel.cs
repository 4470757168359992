/*
 * Record of one panorama made on the device, written whole to info.json by Save, with a static
 * slot for the last one used. Pictures are read from its folder on demand, and OpenAsset hands
 * pano.png to PanoramaAsset. OnUpload sends both PNGs through ModelInfo. On success it marks the
 * record uploaded, keeps the cloud id and saves again if the folder still exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A panorama made on this device, kept in LocalPanoramaListModel.Directory/id/: info.json (these fields),
    /// picture.png (the cover) and pano.png (the six faces).
    /// </summary>
    public class LocalPanoramaModel
    {
        /// <summary>
        /// Cleared by LocalPanoramaListModel.Clear and by deleting this same instance.
        /// </summary>
        private static LocalPanoramaModel _last;

        public string id;
        public string name;
        public string time;
        public string goods_ids;
        public string cloudId;
        public bool isUploaded;

        /// <summary>
        /// The folder is derived from id, so changing id changes where every read and write goes.
        /// </summary>
        internal string Folder { get { return LocalPanoramaListModel.Directory + id + "/"; } }

        public static void SetLast(LocalPanoramaModel model)
        {
            _last = model;
        }

        public static LocalPanoramaModel GetLast()
        {
            return _last;
        }

        public string GetTime()
        {
            return time;
        }

        internal void Save()
        {
            FileUtility.SaveObjectToJsonFile(Folder + "info.json", this);
        }

        public void GetPicture(Action<Texture2D> callback)
        {
            // Null when there is no cover file.
            callback(File.Exists(Folder + "picture.png") ? TextureUtility.Load(File.ReadAllBytes(Folder + "picture.png"), "local_" + id) : null);
        }

        public void GetProducts(Action<List<GoodsListItem>> callback)
        {
            // With no product ids it calls back at once with an empty list and sends no request.
            if (string.IsNullOrEmpty(goods_ids)) callback(new List<GoodsListItem>());
            else ModelManager.List("GetGoodsList", callback, "ids", goods_ids);
        }

        public void OpenAsset(Action<float> progress)
        {
            PanoramaAsset.Open(Folder + "pano.png", "local_pano_" + id, progress);
        }

        public void CloseAsset(Action<float> progress)
        {
            PanoramaAsset.Close(progress);
        }

        public void DeleteAssect()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
            // Compares references, so only this exact instance is forgotten.
            if (_last == this) _last = null;
        }

        /// <summary>
        /// Uploads the cover and the faces; the cloud item becomes the current panorama. Null when the server refuses.
        /// </summary>
        public void OnUpload(Action<PanoramaListItem> callback)
        {
            ModelInfo.UploadPanorama(kv =>
            {
                if (!kv.Key || kv.Value.item == null)
                {
                    Debug.LogWarning("全景上传失败：" + kv.Value.errmsg);
                    callback(null);
                    return;
                }
                isUploaded = true;
                cloudId = kv.Value.item.id;
                // Skipped when the folder was deleted meanwhile, because saving would create it
                // again.
                if (Directory.Exists(Folder)) Save();
                UIManager.CurrentPanorama = kv.Value.item;
                callback(kv.Value.item);
            }, name, goods_ids, _Read("picture.png"), _Read("pano.png"));
        }

        private byte[] _Read(string file)
        {
            // A missing file gives null, and UploadPanorama then leaves that part out of the form.
            return File.Exists(Folder + file) ? File.ReadAllBytes(Folder + file) : null;
        }
    }
}
