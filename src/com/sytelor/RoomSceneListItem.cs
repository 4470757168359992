using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A room scene of the server's list. Its asset is downloaded into the cache; a record of it is kept in
    /// RecordDirectory so the downloaded scenes can be listed without the server.
    /// </summary>
    public class RoomSceneListItem
    {
        public string id;
        public string code;
        public string name;
        public string type_id;
        public string style_id;
        public string accessory_ids;
        public string square;
        public string clicks;
        public string creation_time;
        public string recommend;
        public string pano_share;
        public string version;
        public string house_id;
        public string picture;
        public string asset;

        internal static string RecordDirectory { get { return AssetUtility.CacheDirectory + "Scenes/"; } }

        // The start scene's camera: the open room's "Main Camera" stands in for it until the room closes.
        private static Camera _startCamera;

        public bool IsDownLoad()
        {
            return AssetUtility.IsCached(asset, 0) && File.Exists(RecordDirectory + id + ".json");
        }

        public bool NeedUpdate()
        {
            string record = RecordDirectory + id + ".json";
            return !File.Exists(record) || JsonMapper.ToObject<RoomSceneListItem>(File.ReadAllText(record)).version != version;
        }

        /// <summary>
        /// Reports progress until 1, when the asset and the record are saved.
        /// </summary>
        public void DownloadAsset(Action<float> progress)
        {
            ModelManager.Download(asset, AssetUtility.CachePath(asset, 0), data =>
            {
                if (data == null)
                {
                    PopupManager.Prompt("场景下载失败，请检查您的网络");
                    return;
                }
                Directory.CreateDirectory(RecordDirectory);
                File.WriteAllText(RecordDirectory + id + ".json", JsonMapper.ToJson(this));
                if (progress != null) progress(1f);
            }, progress);
        }

        /// <summary>
        /// Loads the downloaded asset (a room prefab: "SceneRender" with its cameras and boxes, "Mesh" with the
        /// paving areas) and makes it the open room, with the furniture as RoomSceneInfo keeps it.
        /// </summary>
        public void OpenRoomScene(Action onOpened)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(AssetUtility.CachePath(asset, 0));
            if (bundle == null)
            {
                Loading.Close();
                PopupManager.Prompt("场景加载失败，请重新下载");
                return;
            }
            if (Camera.main != null)
            {
                _startCamera = Camera.main;
                _startCamera.enabled = false;
            }
            GameObject room = UnityEngine.Object.Instantiate(bundle.LoadAllAssets<GameObject>()[0]);
            bundle.Unload(false);
            room.name = code;
            AppConfig.CurrentRoomSceneInstance = this;
            AppConfig.RoomSceneMeshRoot = room.transform.Find("Mesh");
            AppConfig.IsNewScene = room.GetComponentInChildren<SceneRender>() != null;
            bool noFurniture = RoomSceneInfo.Read().IsNoFurniture;
            room.transform.Find("SceneRender/Box Group").gameObject.SetActive(!noFurniture);
            room.transform.Find("SceneRender/No Furniture Group").gameObject.SetActive(noFurniture);
            if (onOpened != null) onOpened();
        }

        public void CloseRoomScene(Action onClosed, bool saveImage)
        {
            if (AppConfig.RoomSceneMeshRoot != null)
            {
                GameObject room = AppConfig.RoomSceneMeshRoot.parent.gameObject;
                room.SetActive(false);
                UnityEngine.Object.Destroy(room);
            }
            AppConfig.RoomSceneMeshRoot = null;
            AppConfig.CurrentRoomSceneInstance = null;
            if (_startCamera != null) _startCamera.enabled = true;
            Resources.UnloadUnusedAssets();
            if (onClosed != null) onClosed();
        }

        public void ResetRoomScene(Action onReset)
        {
            throw new NotImplementedException("job 12");
        }

        public void GetPaveSchemeList(Action<List<PaveSchemeListItem>> callback)
        {
            ModelManager.List("GetPaveSchemeList", callback, "room_id", id);
        }

        public bool IsSupportPanoShare()
        {
            return pano_share == "1";
        }

        public void GetImage_1024(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 1024, callback);
        }

        public void GetSmallPicture(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 256, callback);
        }

        public string GetAssetMemory()
        {
            string file = AssetUtility.CachePath(asset, 0);
            long size = File.Exists(file) ? new FileInfo(file).Length : 0;
            return size >= 1024 * 1024 ? (size / 1048576f).ToString("0.00") + "M" : (size / 1024f).ToString("0.00") + "K";
        }
    }
}
