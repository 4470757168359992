#region Header
/**
 * ImporterFunc.cs
 *   Generic delegate for importers.
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// The untyped form is internal. The generic form converts a TJson input into TValue.
    /// </summary>
    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
