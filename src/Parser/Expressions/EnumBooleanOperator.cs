/*
 * Boolean and comparison operators; BooleanOperation.Compare evaluates the six comparisons and
 * returns false for BOOL_OR and BOOL_AND.
 */
using System;

namespace FParser.Parser.Expressions
{
    [Serializable]
    public enum EnumBooleanOperator : int
    {
        BOOL_OR,
        BOOL_AND,
        EQUAL,
        NOTEQUAL,
        GREATER,
        SMALLER,
        GREATER_EQUAL,
        SMALLER_EQUAL
    }
}
