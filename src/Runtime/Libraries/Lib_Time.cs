/*
 * Provides two time functions for scripts: timestamp returns the current UTC time as whole seconds
 * since the Unix epoch, as text, and sleep pauses the calling thread.
 */
using System;
using FParser.Parser;
using FParser.Executor;

namespace FParser.Runtime.Libraries
{
    public class Lib_Time : IBaseLibrary
    {
        public Lib_Time()
        {}

        public ExternalLibraryCall[] Exports
        {
            get {
                ExternalLibraryCall[] expts = { new ExternalLibraryCall(this.timestamp),
                                                new ExternalLibraryCall(this.sleep)};
                return expts;
            }
        }

        public ExecutionResult timestamp(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            TimeSpan st = (DateTime.UtcNow - new DateTime(1970, 1, 1));
            // The cast drops the fractional part, so 12.9 seconds counts as 12.
            int ts = (int)st.TotalSeconds;
            result.sValue = Executor.Executor.GetAnonymousType(ts.ToString());

            return result;
        }

        public ExecutionResult sleep(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1))
            {
                String param = scope.GetParameter(1);
                // The argument is in milliseconds; a non-number throws FormatException, -1 waits
                // indefinitely and other negative values throw.
                int i = Int32.Parse(param);
                System.Threading.Thread.Sleep(i);
            }
            
            return result;
        }
    }
}
