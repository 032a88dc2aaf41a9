/*
 * Interprets a list of parsed expressions against a RuntimeScope. The scope holds variables in
 * Types, and it holds user functions and external library calls in Methods. Run walks the list
 * through _runStep, which dispatches on the expression kind and recurses into operands. Run stops
 * early only when a step reports RESULTVALUE, and that is how a return value travels up. Calls,
 * if-blocks, while-loops and bind handlers each run in a nested Executor. If and while bodies
 * share this scope object, while calls and handlers get a fresh scope holding numbered parameters
 * "1", "2", ... and the caller's Methods. Errors go through _getResult, which prints a message and
 * ends the process.
 */
using System;
using System.Collections.Generic;
using FParser.Parser;
using FParser.Parser.Expressions;
using FParser.Runtime;

namespace FParser.Executor
{
	public class Executor
	{
		#region local variables
		private Expression currentExpression;
		private List<Expression> expressions;
		/// <summary>
		/// Variables and methods visible to this executor. The constructor makes a fresh scope, and
		/// a sub-executor gets this one assigned when it must share state.
		/// </summary>
		private RuntimeScope scope;

		public List<Expression> Expressions
		{
			get { return expressions; }
			set { expressions= value; }
		}

		public RuntimeScope Scope {
			get { return scope; }
			set { scope = value; }
		}
		#endregion
		
		/// <summary>
		/// Keeps a reference to the given list, not a copy, and starts with an empty scope.
		/// </summary>
		public Executor(List<Expression> expressions)
		{
			this.expressions= expressions;
			this.scope = new RuntimeScope();
		}

		/// <summary>
		/// Returns the first step result whose state is RESULTVALUE, which is the value of a return
		/// statement. All other step results are dropped, and null means the list ended without a
		/// return.
		/// </summary>
		public ExecutionResult Run()
		{
			foreach (var exp in expressions)
			{
				var res = _runStep(exp);
				if (res !=null && res.State.Result ==EnumExecutionResult.RESULTVALUE)  {
					return res;
				}
			}
			return null;

		}

