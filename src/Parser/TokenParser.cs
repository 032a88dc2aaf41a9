/*
 * Turns a token list into statement trees by recursive descent over a single cursor, tokenPos.
 * parseNext reads one token, or a short run such as a $ reference with its members, into a typed
 * Expression; _parse combines these into one statement and hands off to helpers for assignments,
 * calls, conditions and blocks, which call _parse again for their nested parts. Lookahead works by
 * moving tokenPos back, so each helper relies on how many tokens parseNext consumed. Errors found
 * here print a message and end the process with exit code -1 instead of throwing. Parse drives the
 * loop from the first token and collects the top-level statements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FParser.Parser.Expressions;

namespace FParser.Parser
{
    public class TokenParser
    {
        /// <summary>
        /// Words parseNext reports as MODIFIER; _parse sets flags for public, private and global,
        /// while "static" is consumed without adding a flag.
        /// </summary>
        private string[] Modifiers = {"public","private","static","global"};
        List<Token> tokens;
        /// <summary>
        /// Bit set of EnumModifiers collected from modifier words; each _parse call starts it again
        /// at zero.
        /// </summary>
        int gModifiers = 0;
        /// <summary>
        /// Index of the next token to read; apart from Parse's reset and previewExpression's
        /// restore, only nextToken, rewindToken and forwardToken move it.
        /// </summary>
        int tokenPos = 0;

        public TokenParser(List<Token> tokens)
        {
            this.tokens = tokens;
        }

        public List<Expression> Parse()
        {
            // Starting again at the first token lets Parse run more than once over the same list.
            tokenPos = 0;
            List<Expression> list = new List<Expression>();
            Expression root;

            // _parse returns null at the end of input, or at a token parseNext does not recognize,
            // which ends the whole list there.
            while((root = _parse()) != null)
            {
                // Top-level semicolons come back as their own SEMICOLON statements and are dropped
                // here; brace, bracket and comma expressions are kept.
                if(root.type != EnumExpressionType.SEMICOLON)
                    list.Add(root);
            }
            
            return list;
        }

        /// <summary>
        /// Parses one statement by reading expressions until one of them decides the statement's
        /// shape, and returns null only when the input ends first.
        /// </summary>
        private Expression _parse()
        {
            Expression root = new Expression() {type = EnumExpressionType.BEGIN};
            gModifiers = 0;
            Expression left;

            // Expression types with no case below, such as a lone ASSIGNMENT, BOOLEAN, OPERATION,
            // BIND or ELSE, fall through and the loop reads on; this is how the second "=" of
            // "==", which parseNext leaves unread, is passed over when parseBoolean parses the
            // right side.
            while((left = parseNext()).type != EnumExpressionType.END)
            {
                switch(left.type)
                {
                    case EnumExpressionType.END:
                        return left;
    
                    case EnumExpressionType.TYPE :
                        Expression nextLeft = parseNext();

                        // A $ reference followed by "=" or an operator becomes an assignment or
                        // operation; followed by "bind" it becomes a method binding; otherwise the
                        // reference stands alone.
                        if(nextLeft.type == EnumExpressionType.ASSIGNMENT || nextLeft.type == EnumExpressionType.OPERATION)
                        {
                            left = parseAssignment(left);
                            return left;
                        }
                        else if(nextLeft.type == EnumExpressionType.BIND)
                        {
                            Expression leftMethod = parseNext();
                            // "$t bind name;" needs a plain name or a quoted string here, both
                            // STATIC_DATA; a name followed by "(" comes back as CALL and ends the
                            // process.
                            if(leftMethod.type != EnumExpressionType.STATIC_DATA)
                            {
                                Console.WriteLine("Error, expecting method identifiert after bind statement!");
                                Environment.Exit(-1);
                            }

                            // The semicolon is only previewed, not consumed; the next _parse call
                            // returns it as a separate statement.
                            if(previewNext().tokenType != EnumTokenType.SEMICOLON)
                            {
                                Console.WriteLine("Error, expecting semicolon after method bind!");
                                Environment.Exit(-1);
                            }

                            BindExpression be = new BindExpression();
                            be.Type = (Expressions.TypeExpression)left;
                            be.MethodDelegate = leftMethod.data;
                            return be;
                        }
                        else
                        {
                            // Steps back so the token after the reference is read again by whoever
                            // comes next, e.g. the "," between call arguments or the ")" closing a
                            // condition.
                            rewindToken();
                            left.type = EnumExpressionType.TYPE;
                            return left;
                        }

                    case EnumExpressionType.CALL:

                        //only call left if the type isn't expressed call
                        //to prevent infinice call loop.
                        if(typeof(CallExpression) != left.GetType())
                        {
                            left = parseCall(left);

                            //if the call is proceeded by operation
                            //eg.: myFunc() * 20;
                            //parse the '* 20' part
                            if(previewExpression().type == EnumExpressionType.OPERATION)
                            {
                                // previewExpression put the cursor back before the operator;
                                // stepping over it here balances the step back at the start of
                                // parseAssignment.
                                forwardToken();
                                Expression op = parseAssignment(left);
                                return op;
                            }
                        }
                        return left;
                        
                    // A bare name, number or quoted string; as with $ references, a following "="
                    // or operator makes it the left side of an assignment or operation, e.g. "1 +
                    // 2".
                    case EnumExpressionType.STATIC_DATA:
                        Expression next_left = parseNext();
                        if(next_left != null && (next_left.type == EnumExpressionType.ASSIGNMENT || next_left.type == EnumExpressionType.OPERATION))
                        {
                            left = parseAssignment(left);
                        }
                        else
                        {
                            // No operator follows, so the token just read is put back for the
                            // caller, e.g. the ")" or ";" that ends an argument or a return value.
                            rewindToken();
                        }
                        return left;

                    // Punctuation ends the statement and is handed back so callers can test for
                    // it: parseCall looks for ")" and ",", the block loops for "}".
                    case EnumExpressionType.SEMICOLON :
                    case EnumExpressionType.COMMA:
                    case EnumExpressionType.BRACKET:
                    case EnumExpressionType.M_CLOSE:
                    case EnumExpressionType.M_OPEN:
                        return left;

                    case EnumExpressionType.INCDEC:
                        break;

                    // Modifier words are consumed here and the loop reads on to the construct they
                    // precede.
                    case EnumExpressionType.MODIFIER:
                        switch(left.data)
                        {
                            case "public"   : gModifiers = gModifiers | (int)EnumModifiers.PUBLIC; break;
                            case "private"  : gModifiers = gModifiers | (int)EnumModifiers.PRIVATE; break; 
                            case "global"   : gModifiers = gModifiers | (int)EnumModifiers.GLOBAL; break;
                        }
                        break;

                    case EnumExpressionType.METHOD:
                        return parseMethod();
                        

                    // The value is the next whole statement, so "return $a + 1;" holds the
                    // operation, and a bare "return;" holds the SEMICOLON expression.
                    case EnumExpressionType.RETURN:
                        Expression returnData = _parse();
                        ReturnExpression re = new ReturnExpression();
                        re.left = returnData;
                        return re;

                    case EnumExpressionType.IF :
                        left = parseIf();
                        return left;

                    case EnumExpressionType.WHILE:
                        left = parseWhile();
                        return left;
                }
            }
            return null;
        }

        private Expression parseWhile()
        {
            Expressions.WhileExpression whileExpr = new Expressions.WhileExpression();
            // requireNext accepts any BRACKET expression, which parseNext produces for both "("
            // and ")".
            requireNext(EnumExpressionType.BRACKET);

            do
            {
                Expression inner = parseNext();
                if(inner.type == EnumExpressionType.BRACKET)
                    break;

                Expression bool_exp = parseBoolean(inner);

                // Whatever follows a condition decides: "and" or "or" adds a joining operator and
                // loops for another condition; anything else, normally the closing ")", ends the
                // list and stays consumed.
                Expression bool_operator = parseNext();
                whileExpr.BoolExp.Add((BooleanExpression)bool_exp);

                if(bool_operator.type == EnumExpressionType.BOOLEAN)
                {
                    switch(bool_operator.data)
                    {
                        case "and" : 
                            whileExpr.OpList.Add(Expressions.EnumBooleanOperator.BOOL_AND);
                            break;
                        case "or":
                            whileExpr.OpList.Add(Expressions.EnumBooleanOperator.BOOL_OR);
                            break;
                    }
                    continue;
                }

                break;
            }
            while(true);
            
            requireNext(EnumExpressionType.M_OPEN);
            do
            {
                // Each statement of the body is parsed in turn until the "}" expression, which is
                // not stored; semicolon statements are stored.
                Expression data = _parse();

                // Running out of tokens before the closing brace ends the process with an error.
                // The message says "if" even here, inside a while.
                if(data == null)
                {
                    Console.WriteLine("Expecting } at end of if statement.");
                    Environment.Exit(-1);
                }

                if(data.type != EnumExpressionType.M_CLOSE)
                    whileExpr.Content.Add(data);
                else
                    break;
            }
            while(true);

            return whileExpr;
        }

        private Expression parseIf()
        {
            Expressions.IfExpression ifExpr = new Expressions.IfExpression();
            requireNext(EnumExpressionType.BRACKET);

            do
            {
                // inner is a single parseNext result, so the left side of a condition is one
                // operand such as "$a" or "1", while parseBoolean reads a whole statement for the
                // right side.
                Expression inner = parseNext();
                if(inner.type == EnumExpressionType.BRACKET)
                    break;

                Expression bool_exp = parseBoolean(inner);

                Expression bool_operator = parseNext();
                ifExpr.Expressions.Add((BooleanExpression)bool_exp);

                if(bool_operator.type == EnumExpressionType.BOOLEAN)
                {
                    switch(bool_operator.data)
                    {
                        case "and" : 
                            ifExpr.OpList.Add(Expressions.EnumBooleanOperator.BOOL_AND);
                            break;
                        case "or":
                            ifExpr.OpList.Add(Expressions.EnumBooleanOperator.BOOL_OR);
                            break;
                    }
                    continue;
                }

                break;
            }
            while(true);
            
            requireNext(EnumExpressionType.M_OPEN);
            do
            {
                Expression data = _parse();

                if(data == null)
                {
                    Console.WriteLine("Expecting } at end of if statement.");
                    Environment.Exit(-1);
                }

                if(data.type != EnumExpressionType.M_CLOSE)
                    ifExpr.Content.Add(data);
                else
                    break;
            }
            while(true);

            // The else check only peeks, so without "else" the following token is left for the
            // next statement.
            if(previewExpression().type == EnumExpressionType.ELSE)
            {
                // "else" is one token, so one step passes it; it must be followed by "{", so "else
                // if" ends the process with an error.
                forwardToken();
                requireNext(EnumExpressionType.M_OPEN);
                ifExpr.HasElse = true;
                do
                {
                    Expression data = _parse();

                    if(data == null)
                    {
                        Console.WriteLine("Expecting } at end of else.");
                        Environment.Exit(-1);
                    }
                
                    if(data.type != EnumExpressionType.M_CLOSE)
                        ifExpr.ElseContent.Add(data);
                    else
                        break;
                }
                while(true);
            }

            return ifExpr;
        }

        private Expression parseBoolean(Expression left)
        {
            // The comparison must come next; "==", "!=", "<=" and ">=" arrive as one BOOLEAN
            // expression although parseNext leaves their second character unread.
            Expression op = requireNext(EnumExpressionType.BOOLEAN);
            // The right side is a full statement, so "$a == 1 + 2" compares $a with the operation
            // 1 + 2.
            Expression right = _parse();

            BooleanExpression bexpr = new BooleanExpression();
            bexpr.left = left;
            bexpr.right = right;

            // "and" and "or" also arrive as BOOLEAN, so they pass requireNext but end the process
            // here with "Operator expected".
            switch(op.data)
            {
                case "=="   : bexpr.BoolOperator = Expressions.EnumBooleanOperator.EQUAL; break;
                case "!="   : bexpr.BoolOperator = Expressions.EnumBooleanOperator.NOTEQUAL; break;
                case ">"    : bexpr.BoolOperator = Expressions.EnumBooleanOperator.GREATER; break;
                case "<"    : bexpr.BoolOperator = Expressions.EnumBooleanOperator.SMALLER; break;
                case ">="   : bexpr.BoolOperator = Expressions.EnumBooleanOperator.GREATER_EQUAL; break;
                case "<="   : bexpr.BoolOperator = Expressions.EnumBooleanOperator.SMALLER_EQUAL; break;
                default     : Console.WriteLine("Operator expected");Environment.Exit(-1);break;
            }

            return bexpr;
        }

        private Expression parseMethod()
        {
            Expressions.MethodExpression me = new Expressions.MethodExpression();
            // The name must be a plain word not followed by "(", which would make it CALL, or a
            // quoted string; requireNext ends the process otherwise.
            Expression method = requireNext(EnumExpressionType.STATIC_DATA);
            me.MethodName = method.data;
            requireNext(EnumExpressionType.M_OPEN);
            
            do
            {
                Expression data = _parse();

                if(data == null)
                {
                    Console.WriteLine("Expecting } at end of method.");
                    Environment.Exit(-1);
                }

                // Nested blocks consume their own braces inside _parse, so the first "}" seen at
                // this level closes the method.
                if(data.type != EnumExpressionType.M_CLOSE)
                    me.Content.Add(data);
                else
                    break;
            }
            while(true);

            return me;
        }

        private Expression parseAssignment(Expression leftType)
        {
            // The caller has already read the operator; parseNext consumes exactly one token for
            // ASSIGNMENT and OPERATION results, so one step back lets it be read again below.
            rewindToken();
            
            /**
             * create dummy "left"
             * operator depending switch create either an
             * - OperationExpression or
             * - AssignmentExpression
             * */

            Expression left = leftType;

            Expression op = parseNext();
            // The right side is parsed first, so "$a = $b + $c" parses as $a = ($b + $c).
            Expression right = _parse();

            if(op.type == EnumExpressionType.ASSIGNMENT)
            {
                AssignmentExpression expr = new AssignmentExpression(left, right);
                return expr;
            }
            else if(op.type == EnumExpressionType.OPERATION)
            {
                // op.data holds the token type's value as a char, and the cast only lands on a
                // named EnumOperatorType member if both enums give that operator the same value.
                EnumOperatorType operatorChar = (EnumOperatorType)op.data[0]; //ugly, but works ;-)
                // The left operand joins the first operand on the right side, below every operator
                // there that binds no tighter, so "1 - 2 - 3" is (1 - 2) - 3 and "2 * 3 + 4" is
                // (2 * 3) + 4.
                Expression parent = null, first = right;
                while(first is OperationExpression && precedence(((OperationExpression)first).OpType) <= precedence(operatorChar))
                {
                    parent = first;
                    first = first.left;
                }
                OperationExpression expr = new OperationExpression(left, operatorChar, first);
                // parent stays null when right is no operation or binds tighter: for "2 + 3 * 4"
                // right is 3 * 4 with precedence 3, above 2, giving 2 + (3 * 4).
                if(parent == null)
                    return expr;
                // Otherwise the new node replaces the deepest left operand the loop reached, and
                // right, which now contains it, is the root.
                parent.left = expr;
                return right;
            }
            else
            {
                Console.WriteLine("Expecting operator to proceed assignment.");
                Environment.Exit(-1);
                return null;
            }
        }

        private Expression parseCall(Expression left)
        {
            // A $ reference keeps its TypeExpression as the call target, as in "$obj.run()"; a
            // plain name keeps only its text.
            CallExpression call;
            if(left.type == EnumExpressionType.TYPE)
            {
                call = new CallExpression((Expressions.TypeExpression)left);
            }
            else
            {
                call = new CallExpression(left.data);
            }
            requireNext(EnumExpressionType.BRACKET);
            do
            {
                // Each argument is a full statement; for "f()" the first _parse already returns
                // the ")" and the loop ends with no parameters.
                Expression pExpr = _parse();
                if(pExpr != null && pExpr.token.tokenType != EnumTokenType.BRACKER_CLOSE)
                    call.AddParameter(pExpr);
                else
                    break;

                Expression b_next = parseNext();
                if (b_next.type == EnumExpressionType.COMMA) //do nothing, parse next parameter
                { }
                //method call end 
                /**
                 * - method($int, $int) 
                 *           |        |
                 *        processed   |
                 *                 processed
                 *  '|' marks where the parser is */
                else if (b_next.token.tokenType == EnumTokenType.BRACKER_CLOSE) 
                {
                    break;
                }
            }
            while(true);
            
            return call;
        }

        private Expression parseNext()
        {
            // Most token types consume one token and at most peek at the next; a $ reference also
            // takes its member names, call arguments and index.
            Expression expr = new Expression();
            expr.data = "";
            Token token = nextToken();
            if(token.tokenType == EnumTokenType.END) return Expression.END;
            expr.token = token;

            switch(token.tokenType)
            {
                case EnumTokenType.DOLLAR:
                    Token tokenType = nextToken();
                    if(tokenType.tokenType != EnumTokenType.DATA)
                    {
                        Console.WriteLine("Expected type name after $");
                        Environment.Exit(-1);
                    }

                    TypeExpression te = new TypeExpression();
                    te.data = tokenType.data;
                    
                    // Suffixes are taken in any order until none follows, e.g. "$a.b[1].c" gives
                    // DepthList ["b", "c"] with index 1.
                    while(true)
                    {   
                        Token peek = previewNext();
                        if(peek.tokenType == EnumTokenType.DOT)
                        {
                            forwardToken(); //forward '.'
                            Token memberToken;
                            if((memberToken = previewNext()).tokenType == EnumTokenType.DATA)
                            {
                                te.DepthList.Add(memberToken.data);
                                forwardToken(); //forward member data
                            }
                        }
                        else if(peek.tokenType == EnumTokenType.BRACKET_OPEN)
                        {
                            // A "(" after the reference turns it into a call on that reference;
                            // the call is returned at once, so no further suffix is read.
                            Expression call = parseCall(te);
                            return call;
                        }
                        //array index on member
                        else if(peek.tokenType == EnumTokenType.SBRACKET_OPEN)
                        {
                            forwardToken();
                            // The index is parsed as a full statement, which stops before the
                            // closing square bracket.
                            Expression arrayIndex = _parse();
                            te.ArrayIndex = arrayIndex;
                            forwardToken(); //forward ']'
                        }
                        else
                        {
                            break;
                        }
                    }
                    return te;

                case EnumTokenType.EQUAL:
                    // Peeks one token: a second "=" means comparison, none means assignment;
                    // either way only one token is consumed.
                    Token next = nextToken();
                    rewindToken();
                    if(next.tokenType == EnumTokenType.EQUAL)
                    {
                        expr.type = EnumExpressionType.BOOLEAN;
                        expr.data = "==";
                        return expr;
                    }
                    expr.type = EnumExpressionType.ASSIGNMENT;
                    expr.data = "=";
                    return expr;

                case EnumTokenType.COMMA :
                    expr.type = EnumExpressionType.COMMA;
                    return expr;

                case EnumTokenType.DQUOTES :
                    expr.type = EnumExpressionType.STATIC_DATA;
                    expr.data = token.data;
                    return expr;

                case EnumTokenType.BRACKET_OPEN:
                case EnumTokenType.BRACKER_CLOSE :
                    expr.type = EnumExpressionType.BRACKET;
                    return expr;

                case EnumTokenType.MINUS:
                case EnumTokenType.MULTI :
                case EnumTokenType.OR:
                case EnumTokenType.DIV :
                case EnumTokenType.AND:
                case EnumTokenType.PLUS :
                    expr.type = EnumExpressionType.OPERATION;
                    // The token type's own value, read as a char, becomes the operator text that
                    // parseAssignment turns back into an EnumOperatorType.
                    expr.data = ((char)token.tokenType).ToString();
                    return expr;

                case EnumTokenType.NOT:
                    Token nextChar = previewNext();
                    if(nextChar.tokenType == EnumTokenType.EQUAL)
                    {
                        expr.type = EnumExpressionType.BOOLEAN;
                        expr.data = "!=";
                        return expr;
                    }
                    expr.type = EnumExpressionType.OPERATION;
                    expr.data = ((char)token.tokenType).ToString();
                    return expr;

                case EnumTokenType.BRACE_OPEN:
                    expr.type = EnumExpressionType.M_OPEN;
                    return expr;

                case EnumTokenType.BRACE_CLOSE:
                    expr.type = EnumExpressionType.M_CLOSE;
                    return expr;

                case EnumTokenType.SEMICOLON:
                    expr.type = EnumExpressionType.SEMICOLON;
                    return expr;

                case EnumTokenType.DATA :

                    // Keywords are checked before the call test below, so "if(" or "while(" become
                    // IF or WHILE and never a CALL of that name.
                    if(token.data == "bind")
                    {
                        expr.type = EnumExpressionType.BIND;
                        return expr;
                    }
                    if(token.data == "while")
                    {
                        expr.type = EnumExpressionType.WHILE;
                        return expr;
                    }

                    // "<" and ">" arrive as words; a following "=" is peeked but not consumed,
                    // giving "<=" or ">=".
                    if ((token.data == "<" || token.data == ">"))
                    {
                        Token greater_equal = nextToken();
                        rewindToken();
                        if(greater_equal.tokenType == EnumTokenType.EQUAL)
                            token.data += "=";
                        expr.type = EnumExpressionType.BOOLEAN;
                        expr.data = token.data;
                        return expr;
                    }

                    if(token.data == "and" || token.data == "or")
                    {
                        expr.type = EnumExpressionType.BOOLEAN;
                        expr.data = token.data;
                        return expr;
                    }

                    if(token.data == "if")
                    {
                        expr.type = EnumExpressionType.IF;
                        return expr;
                    }

                    if(token.data == "else")
                    {
                        expr.type = EnumExpressionType.ELSE;
                        return expr;
                    }

                    if(token.data == "return")
                    {
                        expr.type = EnumExpressionType.RETURN;
                        return expr;
                    }

                    if(token.data == "function")
                    {
                        expr.type = EnumExpressionType.METHOD;
                        return expr;
                    }
                    
                    if(Modifiers.Contains(token.data))
                    {
                        expr.type = EnumExpressionType.MODIFIER;
                        expr.data = token.data;
                        return expr;
                    }

                    // Any other word is a call if "(" follows, e.g. "print(" gives CALL "print"
                    // with the "(" put back for parseCall; otherwise it is STATIC_DATA, which
                    // covers names and numbers alike.
                    Token test = nextToken();
                    if(test.tokenType == EnumTokenType.BRACKET_OPEN)
                    {
                        rewindToken();
                        expr.type = EnumExpressionType.CALL;
                        expr.data = token.data;
                        return expr;
                    }
                    rewindToken();
                    expr.type = EnumExpressionType.STATIC_DATA;
                    expr.data = token.data;
                    return expr;
            }

            // Token types with no case here, such as DOT or SBRACKET_OPEN outside a $ reference,
            // give an END expression carrying the token, which stops _parse just as end of input
            // does.
            expr.token = token;
            expr.type = EnumExpressionType.END;
            return expr;
        }

        private void rewindToken()
        {
            tokenPos--;
        }

        private void forwardToken()
        {
            tokenPos++;
        }

        private Token nextToken()
        {
            // Past the end it keeps returning END, and still moves on so that a rewind after it
            // steps back to the end and not onto the last token.
            if(tokenPos < tokens.Count)
                return tokens[tokenPos++];
            tokenPos++;
            return Token.END;
        }

        private Expression previewExpression()
        {
            // Saves the cursor, runs parseNext and restores it, so any tokens it took, even a
            // whole "$a.b" chain, are read again later.
            int current = tokenPos;
            Expression exp = parseNext();
            tokenPos = current;
            return exp;
        }

        private Token previewNext()
        {
            Token t = nextToken();
            rewindToken();
            return t;
        }

        /// <summary>
        /// * and / bind tighter than + and -, which bind tighter than &amp;, then |.
        /// </summary>
        private static int precedence(EnumOperatorType op)
        {
            switch(op)
            {
                case EnumOperatorType.MULT:
                case EnumOperatorType.DIV: return 3;
                case EnumOperatorType.PLUS:
                case EnumOperatorType.MINUS: return 2;
                case EnumOperatorType.AND: return 1;
                default: return 0;
            }
        }

        private bool IsNumber(String data)
        {
            int n;
            return Int32.TryParse(data, out n);
        }

        /// <summary>
        /// Verifies if the next expression 
        /// has the given expression type.
        /// </summary>
        /// <param name="eType"></param>
        /// <returns></returns>
        private Expression requireNext(EnumExpressionType eType)
        {
            // The expression is consumed even when it does not match; a mismatch prints both types
            // and ends the process, so callers never get null back.
            Expression next = parseNext();
            if(next.type == eType) return next;

            Console.WriteLine("Expected "+eType+", found "+next.type);
            Environment.Exit(-1);
            return null;
        }
    }

    /// <summary>
    /// Base node of every parse tree: parseNext builds plain instances, and subclasses add fields
    /// for particular statements.
    /// </summary>
    [Serializable]
    public class Expression
    {
        public EnumExpressionType type;
        public String data;
        /// <summary>
        /// Operands of binary nodes; parseAssignment rewrites left to regroup operations by
        /// precedence, and a return stores its value in left.
        /// </summary>
        public Expression left, right;
        public Expression next;
        /// <summary>
        /// Set by parseNext on the plain Expression it builds; the TypeExpression it returns for a
        /// $ reference is not given one there.
        /// </summary>
        public Token token;

        public static Expression END
        {
            // Builds a new instance on every read, so changing one END expression cannot affect
            // another; compare by type, not by reference.
            get { return new Expression() {type = EnumExpressionType.END}; }
        }
    }
}
