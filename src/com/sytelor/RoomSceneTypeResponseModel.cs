/*
 * List response whose items are room scene types.
 */
namespace com.sytelor
{
    public class RoomSceneTypeResponseModel : ListResponseModel<RoomSceneTypeItem>
    {
    }
}