		/// <summary>
		/// Evaluates one expression and returns its result. It returns null for kinds that produce
		/// nothing: method definitions, bind, an if or while that finishes without a return, and
		/// kinds with no case.
		/// </summary>
		private ExecutionResult _runStep(Expression exp) {
			var exec = new ExecutionResult();
			
			this.currentExpression = exp;

			switch (exp.type) { 
				case EnumExpressionType.ASSIGNMENT:
					var ass = (AssignmentExpression)exp;
					// A non-literal right side is evaluated first and goes to the BaseType
					// overload of SetType, so the variable also takes over the result's member
					// dictionary. A literal goes to the object overload, which stores the raw data
					// and gives the variable an empty member table.
					if (exp.right.type != EnumExpressionType.STATIC_DATA)
					{
						var value = _getResult(_runStep(ass.right));
						SetType((TypeExpression)ass.left,value.sValue,scope);
					}
					else
						SetType((TypeExpression)ass.left, exp.right.data, scope);
					// The result is the assigned variable itself, looked up again through its
					// member path.
					exec.sValue = GetBaseType((TypeExpression)ass.left);
					exec.State.Result = EnumExecutionResult.OK;
					return exec;

				case EnumExpressionType.OPERATION:
					var left = new ExecutionResult();
					var right = new ExecutionResult();
					var oper = (OperationExpression)exp;
					// Literal operands are wrapped directly. Other operands are evaluated, and any
					// error state ends the process through _getResult.
					if(oper.left.type!=EnumExpressionType.STATIC_DATA)
						left = _getResult(_runStep(oper.left));
					else
						left.sValue = GetAnonymousType(oper.left.data);
					if (oper.right.type != EnumExpressionType.STATIC_DATA)
						right = _getResult(_runStep(oper.right));
					else
						right.sValue = GetAnonymousType(oper.right.data);
					// Both sides are tried as ints. PLUS falls back to string concatenation, so 2
					// + 3 gives "5" but 2 + "a" gives "2a". The other operators need two ints and
					// otherwise set INVALID_TYPE_ERROR.
					int v,n;
					bool lintp = int.TryParse(this.CastToValue(left.sValue), out v);
					bool rintp = int.TryParse(this.CastToValue(right.sValue), out n);
					switch(oper.OpType)
					{
						case EnumOperatorType.PLUS:
							if (lintp && rintp)
								exec.sValue = GetAnonymousType((v + n).ToString());
							else
								exec.sValue = GetAnonymousType(this.CastToValue(left.sValue) + this.CastToValue(right.sValue));
							exec.State.Result = EnumExecutionResult.OK;
							return exec;
						case EnumOperatorType.MINUS:
							if (lintp && rintp)
								exec.sValue = GetAnonymousType((v - n).ToString());
							else
								exec.State.Result = EnumExecutionResult.INVALID_TYPE_ERROR;
							return exec;
						case EnumOperatorType.MULT:
							if (lintp && rintp)
								exec.sValue = GetAnonymousType((v * n).ToString());
							else
								exec.State.Result = EnumExecutionResult.INVALID_TYPE_ERROR;
							return exec;
						// Integer division truncates toward zero, so 7 / 2 gives "3" and -7 / 2
						// gives "-3".
						case EnumOperatorType.DIV:
							// Dividing by zero is a runtime error of the script.
							if (lintp && rintp && n != 0)
								exec.sValue = GetAnonymousType((v / n).ToString());
							else if (lintp && rintp)
								exec.State.Result = EnumExecutionResult.RUNTIME_ERROR;
							else
								exec.State.Result = EnumExecutionResult.INVALID_TYPE_ERROR;
							return exec;
						// AND and OR are bitwise on the ints, so 6 AND 3 gives "2" and 6 OR 3
						// gives "7".
						case EnumOperatorType.AND:
							if (lintp && rintp)
								exec.sValue = GetAnonymousType((v & n).ToString());
							else
								exec.State.Result = EnumExecutionResult.INVALID_TYPE_ERROR;
							return exec;

						case EnumOperatorType.OR:
							if (lintp && rintp)
								exec.sValue = GetAnonymousType((v | n).ToString());
							else
								exec.State.Result = EnumExecutionResult.INVALID_TYPE_ERROR;
							return exec;
					}
					// An operator with no case here leaves the switch, and the step returns null.
					break;
				case EnumExpressionType.METHOD:
					var m = (MethodExpression)exp;
					// Defining a function only stores its body under its name in the shared method
					// cache, replacing any earlier body with that name. Nothing runs here.
					scope.Methods.Cache[m.MethodName] = m.Content;
					break;
				case EnumExpressionType.TYPE:
					// A known variable returns its stored BaseType, or null when its member path
					// is missing. An unknown name returns TYPE_NOT_FOUND_ERROR with the expression
					// as Target for the caller to raise.
					if (scope.Types.Cache.ContainsKey(exp.data))
					{
						exec.sValue = GetBaseType((TypeExpression)exp);
						return exec;
					}
					else
					{
						exec.State.Result = EnumExecutionResult.TYPE_NOT_FOUND_ERROR;
						exec.State.Target = exp;
						return exec;
					}
				case EnumExpressionType.CALL:
					var cExp = (CallExpression)exp;
					// When the call target is a variable, its current value is used as the method
					// name, read anew on each run.
					var mName = cExp.Method;
					// A parsed literal name takes precedence, and the variable is read only when
					// there is none.
					if (mName == null && cExp.TypeExpression!=null) {
						mName = this.CastToValue(GetBaseType(cExp.TypeExpression));
					}

					// Script functions are looked up before external libraries, so a script
					// function with a library call's name hides that call.
					if (scope.Methods.Cache.ContainsKey(mName))
					{
						//Create Exec Instance to create delegate-callstack
						Executor subScope = new Executor(scope.Methods[mName]);
						// Arguments are bound by position as variables "1", "2", ... in the
						// callee's own scope, so the callee cannot see the caller's variables.
						int i=0;
						foreach (var item in cExp.Parameters)
						{
							i++;
							if (item.type != EnumExpressionType.STATIC_DATA)
							{
								if (item.type == EnumExpressionType.TYPE)
								{
									// A variable argument is passed as the same BaseType object,
									// so changes the callee makes to its value or members show in
									// the caller. An unknown variable is skipped, and that number
									// stays unbound.
									if (scope.Types.Cache.ContainsKey(item.data))
									{
										subScope.scope.Types.Cache.Add(i.ToString(), GetBaseType((TypeExpression)item));
									}
								}
								else
								{
									// Any other argument is evaluated in the caller's scope, and
									// only its raw value is stored, so members of the result are
									// not passed.
									TypeExpression texp = new TypeExpression();
									texp.data = i.ToString();
									SetType(texp, _getResult(_runStep(item)).sValue.Value, subScope.scope);
								}
							}
							else
							{

								var texp = new TypeExpression();
								texp.data = i.ToString();
								SetType(texp, item.data,subScope.scope);
							}
						}
						// Sharing the Methods object lets the callee call any function, itself
						// included. Functions it defines stay visible to the caller afterwards.
						subScope.scope.Methods = this.scope.Methods;
						var res = subScope.Run();
						// Only a return statement gives the call a value. A body that ends without
						// one makes this step return null.
						if (res != null)
							return res;
					}
					else
					{
						if (scope.Methods.ExtLibs.ContainsKey(mName))
						{
							// An external call gets a bare scope filled the same way, and the
							// library delegate reads its arguments from it by number.
							RuntimeScope subScope = new RuntimeScope();
							int i = 0;
							foreach (var item in cExp.Parameters)
							{
								i++;
								if (item.type != EnumExpressionType.STATIC_DATA)
								{
									if (item.type == EnumExpressionType.TYPE)
									{
										if (scope.Types.Cache.ContainsKey(item.data))
										{
											subScope.Types.Cache.Add(i.ToString(), GetBaseType((TypeExpression)item));
										}
									}
									else
									{
										TypeExpression texp = new TypeExpression();
										texp.data = i.ToString();
										SetType(texp, _getResult(_runStep(item)).sValue.Value, subScope);
									}
								}
								else
								{

									var texp = new TypeExpression();
									texp.data = i.ToString();
									SetType(texp, item.data, subScope);
								}
							}
							subScope.Methods = this.scope.Methods;
							// Call external Library
							var res = scope.Methods.ExtLibs[mName].Invoke(subScope);
			
							// Whatever the library returns, null included, becomes the result of
							// the call.
							return res;
						}
						// A name found in neither table is raised at once. _getResult prints the
						// message and exits, so the return after it is not reached.
						exec.State.Result = EnumExecutionResult.METHOD_NOT_FOUND_ERROR;
						exec.State.Target = cExp;
						exec = _getResult(exec);
						// MethodNotFound Exception
						return exec;
					}
					break;
				case EnumExpressionType.RETURN:
					// The RESULTVALUE state is what makes the enclosing Run, and any while loop
					// around it, stop and pass the value up.
					exec.sValue = _runStep(exp.left).sValue;
					exec.State.Result = EnumExecutionResult.RESULTVALUE;
					return exec;
				case EnumExpressionType.STATIC_DATA:
					// Literals keep their raw parsed data as the value. Any int conversion happens
					// later, in operations.
					var data = new BaseType();
					data.Value = exp.data;
					exec.sValue = data;
					return exec;
				case EnumExpressionType.IF:
					var ifexp = (IfExpression)exp;
					// The chosen body runs in a sub-executor that shares this scope, so variables
					// set inside the block remain after it. Its Run result is returned as is: a
					// return value when there is one, null otherwise.
					if (CheckBooleanExpressions(ifexp.Expressions, ifexp.OpList))
						return ExecuteSub(true,ifexp.Content);
					else
						if (ifexp.HasElse)
							return ExecuteSub(true,ifexp.ElseContent);

					break;

				case EnumExpressionType.WHILE:
					var whileexp = (WhileExpression)exp;
					// One sub-executor sharing this scope is reused for every pass. The conditions
					// are checked before each pass, so a false start runs the body zero times.
					Executor subExec = new Executor(whileexp.Content);
					subExec.Scope = this.scope;
					while(CheckBooleanExpressions(whileexp.BoolExp, whileexp.OpList)) {
						// A return inside the loop body leaves the loop and hands its value up.
						var res = subExec.Run();
						if (res != null)
							return res;
					}
					return null;
				case EnumExpressionType.BIND:
					var bindexp = (BindExpression)exp;
					// Bind adds a handler name to the variable's BindMethods, and every later
					// SetType on that variable calls the handler. An unknown variable is first
					// created with value "0" before the handler is attached, so creating it does
					// not call the handler.
					if (GetBaseType(bindexp.Type) != null)
					{
						GetBaseType(bindexp.Type).BindMethods.Add(bindexp.MethodDelegate);
					}
					else
					{
						SetType(bindexp.Type, "0", scope);
						GetBaseType(bindexp.Type).BindMethods.Add(bindexp.MethodDelegate);
					}
					return null;
				#region unused
				case EnumExpressionType.CLASS:
					break;
				case EnumExpressionType.ELSE:
					break;
				case EnumExpressionType.END:
					break;
				case EnumExpressionType.BEGIN:
					break;
				case EnumExpressionType.SEMICOLON:
					break;
				case EnumExpressionType.BOOLEAN:
					break;
				#endregion
			
			}


			return null;
		}
		/// <summary>
		/// Checks the conditions left to right, joining condition i and i+1 with ops[i]; no
		/// conditions count as true.
		/// </summary>
		private bool CheckBooleanExpressions(List<BooleanExpression> exps, List<EnumBooleanOperator> ops)
		{
			// Each condition folds into the running result with no precedence, so conditions a, b,
			// c with ops OR, AND give (a || b) && c. Every condition is evaluated even when the
			// result is already fixed. ops needs at least one entry fewer than exps.
			bool result = true;
			for (int i = 0; i < exps.Count; i++)
			{
				bool next = CheckBooleanExpression(exps[i]);
				if (i == 0 || ops[i - 1] == EnumBooleanOperator.BOOL_AND)
					result = result && next;
				else
					result = result || next;
			}
			return result;
		}
		private bool CheckBooleanExpression(BooleanExpression exp)
		{
			var left = _runStep(exp.left);
			var right = _runStep(exp.right);
			// Both sides are reduced to strings, and BooleanOperation.Compare decides on those
			// strings.
			var l = this.CastToValue(left.sValue);
			var r = this.CastToValue(right.sValue);
			return BooleanOperation.Compare(l, r, exp.BoolOperator);
		}

