/*
 * Exports three script calls: use, which loads, precompiles, tokenizes, parses and runs another
 * source file; exit, which ends the whole process with code 0; and process, which starts an
 * external program and returns its exit code. Both use and process take their argument from
 * parameter 1 of the runtime scope and do nothing when it is absent.
 */
using System;
using System.Collections.Generic;

using FParser.Executor;
using FParser.Parser;
using FParser.Runtime;
using System.IO;

namespace FParser.Runtime.Libraries
{
    class Lib_Core : IBaseLibrary
    {
        public ExternalLibraryCall[] Exports
        {
            get {
                ExternalLibraryCall[] calls = new ExternalLibraryCall[3];
                calls[0] = new ExternalLibraryCall(use);
                calls[1] = new ExternalLibraryCall(exit);
                calls[2] = new ExternalLibraryCall(process);
                return calls;
            }
        }

        public ExecutionResult exit(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            // The process ends here, so the return below is never reached.
            Environment.Exit(0);
            return result;
        }

        public ExecutionResult process(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if (scope.HasParameter(1))
            {
                try {
                    // The whole of parameter 1 becomes the file name to start, and WaitForExit
                    // blocks the script until that program ends.
                    System.Diagnostics.ProcessStartInfo pinfo = new System.Diagnostics.ProcessStartInfo(scope.GetParameter(1));
                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(pinfo);
                    process.WaitForExit();

                    result.sValue = BaseType.CreateAnonymous(process.ExitCode.ToString());
                    process.Dispose();
                } catch (Exception) {
                    // Any failure to start or wait is reported as the value -1 instead of an
                    // exception.
                    result.sValue = BaseType.CreateAnonymous("-1");
                }
            }
            return result;
        }

        public ExecutionResult use(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if (scope.HasParameter(1))
            {
                String file = scope.GetParameter(1);
                // A missing file sets RUNTIME_ERROR on the result instead of throwing.
                if (File.Exists(file))
                {
                    StreamReader rd = new StreamReader(file);
                    String src = rd.ReadToEnd();
                    rd.Close();
                    // Block comments are stripped first, as Program does.
                    src = new PreCompiler(src).Process();

                    Tokenizer tk = new Tokenizer(src);
                    List<Token> tokens = tk.Tokenize(true);
                    TokenParser tp = new TokenParser(tokens);
                    List<Expression> texpr = tp.Parse();

                    Executor.Executor exec = new Executor.Executor(texpr);
                    // The loaded code runs against the caller's scope object rather than a fresh
                    // one.
                    exec.Scope = scope;
                    exec.Run();
                }
                else
                    result.State.Result = EnumExecutionResult.RUNTIME_ERROR;
            }
            return result;
        }
    }
}
