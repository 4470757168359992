/*
 * A housing estate of a city, as GetHouseEstateListByCity returns it.
 */
namespace com.sytelor
{
    public class HouseSceneEstateItem
    {
        public string id;
        public string name;
        public string order;
        public string city_id;
    }
}
