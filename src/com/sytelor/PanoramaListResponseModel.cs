/*
 * A server list reply whose entries are cloud panoramas.
 */
namespace com.sytelor
{
    public class PanoramaListResponseModel : ListResponseModel<PanoramaListItem>
    {
    }
}
