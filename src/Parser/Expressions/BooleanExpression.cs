/*
 * Holds a boolean operator node in the expression tree; the constructor only tags the node as
 * BOOLEAN, and the operator is set afterwards.
 */
using System;

namespace FParser.Parser.Expressions
{
    [Serializable]
    public class BooleanExpression : Expression
    {
        private EnumBooleanOperator boolOperator;

        public BooleanExpression()
        {
            type = EnumExpressionType.BOOLEAN;
        }

        public EnumBooleanOperator BoolOperator
        {
            get { return boolOperator; }
            set { boolOperator = value; }
        }
    }
}