		/// <summary>
		/// Looks the name up in this executor's scope, then follows DepthList one member at a time,
		/// so "a" with ["x","y"] resolves a.x.y. A missing name or any missing member gives null.
		/// </summary>
		private BaseType GetBaseType(TypeExpression type)
		{
			if (scope.Types.Cache.ContainsKey(type.data))
			{
				var sType = scope.Types[type.data];
				foreach (var e in type.DepthList)
				{
					if (sType.ObjTypes.ContainsKey(e)) sType = sType.ObjTypes[e];
					else return null;
				}
				return sType;
			}
			else return null;
		}
		/// <summary>
		/// Wraps a string in an unnamed BaseType that has no members.
		/// </summary>
		public static BaseType GetAnonymousType(string value)
		{
			var t = new BaseType();
			t.Value = value;
			return t;
		}
		public  string CastToValue(BaseType type) {
			return CastToValue(type,this.scope);
		}
		/// <summary>
		/// A set value wins even when members exist. A variable with members and no value reads as
		/// "Object()", and one with neither gives null.
		/// </summary>
		public static string CastToValue(BaseType type, RuntimeScope scope)
		{
			if (type.Value != null)
				return type.Value.ToString();
			else if (type.ObjTypes.Count > 0)
				return "Object()";
			else
				return null;
		}
		/// <summary>
		/// Resolves a variable like GetBaseType but returns its value as text. A variable with
		/// members prints a message and gives null.
		/// </summary>
		private string GetTypeValue(TypeExpression type)
		{
			if (scope.Types.Cache.ContainsKey(type.data))
			{
				var sType = scope.Types[type.data];
				foreach (var e in type.DepthList)
				{
					if (sType.ObjTypes.ContainsKey(e)) sType = sType.ObjTypes[e];
					else return null;
				}
				if (sType.ObjTypes.Count > 0)
				{
					Console.WriteLine("Unable to cast object to string");
					return null;
				}
				return sType.Value.ToString();
			}
			else return null;
		}

