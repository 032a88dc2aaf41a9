/*
 * Kinds of parsed expression node, numbered from zero in declaration order and marked Serializable
 * for binary saving of expression lists.
 */
using System;

namespace FParser.Parser
{
    [Serializable]
    public enum EnumExpressionType : int
    {
        TYPE,
        METHOD,
        CLASS,
        OPERATION,
        ASSIGNMENT,
        CALL,
        IF,
        ELSE,
        END,
        BEGIN,
        SEMICOLON,
        STATIC_DATA,
        COMMA,
        BRACKET,
        MODIFIER,
        M_CLOSE,
        M_OPEN,
        RETURN,
        BOOLEAN,
        WHILE,
        BIND,
        USE,
        INCDEC
    }
}
