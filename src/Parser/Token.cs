/*
 * Lexer token holding position, raw text and kind; END builds a bare end marker.
 */
using System;

namespace FParser.Parser
{
	[Serializable]
	public struct Token
	{
		public int pos;
		public string data;
		public EnumTokenType tokenType;
		
		public static Token END
		{
			get { return new Token() { tokenType = EnumTokenType.END }; }
		}
	}
}