		/// <summary>
		/// Writes a BaseType into a variable, creating the name and any missing members along the
		/// path. The target gets the source's value and the same member dictionary object, so both
		/// share members afterwards.
		/// </summary>
		private void SetType(TypeExpression type, BaseType btype,RuntimeScope _scope)
		{
			if (_scope.Types.Cache.ContainsKey(type.data))
			{
				var stype = _scope.Types[type.data];
				
				// Each existing member passed through has its Value cleared, and missing members
				// are created empty.
				foreach (var item in type.DepthList) {
					if (stype.ObjTypes.ContainsKey(item))
					{
						stype = stype.ObjTypes[item];
						stype.Value = null;
					}
					else
					{
						var nItem = new BaseType();
						nItem.Name = item;
						stype.ObjTypes.Add(item, nItem);
						stype = nItem;
					}
				}
				stype.Value = btype.Value;
				stype.ObjTypes = btype.ObjTypes;
				
				// Handlers bound to the target run after the write, each one receiving the new
				// value as parameter "1".
				foreach (var item in stype.BindMethods)
				{
					CallDelegate(item, scope, stype);
				}
			}
			else
			{
				// A new variable gets a fresh chain for its path, so "a" with ["x"] becomes a -> x
				// with the value on x. Only the top name is added to the scope.
				var cType = new BaseType();
				cType.Name = type.data;

				var current = cType;

				foreach (var item in type.DepthList)
				{
					var nItem = new BaseType();
					nItem.Name = item;
					current.ObjTypes.Add(item, nItem);
					current = nItem;
				}
				
				current.Value = btype.Value;
				current.ObjTypes = btype.ObjTypes;
				_scope.Types.Cache.Add(cType.Name, cType);

				foreach (var item in cType.BindMethods)
				{
					CallDelegate(item, scope, cType);
				}
			}
		}
		private void SetType(TypeExpression type, object value,RuntimeScope _scope)
		{
			if (_scope.Types.Cache.ContainsKey(type.data))
			{
				var stype = _scope.Types[type.data];
				
				foreach (var item in type.DepthList) {
					if (stype.ObjTypes.ContainsKey(item)) {
						stype = stype.ObjTypes[item];
						stype.Value = null;
					}
					else
					{
						var nItem = new BaseType();
						nItem.Name = item;
						stype.ObjTypes.Add(item, nItem);
						stype = nItem;
					}
				}
				// The raw value replaces whatever the target held.
				stype.Value = value;
				// Setting a plain value drops any members the variable had before; the table may be
				// shared with another variable, so it is replaced rather than cleared.
				stype.ObjTypes = new Dictionary<string, BaseType>();
			
				foreach (var item in stype.BindMethods)
				{
					CallDelegate(item, scope, stype);
				}
				
			}
			else
			{
				var cType = new BaseType();
				cType.Name = type.data;

				var current = cType;

				foreach (var item in type.DepthList)
				{
					var nItem = new BaseType();
					nItem.Name = item;
					current.ObjTypes.Add(item, nItem);
					current = nItem;
				}
				
				current.Value = value;

				_scope.Types.Cache.Add(cType.Name, cType);

				foreach (var item in cType.BindMethods)
				{
					CallDelegate(item, scope, cType);
				}

			}
		}

