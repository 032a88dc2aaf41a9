/*
 * Holds three parse-tree node types that TokenParser fills in: a $ variable reference with its
 * member path and index, a named function with its body, and an if statement with its conditions,
 * joining operators and two bodies. Each constructor sets the node's type tag and creates its
 * lists, so the parser can add to them straight away.
 */
using System;
using System.Collections.Generic;
using FParser.Parser.Expressions;

namespace FParser.Parser.Expressions
{
    [Serializable]
    public class TypeExpression : Expression
    {
        public TypeExpression()
        {
           this.type = EnumExpressionType.TYPE;
           this.depthList = new List<string>();
           this.bindMethods = new List<string>();
        }

        private List<String> bindMethods;
        public List<String> BindMethods
        {
            get { return bindMethods; } 
            set { bindMethods = value; }
        }
        
        /// <summary>
        /// Stays null unless the reference is followed by "[...]"; then it holds the parsed index
        /// statement.
        /// </summary>
        private Expression arrayIndex = null;
        public Expression ArrayIndex
        {
            get { return arrayIndex; }
            set { arrayIndex = value; }
        }

        /// <summary>
        /// Member names after dots, in order: "$a.b.c" gives data "a" and DepthList ["b", "c"].
        /// </summary>
        private List<String> depthList;
        public List<String> DepthList
        {
            get { return depthList; }
            set { depthList = value; }
        }

        private Object value;
        public Object Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable]
    public class MethodExpression : Expression
    {
        public MethodExpression()
        {
            this.content = new List<Expression>();
            this.type = EnumExpressionType.METHOD;
        }

        private EnumModifiers modifiers;
        public EnumModifiers Modifiers
        {
            get { return modifiers; }
            set { modifiers = value; }
        }

        private String methodName;
        public String MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }

        /// <summary>
        /// Statements between the braces, in order; parseMethod leaves out the closing brace but
        /// keeps every other entry, semicolon statements included.
        /// </summary>
        private List<Expression> content;
        public List<Expression> Content
        {
            get { return content; }
            set { content = value; }
        }
    }

    [Serializable]
    public class IfExpression : Expression
    {
        public IfExpression()
        {
            this.type = EnumExpressionType.IF;
            this.expressions = new List<BooleanExpression>();
            this.content = new List<Expression>();
            this.opList = new List<EnumBooleanOperator>();
            this.elseContent = new List<Expression>();
        }

        /// <summary>
        /// Runs parallel to OpList: OpList[i] joins Expressions[i] and Expressions[i + 1], so "$a
        /// == 1 and $b == 2" gives two conditions and one BOOL_AND.
        /// </summary>
        private List<BooleanExpression> expressions;
        public List<BooleanExpression> Expressions
        {
            get { return expressions; }
            set { expressions = value; }
        }

        private List<Expression> content;
        public List<Expression> Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// Set by parseIf only when "else {" follows the body; ElseContent stays empty otherwise.
        /// </summary>
        private bool hasElse;
        public bool HasElse
        {
            get { return hasElse; }
            set { hasElse = value; }
        }

        private List<Expression> elseContent;
        public List<Expression> ElseContent
        {
            get { return elseContent; }
            set { elseContent = value; }
        }

        private List<EnumBooleanOperator> opList;
        public List<EnumBooleanOperator> OpList
        {
            get { return opList; }
            set { opList = value; }
        }

    }
}
