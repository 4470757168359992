/*
 * One room scene type, an id and a display name.
 */
namespace com.sytelor
{
    public class RoomSceneTypeItem
    {
        public string id;
        public string name;
    }
}
