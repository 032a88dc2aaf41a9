using System;
using System.Collections.Generic;
using System.Threading;

using FParser;
using FParser.Parser;
using FParser.Executor;
using FParser.Runtime;
using FParser.Runtime.Libraries.Threading;

namespace FParser.Runtime.Libraries
{
    /// <summary>
    /// Exposes "thread" and "threadlist" to scripts; every started thread is kept in threadList for
    /// the life of this instance.
    /// </summary>
    class Lib_Thread : IBaseLibrary
    {
        private List<ThreadMethodInfo> threadList;

        public Lib_Thread()
        {
            threadList = new List<ThreadMethodInfo>();
        }

        public ExternalLibraryCall[] Exports
        {
            get {
                // The array length must match the number of exported calls filled in below.
                ExternalLibraryCall[] calls = new ExternalLibraryCall[2];
                calls[0] = new ExternalLibraryCall(thread);
                calls[1] = new ExternalLibraryCall(threadlist);
                return calls;
            }
        }

        /// <summary>
        /// Create new thread.
        /// </summary>
        /// <param name="scope">Runtime scope</param>
        /// <returns>Execution Result</returns>
        public ExecutionResult thread(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            // Without a first parameter nothing is started and the result keeps its default state.
            if (scope.HasParameter(1)) {
                String methodName = scope.GetParameter(1);
                // Only methods already in the method cache can be started; an unknown name yields
                // TYPE_NOT_FOUND_ERROR.
                if (scope.Methods.Cache.ContainsKey(methodName))
                    __create_thread(methodName, scope);
                else
                    result.State.Result = EnumExecutionResult.TYPE_NOT_FOUND_ERROR;
            }
            return result;
        }

        /// <summary>
        /// Returns the list of started threads.
        /// </summary>
        /// <param name="scope">Runtime scope</param>
        /// <returns>Execution Result</returns>
        public ExecutionResult threadlist(RuntimeScope scope)
        {
            int index = 0;
            ExecutionResult result = new ExecutionResult();
            // Builds one anonymous value whose members are the thread states, keyed by method
            // name.
            BaseType anon = BaseType.CreateAnonymous("");

            // Threads started from a running thread add to the same list, so it is locked.
            lock (threadList)
            foreach (ThreadMethodInfo threadInfo in threadList) {
                // The index is 1-based, so the second thread running "work" becomes "work_2".
                index++;
                BaseType type = new BaseType(threadInfo.methodName);
                type.Value = threadInfo._thread.ThreadState.ToString();
                // A repeated method name gets the position suffix so the dictionary key stays
                // unique.
                if (anon.ObjTypes.ContainsKey(threadInfo.methodName))
                    anon.ObjTypes.Add(threadInfo.methodName + "_" + index.ToString(), type);
                else
                    anon.ObjTypes.Add(threadInfo.methodName, type);
            }
            result.sValue = anon;
            return result;
        }

        private void __create_thread(string method, RuntimeScope scope)
        {
            ThreadMethodInfo threadInfo = new ThreadMethodInfo();
            // The thread runs __method_thread, which receives threadInfo through Start.
            Thread thread = new Thread(__method_thread);
            threadInfo.methodName = method;
            // The thread gets its own method table, so a function defined on one side while the
            // other looks one up does not race; its parameters are its own already.
            threadInfo.scope = new RuntimeScope();
            threadInfo.scope.Types = scope.Types;
            threadInfo.scope.Methods.Cache = new Dictionary<string, List<Expression>>(scope.Methods.Cache);
            threadInfo.scope.Methods.ExtLibs = scope.Methods.ExtLibs;
            threadInfo._thread = thread;
            // Added before Start so threadlist sees the thread even if it finishes at once.
            lock (threadList)
                threadList.Add(threadInfo);
            thread.Start(threadInfo);
        }

        private void __method_thread(object data)
        {
            ThreadMethodInfo info = (ThreadMethodInfo)data;

            // The new executor runs in the scope made for the thread, whose parameters are the
            // caller's arguments.
            List<Expression> methodDef = info.scope.Methods[info.methodName];
            Executor.Executor exec = new Executor.Executor(methodDef);
            exec.Scope = info.scope;
            exec.Run();
        }
    }
}
