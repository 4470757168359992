/*
 * List response whose items are grout colours (SeamColorItem).
 */
namespace com.sytelor
{
    public class SeamColorListResponseModel : ListResponseModel<SeamColorItem>
    {
    }
}
