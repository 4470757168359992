/*
 * A city, by id and name, as GetHouseCityList returns it.
 */
namespace com.sytelor
{
    public class HouseSceneCityItem
    {
        public string id;
        public string name;
    }
}
