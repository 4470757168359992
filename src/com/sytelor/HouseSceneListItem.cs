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

        public void OpenHouseScene(Transform parent, Action<GameObject> onOpened)
        {
            throw new NotImplementedException("job 7");
        }

        public void OpenRoomScene(string roomCode, Action<GameObject> onOpened)
        {
            throw new NotImplementedException("job 7");
        }
    }
}
