/*
 * Room scene list sort order; its number is sent as text.
 */
namespace com.sytelor
{
    public enum RoomSceneSort
    {
        Time = 1,
        Popular = 2,
        Square = 3
    }
}
