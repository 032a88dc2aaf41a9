/*
 * Arithmetic and logical operators, each valued as its own source character.
 */
using System;

namespace FParser.Parser
{
    [Serializable]
    public enum EnumOperatorType : int
    {
        PLUS = '+',
        MINUS = '-',
        MULT = '*',
        DIV = '/',
        AND = '&',
        OR = '|',
        NOT = '!'
    }
}