		/// <summary>
		/// Runs a bound handler in a fresh scope whose only variable is "1", with Methods shared.
		/// "1" is a new BaseType carrying the variable's value and the same member dictionary.
		/// Assigning to "1" changes only the copy's value, but editing its members changes the
		/// original's members. An unknown handler name prints a message and exits the process.
		/// </summary>
		private ExecutionResult CallDelegate(string delegateName,RuntimeScope scope, BaseType btype) {
			if (scope.Methods.Cache.ContainsKey(delegateName))
			{
				var dScope = new RuntimeScope();
				dScope.Methods = scope.Methods;
				var pValue = new BaseType();
				pValue.Name = "1";
				pValue.Value = btype.Value;
				pValue.ObjTypes = btype.ObjTypes;
				dScope.Types.Cache.Add("1", pValue);
				var sExec = new Executor(scope.Methods.Cache[delegateName]);
				sExec.scope = dScope;
				return sExec.Run();
			}
			else {
				Console.WriteLine("Error: Unable to call delegate method. Method not found!");
				Environment.Exit(-1);
				return null;
			}
		}
		private ExecutionResult ExecuteSub(bool copyScope,List<Expression> expression) {
			var sScope = new Executor(expression);
			// With copyScope true the sub-executor works on the same scope object rather than a
			// copy.
			if(copyScope)
				sScope.scope = this.scope;
			return sScope.Run();
		}
		#region ErrorHandling
		/// <summary>
		/// Handles an ExecutionResult and converts it into an actual error
		/// </summary>
		/// <param name="res"></param>
		/// <returns></returns>
		private ExecutionResult _getResult(ExecutionResult res)
		{
			// OK and RESULTVALUE pass through. Any other state ends the process via ThrowError.
			if (res.State.Result != EnumExecutionResult.OK && res.State.Result!=EnumExecutionResult.RESULTVALUE)
			{
				ThrowError(res);
				return res;
			}
			else
			{
				return res;
			}
		}

