/*
 * Carries one execution outcome: a runtime value in sValue and an ExecutionState. The constructor
 * creates the state before setting its Result through the State property, so Result starts as OK
 * and State is non-null unless a caller replaces it.
 */
using FParser.Runtime;

namespace FParser.Executor
{
    public class ExecutionResult
    {
        private FParser.Runtime.BaseType _sValue;
        private ExecutionState state;

        public ExecutionResult()
        {
            state = new ExecutionState();
            State.Result = FParser.Executor.EnumExecutionResult.OK;
        }

        public FParser.Runtime.BaseType sValue
        {
            get
            {
                return _sValue;
            }
            set
            {
                _sValue = value;
            }
        }

        public ExecutionState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
    }
}
