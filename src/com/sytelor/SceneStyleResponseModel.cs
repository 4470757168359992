/*
 * List response whose items are scene styles.
 */
namespace com.sytelor
{
    public class SceneStyleResponseModel : ListResponseModel<SceneStyleItem>
    {
    }
}
