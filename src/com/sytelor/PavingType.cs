/*
 * Which of a laying pattern's three images PavingTypeItem.GetImage loads.
 */
namespace com.sytelor
{
    public enum PavingType
    {
        Thumbnail,
        Mask,
        Gap
    }
}
