/*
 * Provides the console and file calls that scripts reach as external library functions. Each call
 * receives a RuntimeScope whose numbered variables "1", "2", ... are its arguments, and it returns
 * an ExecutionResult. Writers opened by fopen stay in a per-instance table keyed by path, and
 * fwrite and fclose find them through that same path string.
 */
using System;
using System.Collections.Generic;
using FParser.Runtime;
using FParser.Executor;
using System.IO;
using FParser.Runtime.Libraries;

namespace FParser.Runtime.Libraries
{
	public class Lib_StdIO : IBaseLibrary
	{
		/// <summary>
		/// Open writers keyed by the exact string given to fopen. A different spelling of the same
		/// path is not found.
		/// </summary>
		private Dictionary<string, StreamWriter> streams;
		public Lib_StdIO()
		{
			this.streams = new Dictionary<string, StreamWriter>();
		}
		/// <summary>
		/// A new array of delegates is built on every read. All of them are bound to this instance,
		/// so they share one streams table.
		/// </summary>
		public ExternalLibraryCall[] Exports {
			get {

				var exports = new ExternalLibraryCall[9];
				exports[0] = new ExternalLibraryCall(echo);
				exports[1] = new ExternalLibraryCall(readLine);
				exports[2] = new ExternalLibraryCall(strlen);
				exports[3] = new ExternalLibraryCall(fremove);
				exports[4] = new ExternalLibraryCall(fopen);
				exports[5] = new ExternalLibraryCall(fwrite);
				exports[6] = new ExternalLibraryCall(fclose);
				exports[7] = new ExternalLibraryCall(fgeta);
				exports[8] = new ExternalLibraryCall(echo_r);

				return exports;
			
			}
		}
		public FParser.Executor.ExecutionResult ord(FParser.Runtime.RuntimeScope scope) {
			var res = new ExecutionResult();
			if (scope.HasParameter(1))
			{
				var inp = scope.GetParameter(1);
			}
			Console.WriteLine("\n");
			return res;
		}
		public FParser.Executor.ExecutionResult echo_r(FParser.Runtime.RuntimeScope scope)
		{
			var res = new ExecutionResult();
			if (scope.HasParameter(1))
			{
				
				string indent = "\n";
				
				// Prints parameter "1" as a tree: each node as [name] => value, with its members
				// one tab deeper.
				_echo_r_internal(scope.Types["1"],indent,scope);
			}
			Console.WriteLine("\n");
			return res;
		}

		private void _echo_r_internal(BaseType type,string indent,RuntimeScope scope)
		{
			
			Console.Write(indent+"["+type.Name+"] => "+Executor.Executor.CastToValue(type,scope));
			foreach (var t in type.ObjTypes.Values) {
				_echo_r_internal(t, indent+"\t", scope);
			}
		}

		/// <summary>
		/// Returns the whole text of the file named by parameter "1". It returns "0" when the
		/// parameter is missing or the file does not exist.
		/// </summary>
		public FParser.Executor.ExecutionResult fgeta(FParser.Runtime.RuntimeScope scope) {
			var res = new ExecutionResult();
			if (scope.HasParameter(1))
			{
				var inp = scope.GetParameter(1);
				if (File.Exists(inp))
				{
					var reader = new StreamReader(inp);
					res.sValue = Executor.Executor.GetAnonymousType(reader.ReadToEnd());
					reader.Close();

					return res;
				}
			}
			res.sValue = Executor.Executor.GetAnonymousType("0");
			return res;
		
		}

		/// <summary>
		/// Flushes, closes and forgets the writer for the path. An unknown path still reports
		/// RETURN_TRUE; only a missing parameter gives "-1".
		/// </summary>
		public FParser.Executor.ExecutionResult fclose(FParser.Runtime.RuntimeScope scope) {
			var res = new ExecutionResult();
			if (scope.HasParameter(1))
			{
				var inp = scope.GetParameter(1);
				if (streams.ContainsKey(inp)) {
					var io = streams[inp];
					io.Flush();
					io.Close();
					streams.Remove(inp);
				}
				res.sValue = Executor.Executor.GetAnonymousType(BaseType.RETURN_TRUE);
				return res;
			}
			else
			{
				res.sValue = Executor.Executor.GetAnonymousType("-1");
				return res;
			}
		}

