/*
 * Outcome codes for an execution step; OK, listed first, has value zero.
 */
namespace FParser.Executor
{
    public enum EnumExecutionResult : int
    {
        OK,
        EXECUTION_ERROR,
        RUNTIME_ERROR,
        INVALID_TYPE_ERROR,
        INVALID_ARGUMENT_ERROR,
        ARGUMENT_COUNT_ERROR,
        TYPE_NOT_FOUND_ERROR,
        METHOD_NOT_FOUND_ERROR,
        RESULTVALUE
    }
}
