/*
 * Wraps a single paving scheme in the field named item.
 */
namespace com.sytelor
{
    public class PaveSchemeDictItem
    {
        public PaveSchemeListItem item;
    }
}
