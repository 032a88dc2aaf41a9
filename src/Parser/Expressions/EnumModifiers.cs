/*
 * Declaration modifiers as distinct bit values, so several can be OR-combined.
 */
using System;

namespace FParser.Parser.Expressions
{
    [Serializable]
    public enum EnumModifiers : int
    {
        PUBLIC = 0x1,
        PRIVATE = 0x2,
        PROTECTED = 0x4,
        OVERRIDE = 0x8,
        GLOBAL = 0x10
    }
}
