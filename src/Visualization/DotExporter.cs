/*
 * Renders parsed expressions as a Graphviz digraph. i_Export chains the statements of one list
 * from a parent node, skipping semicolons, and i_ExportExpression draws each statement's subtree.
 * Both methods take node names from one counter, so names are unique within the graph. The counter
 * is not reset, so a second Export on the same instance continues the numbering.
 */
using System.Collections.Generic;
using FParser.Parser;
using FParser.Parser.Expressions;

namespace FParser.Visualization
{
	/// <summary>
	/// DotExporter takes a list of runtime expressions and outputs a string in the dot language.
	/// Run Export() to get the complete dot string.
	/// </summary>
	public class DotExporter
	{
		private List<Expression> m_Expressions;
		/// <summary>
		/// Grows by 10 for each chained statement, so the first edge from Root gets weight 18.
		/// </summary>
		private int weight = 8;
		private int expCount = 0;
		
		public DotExporter(List<Expression> exps)
		{
			m_Expressions = exps;
		}

		/// <summary>
		/// Creates a string representation of the dot lang
		/// </summary>
		/// <returns>dot string</returns>
		public string Export()
		{
			// Top-level statements hang off a node literally named Root.
			var res = i_Export(m_Expressions, "Root");
			return "digraph { "+res +" } ";
		}

		private string i_Export(List<Expression> exps, string rootNode)
		{
			var res = "";
			var prev = rootNode;

			foreach (var exp in exps)
			{
				if (exp.type == EnumExpressionType.SEMICOLON)
					continue;
				
				this.weight+=10;
				string obj = this.getNextObject();
				// Each statement is linked from the previous one, not from the list's parent. For
				// example, after an assignment at object1 with children object2 and object3, the
				// next statement becomes object4.
				res += prev + " -> " + obj +" [ weight= "+this.weight+" shape=triangle ]\n";
				res += i_ExportExpression(exp, obj) + "\n";
				prev = obj;
			}
			return res;
		}

		private string getNextObject()
		{
			this.expCount++;
			return "object" + this.expCount.ToString();
		}

		/// <summary>
		/// Gives the most recently issued name without advancing the counter.
		/// </summary>
		private string getLastObject()
		{
			return "object" + this.expCount.ToString();
		}

		private string i_ExportExpression(Expression exp, string obj)
		{
			var data = "";
	
			switch (exp.type) { 
				case EnumExpressionType.ASSIGNMENT:
					// Both child names are reserved before recursing, so they are numbered before
					// any node inside them.
					var objLeft = getNextObject();
					var objRight = getNextObject();
					data += obj + " [label = \"=\" shape=box] \n";
					data += obj + " -> " + objLeft + " \n";
					data += obj + " -> " + objRight + " \n";
					data += i_ExportExpression(exp.left, objLeft) + "\n";
					data += i_ExportExpression(exp.right, objRight) + "\n";
					break;
				case EnumExpressionType.TYPE:
					data += dotApi_nodeLabel(obj, "$" + exp.data);
					break;
				case EnumExpressionType.CALL:
					var callExp = (CallExpression)exp;
					data += dotApi_nodeLabel(obj,  callExp.Method +"()");
					break;
				case EnumExpressionType.METHOD:
					var methodExp = (MethodExpression)exp;
					data += dotApi_nodeLabel(obj, "function " +methodExp.MethodName);
					// The body is drawn as its own chain starting from a fresh node linked under
					// the function node, so an empty body still leaves a whole edge.
					var body = getNextObject();
					data += obj + "->" + body + "\n" + i_Export(methodExp.Content, body); // Expressions
					break;
				case EnumExpressionType.STATIC_DATA:
					data += dotApi_nodeLabel(obj, exp.data);
					break;
				case EnumExpressionType.IF:
					var ifExp = (IfExpression)exp;
					data += dotApi_nodeLabel(obj, "if");
					var ifBody = getNextObject();
					data += obj + " -> " + ifBody + "\n" + i_Export(ifExp.Content, ifBody);
					if (ifExp.HasElse)
					{
						var elseBody = getNextObject();
						data += obj + " -> " + elseBody + "\n" + i_Export(ifExp.ElseContent, elseBody);
					}

					break;

				case EnumExpressionType.SEMICOLON:
					data+=dotApi_nodeLabel(obj,"Next Step");
					break;
				case EnumExpressionType.WHILE:
					var whileExp = (WhileExpression)exp;
					getNextObject();
					data += dotApi_nodeLabel(obj, "while");
					var whileBody = getNextObject();
					data += obj + " -> " + whileBody + "\n" + i_Export(whileExp.Content, whileBody) + "\n";
					break;
				case EnumExpressionType.OPERATION:
					var opExp = (OperationExpression)exp;
					var opLeft = getNextObject();
					var opRight = getNextObject();
					// The label is the character whose code is the OpType value.
					data += obj + " [label = \""+((char)opExp.OpType)+"\"] \n";
					data += obj + " -> " + opLeft + " \n";
					data += obj + " -> " + opRight + " \n";
					data += i_ExportExpression(exp.left, opLeft) + "\n";
					data += i_ExportExpression(exp.right, opRight) + "\n";
					break;
				// Kinds without a case write the bare word undef. Graphviz reads it as one node
				// named undef shared by all such statements, and obj itself is left without a
				// label.
				default:
					data += "undef";
					break;

			}

			return data;
		}

		private string dotApi_nodeLabel(string node, string label)
		{
			// Backslashes are doubled before quotes are escaped, so a"b becomes a\"b and the new
			// backslash is not doubled again.
			return node + " [label=\"" + label.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"] \n";
		}
	}
}
