/*
 * One room accessory as the server lists it: id and name.
 */
namespace com.sytelor
{
    public class RoomAccessoryItem
    {
        public string id;
        public string name;
    }
}
