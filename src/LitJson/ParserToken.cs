#region Header
/**
 * ParserToken.cs
 *   Internal use: Token constants returned by JsonLexer during parsing.
 **/
#endregion

namespace LitJson
{
    /// <summary>
    /// Numbering starts above Char.MaxValue (65535), so None is 65536 and no token can equal a char
    /// code.
    /// </summary>
    internal enum ParserToken
    {
        // Lexer tokens
        None        = System.Char.MaxValue + 1,
        Number,
        True,
        False,
        Null,
        CharSeq,
        Char,

        // Parser Rules
        Text,
        Object,
        ObjectPrime,
        Pair,
        PairRest,
        Array,
        ArrayPrime,
        Value,
        ValueRest,
        String,

        // End of input
        End,

        // The empty rule
        Epsilon
    }
}
