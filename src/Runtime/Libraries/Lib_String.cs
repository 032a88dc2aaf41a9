/*
 * Provides the script's string functions. Exports hands them out as delegates, and LibraryLoader
 * stores each under its C# method name, so renaming a method changes the key it is stored under.
 * Each function reads positional arguments from the scope with GetParameter(1), (2) and (3) and
 * puts its value in sValue; when a needed argument is missing it returns a fresh ExecutionResult
 * without setting sValue.
 */
using System;
using FParser.Parser;
using FParser.Executor;

namespace FParser.Runtime.Libraries
{
    public class Lib_String : IBaseLibrary
    {
        public Lib_String() {}

        public ExternalLibraryCall[] Exports
        {
            get {
                ExternalLibraryCall[] exports = {
                                                   new ExternalLibraryCall(this.trim),
                                                   new ExternalLibraryCall(str_get),
                                                   new ExternalLibraryCall(str_set), 
                                                   new ExternalLibraryCall(ord),
                                                   new ExternalLibraryCall(chr),
                                                   new ExternalLibraryCall(str_concat)
                                                };
                return exports;
            }
        }

        public ExecutionResult ord(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1))
            {
                char c;
                // char.TryParse accepts only a one-character string, so ord("A") gives "65", while
                // "AB" or "" leaves sValue unset.
                if(char.TryParse(scope.GetParameter(1), out c))
                {
                    result.sValue = Executor.Executor.GetAnonymousType(((int)c).ToString());
                }
            }
            return result;
        }

        public ExecutionResult chr(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1))
            {
                int c;
                if(int.TryParse(scope.GetParameter(1), out c))
                {
                    // The number is cast straight to a char, so chr(65) gives "A"; a non-number
                    // leaves sValue unset.
                    result.sValue = Executor.Executor.GetAnonymousType(((char)c).ToString());
                }
            }
            return result;
        }

        public ExecutionResult trim(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1))
            {
                String str = scope.GetParameter(1);
                // trim is the only function here that sets State.Result to OK, and it builds its
                // value with BaseType.CreateAnonymous rather than GetAnonymousType.
                result.State.Result = EnumExecutionResult.OK;
                result.sValue = BaseType.CreateAnonymous(str.Trim());
            }
            return result;
        }
        
        public ExecutionResult str_get(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1) && scope.HasParameter(2))
            {
                String str = scope.GetParameter(1);
                String index = scope.GetParameter(2);
                // The index counts from 0 and goes through Int32.Parse, so a non-number throws
                // FormatException and an index outside the string throws IndexOutOfRangeException;
                // str_get("abc", 1) gives "b".
                int i = Int32.Parse(index);
                result.sValue = Executor.Executor.GetAnonymousType(str[i].ToString());
            }
            
            return result;
        }

        public ExecutionResult str_set(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1) && scope.HasParameter(2) && scope.HasParameter(3))
            {
                // Arguments are the string, the new character's code and the index: str_set("abc",
                // 65, 0) gives "Abc"; a non-numeric code returns with sValue unset, and the index
                // is parsed and used like str_get's.
                String str = scope.GetParameter(1);
                int newChr;
                if(!Int32.TryParse(scope.GetParameter(2), out newChr))
                    return result;

                char chr = (char)newChr;
                String index = scope.GetParameter(3);
                int i = Int32.Parse(index);
                // The string is copied into a char array, changed there and rebuilt, since .NET
                // strings cannot be modified in place.
                char[] chars = str.ToCharArray();
                chars[i] = chr;
                str = new String(chars);
                result.sValue = Executor.Executor.GetAnonymousType(str);
            }
            return result;
        }

        public ExecutionResult str_concat(RuntimeScope scope)
        {
            ExecutionResult result = new ExecutionResult();
            if(scope.HasParameter(1) && scope.HasParameter(2))
            {
                String str1 = scope.GetParameter(1);
                String str2 = scope.GetParameter(2);
                // Joins the two arguments in order: str_concat("ab", "cd") gives "abcd".
                result.sValue = Executor.Executor.GetAnonymousType(str1 + str2);
            }

            return result;
        }
    }
}
