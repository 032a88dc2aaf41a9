/*
 * Token kinds whose values are the character codes of the symbols they match. DATA uses 255 for
 * non-symbol text, a value no listed symbol character has, so data tokens never equal a symbol
 * token.
 */
namespace FParser.Parser
{
    public enum EnumTokenType : int
    {
        DATA = 255,
        PLUS = '+',
        MINUS = '-',
        MULTI = '*',
        DIV = '/',
        BRACKET_OPEN = '(',
        BRACKER_CLOSE = ')',
        SBRACKET_OPEN = '[',
        SBRACKET_CLOSE = ']',
        COMMA = ',',
        SEMICOLON = ';',
        DOT = '.',
        AND = '&',
        OR = '|',
        NOT = '!',
        ASTERISK = '-',
        BRACE_OPEN = '{',
        BRACE_CLOSE = '}',
        COLON = ':',
        EQUAL = '=',
        QUESTIONMARK = '?',
        DOLLAR = '$',
        WHITESPACE = ' ',
        DQUOTES = '"',
        END = '#'
    }
}
