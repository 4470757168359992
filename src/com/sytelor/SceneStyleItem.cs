/*
 * One scene style, an id and a display name.
 */
namespace com.sytelor
{
    public class SceneStyleItem
    {
        public string id;
        public string name;
    }
}
