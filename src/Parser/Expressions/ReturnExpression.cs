/*
 * Parse node for return; the executor evaluates its left child as the value.
 */
using System;

namespace FParser.Parser.Expressions
{
	[Serializable]
	public class ReturnExpression : Expression
	{

		public ReturnExpression()
		{
			this.type = EnumExpressionType.RETURN;
		}

	}

}
