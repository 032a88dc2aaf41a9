/*
 * Pairs the expression being worked on with an execution result code; both are plain settable
 * properties, and nothing here checks or links them.
 */
namespace FParser.Executor
{
    public class ExecutionState
    {
        private FParser.Parser.Expression target;
        private EnumExecutionResult result;

        public FParser.Parser.Expression Target
        {
            get { return target; }
            set { target = value; }
        }

        public EnumExecutionResult Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
