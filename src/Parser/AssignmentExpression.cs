/*
 * Builds the node for an assignment, keeping both sides as its operands and tagging it with the
 * ASSIGNMENT type.
 */
using System;

namespace FParser.Parser
{
    [Serializable]
    public class AssignmentExpression : Expression
    {
        private String typeName;
        public String TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        public AssignmentExpression(Expression left, Expression right)
        {
            this.left = left;
            this.right = right;
            // For "$a = 1" left.data is "a", so TypeName becomes "a"; left must not be null here.
            this.typeName = left.data;
            this.type = EnumExpressionType.ASSIGNMENT;
        }
    }
}
