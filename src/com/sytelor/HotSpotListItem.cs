/*
 * Server record of one room hotspot, with its world position kept as three strings.
 */
using System;

namespace com.sytelor
{
    /// <summary>
    /// A hotspot of a room: type "0" navigates to target_room_id, "1" shows the product goods_id.
    /// </summary>
    [Serializable]
    public class HotSpotListItem
    {
        public string id;
        public string room_id;
        public string name;
        public string type;
        public string world_position_x;
        public string world_position_y;
        public string world_position_z;
        public string target_room_id;
        public string goods_id;

        public HotSpotType GetHotSpotType()
        {
            // Every value but "1", null included, counts as navigation.
            return type == "1" ? HotSpotType.Furniture : HotSpotType.Navigation;
        }

        public void GetNavigationRoom(Action<RoomSceneListItem> callback)
        {
            // The request sends this hotspot's own id; on a failed answer the callback gets null
            // instead of a room.
            ModelManager.Request<NavigationRoomResponseModel>("GetNavigationRoom", kv => callback(kv.Key ? kv.Value.item : null), "id", id);
        }
    }
}
