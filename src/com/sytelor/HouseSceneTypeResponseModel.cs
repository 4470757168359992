/*
 * Answer of GetHouseType: the plan types plus the error fields.
 */
namespace com.sytelor
{
    public class HouseSceneTypeResponseModel : ListResponseModel<HouseSceneTypeItem>
    {
    }
}
