/*
 * Answer of GetHouseCityList: the city list plus the error fields.
 */
namespace com.sytelor
{
    public class HouseSceneCityResponseModel : ListResponseModel<HouseSceneCityItem>
    {
    }
}
