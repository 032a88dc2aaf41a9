using System;
using System.IO;
using FParser.Parser;
using FParser.Runtime.Libraries;
using FParser.Visualization;
using FParser.Filter;
using FParser.Executor;
using System.Diagnostics;
using FParser.Runtime;

namespace FParser
{
	class Program
	{
		
		static void Main(string[] args)
		{
			Console.WriteLine("FScript Interpreter");
			var timer = new Stopwatch();
			timer.Start();
			var lib_ref = new BaseLibraryReference();
			lib_ref.AddClass(new Lib_StdIO());

			string source = File.ReadAllText("test.fs");
			// The parsed expression list is reused after execution by the filter and the exporter,
			// so it must stay the same object passed to the executor.
			var parser = new Parser.Parser(source);
			var result = parser.GetExpressions();
			var exec = new Executor.Executor(result);
			// Library calls are looked up in ExtLibs at call time, so this must be set before Run.
			exec.Scope.Methods.ExtLibs = lib_ref.ExternalLibRefs;

			
			var res = exec.Run();
			timer.Stop();
			Console.WriteLine("Executed in {0} ms",timer.ElapsedMilliseconds);
			Console.ReadKey();
			
			var t = new Tester();
			var filter = new ExpressionFilter();
			filter.Filter(result);

			var export = new DotExporter(result);
			string res1 = export.Export();
			File.WriteAllText("output.dot", res1);
			
		}
	}
}
