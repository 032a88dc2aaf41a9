/*
 * Libraries expose callable functions as delegates that take a RuntimeScope and return an
 * ExecutionResult.
 */
namespace FParser.Runtime
{
    public delegate FParser.Executor.ExecutionResult ExternalLibraryCall(RuntimeScope scope);
    public interface IBaseLibrary
    {
        ExternalLibraryCall[] Exports { get; }
    }
}
