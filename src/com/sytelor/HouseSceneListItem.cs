using System;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A floor plan of the server's list; rooms holds the codes of its room scenes.
    /// </summary>
    public class HouseSceneListItem
    {
        public string id;
        public string name;
        public string type_id;
        public string style_id;
        public string city_id;
        public string estate_id;
        public string square;
        public string clicks;
        public string creation_time;
        public string rooms;
        public string picture;
        public string asset;

        public bool IsDownLoad()
        {
            return AssetUtility.IsCached(asset, 0);
        }

        public void GetSmallPicture(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 256, callback);
        }

        /// <summary>
        /// Downloads the plan's asset once, then puts it under parent: its first child holds a button a room,
        /// named by the room's code, with UIButtonColor and HotSpotInfo.
        /// </summary>
        public void OpenHouseScene(Transform parent, Action<GameObject> onOpened)
        {
            if (!IsDownLoad())
            {
                ModelManager.Download(asset, AssetUtility.CachePath(asset, 0), data =>
                {
                    if (data == null)
                    {
                        Loading.Close();
                        PopupManager.Prompt("户型图下载失败，请检查您的网络");
                    }
                    else OpenHouseScene(parent, onOpened);
                });
                return;
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(AssetUtility.CachePath(asset, 0));
            GameObject go = UnityEngine.Object.Instantiate(bundle.LoadAllAssets<GameObject>()[0], parent);
            bundle.Unload(false);
            onOpened(go);
        }

        /// <summary>
        /// Opens the room of this plan with that code, downloading it first when it is not cached or is outdated;
        /// onOpened gets the room's root.
        /// </summary>
        public void OpenRoomScene(string roomCode, Action<GameObject> onOpened)
        {
            ModelManager.List<RoomSceneListItem>("GetRoomSceneList", list =>
            {
                RoomSceneListItem room = list.Find(r => r.code == roomCode);
                if (room == null)
                {
                    Loading.Close();
                    PopupManager.Prompt("该场景数据未加载到，\n请换到其他场景看看!");
                    return;
                }
                Action open = () => room.OpenRoomScene(() => onOpened(AppConfig.RoomSceneMeshRoot.parent.gameObject));
                if (room.IsDownLoad() && !room.NeedUpdate()) open();
                else room.DownloadAsset(f => { if (f >= 1) open(); });
            }, "code", roomCode, "house_id", id);
        }
    }
}
