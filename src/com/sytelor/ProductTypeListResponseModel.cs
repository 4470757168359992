/*
 * A server list reply whose entries are product types.
 */
namespace com.sytelor
{
    public class ProductTypeListResponseModel : ListResponseModel<ProductTypeItem>
    {
    }
}