		/// <summary>
		/// Creates or overwrites the file at the path and keeps its writer. The result is the path
		/// itself, which later calls pass back as the handle.
		/// </summary>
		public FParser.Executor.ExecutionResult fopen(FParser.Runtime.RuntimeScope scope) {
			var res = new ExecutionResult();
			if (scope.HasParameter(1))
			{
				var input = scope.GetParameter(1);
				var writer = new StreamWriter(input);
				streams.Add(input, writer);
				res.sValue = Executor.Executor.GetAnonymousType(input);
				return res;
			}
			else
			{
				res.sValue = Executor.Executor.GetAnonymousType("0");
				return res;
			}
		 
		}

		/// <summary>
		/// Writes parameter "2" to the writer for parameter "1". A path that was never opened gets
		/// nothing written, yet the call still returns RETURN_TRUE.
		/// </summary>
		public FParser.Executor.ExecutionResult fwrite(FParser.Runtime.RuntimeScope scope) {
			var res = new ExecutionResult();
			if (scope.HasParameter(1) && scope.HasParameter(2))
			{
				var fname = scope.GetParameter(1);
				var contents = scope.GetParameter(2);
				if (streams.ContainsKey(fname))
				{
					var f = streams[fname];
					f.Write(contents);
				}
				res.sValue = Executor.Executor.GetAnonymousType(BaseType.RETURN_TRUE);
				return res;
			}
			else
			{
				res.sValue = Executor.Executor.GetAnonymousType(BaseType.RETURN_FALSE);
				return res;
			}
			
		}

		/// <summary>
		/// Deletes the file only if it exists. RETURN_FALSE covers both a missing parameter and a
		/// missing file.
		/// </summary>
		public FParser.Executor.ExecutionResult fremove(FParser.Runtime.RuntimeScope scope) {
			var res = new ExecutionResult();
			if (scope.HasParameter(1))
			{
				var input = scope.GetParameter(1);
				if (File.Exists(input))
				{
					File.Delete(input);
					res.sValue = Executor.Executor.GetAnonymousType(BaseType.RETURN_TRUE);
					return res;
				}
			}
			res.sValue = Executor.Executor.GetAnonymousType(BaseType.RETURN_FALSE);
			return res;
		}

		public FParser.Executor.ExecutionResult echo(FParser.Runtime.RuntimeScope scope) {
			string v = "";
			// Every parameter is printed in scope order; a parameter with members prints as
			// "Array()".
			foreach (var item in scope.Types.Cache.Keys) {
				string value;
				if (scope.Types.Cache[item].ObjTypes.Count > 0)
				{
					value = "Array()";
				}
				else
				{
					// The two-character sequence backslash-n in a value is turned into the
					// platform newline.
					value = scope.Types[item].Value.ToString();
					value = value.Replace("\\n", System.Environment.NewLine);
				}
				v += value;
				Console.Write(value);
			}
			var res = new ExecutionResult();
			// The printed text is also returned as the call's value.
			res.sValue = Executor.Executor.GetAnonymousType(v);
			return res;
		}

		/// <summary>
		/// Prints its arguments as a prompt through echo, then returns the typed line. At end of
		/// input Console.ReadLine gives null, which becomes the value.
		/// </summary>
		public FParser.Executor.ExecutionResult readLine(FParser.Runtime.RuntimeScope scope) {
			echo(scope);
			var value = Console.ReadLine();
			var res = new ExecutionResult();
			res.sValue = Executor.Executor.GetAnonymousType(value);
			return res;
		}

		/// <summary>
		/// Returns the length of parameter "1" in UTF-16 code units. With no parameter it returns
		/// null.
		/// </summary>
		public FParser.Executor.ExecutionResult strlen(FParser.Runtime.RuntimeScope scope) {
			if (scope.HasParameter(1))
			{
				var res = new ExecutionResult();
				res.sValue = Executor.Executor.GetAnonymousType(scope.GetParameter(1).Length.ToString());
				return res;
			}
			return null;
		
		}
	}
}
