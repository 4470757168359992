/*
 * Answer to AddPaveScheme: the base error fields plus the saved scheme's dictItem.
 */
namespace com.sytelor
{
    public class AddPaveSchemeResponseModel : BaseResponseModel
    {
        public PaveSchemeDictItem dictItem;
    }
}
