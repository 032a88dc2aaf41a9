/*
 * Exports a single library call, count, which gives back the number of members of the value passed
 * as parameter 1, wrapped as an anonymous type.
 */
using FParser.Parser;
using FParser.Executor;
using FParser.Runtime;

namespace FParser.Runtime.Libraries
{
    public class Lib_Array : IBaseLibrary
    {
        public ExternalLibraryCall[] Exports
        {
            get {
                ExternalLibraryCall[] calls = new ExternalLibraryCall[1];
                calls[0] = new ExternalLibraryCall(count);
                return calls;
            }
        }

        public ExecutionResult count(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            // Without a first parameter the result is returned just as constructed.
            if (scope.HasParameter(1))
            {
                result.sValue = Executor.Executor.GetAnonymousType(scope.GetParameterBase(1).ObjTypes.Count.ToString());
            }
            return result;
        }
    }
}
