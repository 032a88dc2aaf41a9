/*
 * Runs a one-line script that calls a host-defined function, and checks that the function works
 * whether its library is registered from an object or from this assembly's file. RunHosted builds
 * the executor, lets the caller register libraries into its scope, then runs the script and reads
 * back $r.
 */
using System;
using System.IO;
using FParser.Executor;
using FParser.Parser;
using FParser.Runtime;
using Xunit;

namespace FParser.Tests
{
    /// <summary>
    /// A library of the hosting program's own, registered directly or loaded from this assembly's file.
    /// </summary>
    public class HostLibrary : IBaseLibrary
    {
        public ExternalLibraryCall[] Exports
        {
            get { return new ExternalLibraryCall[] { new ExternalLibraryCall(twice) }; }
        }

        /// <summary>
        /// Doubles the first script argument, so twice(21) yields 42; int.Parse throws if that
        /// argument is not an integer.
        /// </summary>
        public ExecutionResult twice(RuntimeScope scope)
        {
            var result = new ExecutionResult();
            result.sValue = BaseType.CreateAnonymous(int.Parse(scope.GetParameter(1)) * 2);
            return result;
        }
    }

    public class HostingTests
    {
        private static string RunHosted(Action<RuntimeScope> register)
        {
            var tokens = new Tokenizer("$r = twice(21);").Tokenize(true);
            var exec = new Executor.Executor(new TokenParser(tokens).Parse());
            // Registration has to come before Run, because the script calls twice while it runs.
            register(exec.Scope);
            exec.Run();
            // Script variable $r is stored in the scope under the name r, without the dollar sign.
            return exec.Scope.Types["r"].Value.ToString();
        }

        [Fact]
        public void HostRegistersItsOwnLibraries()
        {
            Assert.Equal("42", RunHosted(scope => LibraryLoader.LoadLibrary(scope, new HostLibrary())));
            Assert.Equal("42", RunHosted(scope => LibraryLoader.LoadLibrary(scope, new FileInfo(typeof(HostLibrary).Assembly.Location))));
        }
    }
}
