/*
 * Models a call node in the expression tree whose target is given either as a method name or as a
 * type expression, plus an ordered list of argument expressions. Each constructor sets only one of
 * the two targets, leaving the other null, and both tag the node as CALL.
 */
using System;
using System.Collections.Generic;

using FParser.Parser.Expressions;

namespace FParser.Parser
{
    [Serializable]
    public class CallExpression : Expression
    {
        private String method;
        private TypeExpression typeExpression;
        public bool _hackFinal = false;

        /// <summary>
        /// Starts empty, so AddParameter works on a new node without further setup.
        /// </summary>
        private List<Expression> parameters = new List<Expression>();

        public String Method
        {
            get { return method; }
            set { method = value; }
        }

        public CallExpression(String method)
        {
            this.method = method;
            this.type = EnumExpressionType.CALL;
        }

        public CallExpression(TypeExpression type)
        {
            this.typeExpression = type;
            this.type = EnumExpressionType.CALL;
        }

        public TypeExpression TypeExpression
        {
            get { return typeExpression; }
            set { typeExpression = value; }
        }

        public List<Expression> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public void AddParameter(Expression exp)
        {
            parameters.Add(exp);
        }
    }
}
