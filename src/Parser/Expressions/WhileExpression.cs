using System;
using System.Collections.Generic;

namespace FParser.Parser.Expressions
{
	[Serializable]
	class WhileExpression : Expression
	{
		/// <summary>
		/// Statements of the loop body, run in order on each pass.
		/// </summary>
		private List<Expression> content;

		public List<Expression> Content
		{
			get { return content; }
			set { content= value; }
		}

		/// <summary>
		/// Conditions checked in order on each pass.
		/// </summary>
		private List<BooleanExpression> boolExp;

		public List<BooleanExpression> BoolExp
		{
			get {return boolExp; }
			set { boolExp= value; }
		}

		/// <summary>
		/// Operators joining the conditions: OpList[i] joins BoolExp[i] and BoolExp[i+1].
		/// </summary>
		private List<EnumBooleanOperator> opList;

		public List<EnumBooleanOperator> OpList
		{
			get { return opList; }
			set { opList= value; }
		}

		public WhileExpression()
		{
			this.type = EnumExpressionType.WHILE;
			this.content = new List<Expression>();
			this.boolExp = new List<BooleanExpression>();
			this.opList = new List<EnumBooleanOperator>();
		}
	}
}
