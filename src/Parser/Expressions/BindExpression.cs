/*
 * Describes a bind node in the expression tree: a type expression and the name of a delegate
 * method, both assigned after construction, while the constructor only tags the node as BIND.
 */
using System;

using FParser.Parser;

namespace FParser.Parser.Expressions
{
    [Serializable]
    class BindExpression : Expression
    {
        private TypeExpression vtype;
        private String methodDelegate;

        public BindExpression()
        {
            type = EnumExpressionType.BIND;
        }

        public TypeExpression Type
        {
            get { return vtype; }
            set { vtype = value; }
        }

        public String MethodDelegate
        {
            get { return methodDelegate; }
            set { methodDelegate = value; }
        }
    }
}
