#region Header
/**
 * JsonToken.cs
 *   Internal use: Tokens returned by JsonLexer during JSON parsing.
 **/
#endregion


namespace LitJson
{
    /// <summary>
    /// None comes first, so a default value means no token.
    /// </summary>
    public enum JsonToken
    {
        None,

        ObjectStart,
        PropertyName,
        ObjectEnd,
        ArrayStart,
        ArrayEnd,
        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }
}
