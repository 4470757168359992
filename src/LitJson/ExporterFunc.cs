#region Header
/**
 * ExporterFunc.cs
 *   Delegate type for exporters.
 **/
#endregion

using System;

namespace LitJson
{
    /// <summary>
    /// The untyped form is internal. The generic form is the public one.
    /// </summary>
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
