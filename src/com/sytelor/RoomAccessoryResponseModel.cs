/*
 * A server list reply whose entries are room accessories.
 */
namespace com.sytelor
{
    public class RoomAccessoryResponseModel : ListResponseModel<RoomAccessoryItem>
    {
    }
}
