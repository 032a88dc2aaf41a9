/*
 * Bundles a runtime scope, method name and Thread in one value type; copies share the same Thread
 * object.
 */
using System.Threading;

namespace FParser.Runtime.Libraries.Threading
{
    public struct ThreadMethodInfo
    {
        public RuntimeScope scope;
        public string methodName;
        public Thread _thread;
    }
}
