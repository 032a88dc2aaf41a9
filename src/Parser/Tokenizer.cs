using System;
using System.Collections.Generic;

namespace FParser.Parser
{
    public class Tokenizer
    {
        private string code;
        private int sourcePos;

        public Tokenizer(string _code)
        {
            code = _code;
        }

        /// <summary>
        /// Keeps whitespace tokens.
        /// </summary>
        public List<Token> Tokenize()
        {
            return Tokenize(false);
        }

        public List<Token> Tokenize(bool StripSpaces)
        {
            List<Token> tokens = new List<Token>();
            // Starts at -1 because nextToken advances before reading each character.
            sourcePos = -1;
            Token token;

            // Collects tokens until nextToken reports END.
            while ((token = nextToken()).tokenType != EnumTokenType.END)
            {
                if ((StripSpaces && token.tokenType != EnumTokenType.WHITESPACE) || !StripSpaces)
                {
                    tokens.Add(token);
                }
            }

            return tokens;
        }

        /// <summary>
        /// Get the next token in the stream.
        /// </summary>
        /// <returns>Token</returns>
        private Token nextToken()
        {
            Token next = default(Token);
            next.pos = sourcePos;
            next.data = "";

            // sourcePos points at the last consumed character, so reaching the final index means
            // the input is used up.
            if (sourcePos >= (code.Length - 1))
            {
                next.tokenType = EnumTokenType.END;
                return next;
            }

            while (sourcePos < (code.Length -1))
            {
                sourcePos++;
                // A symbol, quote or space ends a DATA run; stepping back leaves that character to
                // be read by the next call.
                if (next.data.Length > 0 && (Enum.IsDefined(typeof(EnumTokenType), (int)code[sourcePos]) || code[sourcePos] == '"' || code[sourcePos] == ' '))
                {
                    sourcePos--;
                    next.tokenType = EnumTokenType.DATA;
                    return next;
                }

                //handle double quotes
                if (code[sourcePos] == '"')
                {
                    sourcePos++;
                    // The closing quote is consumed but not stored; only the text between the
                    // quotes becomes data. A string left open runs to the end of the input.
                    while(sourcePos < code.Length && code[sourcePos] != '"')
                    {
                        next.data += code[sourcePos];
                        sourcePos++;
                    }

                    next.tokenType = EnumTokenType.DQUOTES;
                    return next;
                }

                // handle whitespaces
                if (code[sourcePos] == ' ')
                {
                    // Consecutive spaces collapse into one WHITESPACE token.
                    while (sourcePos + 1 < code.Length && code[sourcePos + 1] == ' ')
                    {
                        sourcePos++;
                    }

                    next.tokenType = EnumTokenType.WHITESPACE;
                    return next;
                }

                if (Enum.IsDefined(typeof(EnumTokenType), (int)code[sourcePos]))
                {
                    next.tokenType = (EnumTokenType)code[sourcePos];
                    return next;
                }

                // Line breaks and tabs are dropped from data rather than ending it.
                if (code[sourcePos] != '\r' && code[sourcePos] != '\n' && code[sourcePos] != '\t')
                    next.data += code[sourcePos];
            }

            // Data running to the end of the input is DATA too; with no data left the default token
            // type comes back.
            if (next.data.Length > 0)
                next.tokenType = EnumTokenType.DATA;
            return next;
        }
    }
}
