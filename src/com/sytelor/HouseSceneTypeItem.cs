/*
 * A floor-plan type, by id and name, as GetHouseType returns it.
 */
namespace com.sytelor
{
    public class HouseSceneTypeItem
    {
        public string id;
        public string name;
    }
}
