/*
 * Builds a binary operation node by storing its two operands in the inherited left and right
 * fields along with the operator, and tags the node as OPERATION.
 */
using System;

using FParser.Parser;

namespace FParser.Parser
{
    [Serializable]
    public class OperationExpression : Expression
    {
        private EnumOperatorType opType;

        public OperationExpression(Expression left, EnumOperatorType op, Expression right)
        {
            this.left = left;
            this.right = right;
            opType = op;
            type = EnumExpressionType.OPERATION;
        }

        public EnumOperatorType OpType
        {
            get { return opType; }
            set { opType = value; }
        }
    }
}