		/// <summary>
		/// Prints an error based on an execution result on the console term;
		/// Then Dies
		/// </summary>
		/// <param name="res"></param>
		private void ThrowError(ExecutionResult res)
		{

			// A state with no case prints nothing but still waits and exits.
			switch(res.State.Result)
			{
				case EnumExecutionResult.EXECUTION_ERROR:
					Console.WriteLine("An undefined execution error occured.");
					break;
				case EnumExecutionResult.RUNTIME_ERROR:
					Console.WriteLine("An undefined runtime error occured.");
					break;
				case EnumExecutionResult.ARGUMENT_COUNT_ERROR:
					Console.WriteLine("Invalid number of arguments supplied.");
					break;
				case EnumExecutionResult.INVALID_TYPE_ERROR:
					Console.WriteLine("The type you are using is not compatible with this operation");
					break;
				case EnumExecutionResult.INVALID_ARGUMENT_ERROR:
					Console.WriteLine("The argument you supplied is not compatible.");
					break;
				case EnumExecutionResult.TYPE_NOT_FOUND_ERROR:
					Console.WriteLine("The type "+res.State.Target.data+" was not found.");
					break;
				case EnumExecutionResult.METHOD_NOT_FOUND_ERROR:
					Console.WriteLine("The method was not found");
					break;
			}
	
			// Blocks on a key press, then exits with code -1.
			Console.ReadKey();
			Environment.Exit(-1);
		}

		#endregion
	}

}
