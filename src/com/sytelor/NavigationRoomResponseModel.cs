/*
 * Server reply carrying one room scene in its item field.
 */
namespace com.sytelor
{
    public class NavigationRoomResponseModel : BaseResponseModel
    {
        public RoomSceneListItem item;
    }
}
