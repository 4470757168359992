#region Header
/**
 * JsonType.cs
 *   Enumeration that lists the different JSON types.
 **/
#endregion


namespace LitJson
{
    /// <summary>
    /// None is 0, so an unset value reads as None.
    /// </summary>
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }
}
