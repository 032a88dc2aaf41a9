/*
 * Holds the state a script runs against: a TypeCache of values, a MethodCache whose ExtLibs holds
 * library functions, and a LibraryLoader bound to this scope. The constructor fills ExtLibs from
 * the built-in libraries, and call arguments are read back from Types under the keys "1", "2" and
 * so on.
 */
using System;
using FParser.Executor;
using FParser.Runtime.Libraries;

namespace FParser.Runtime
{
    /// <summary>
    /// The execution scope, including:
    /// - Local type storage
    /// - Local methods
    /// - External library functions
    /// - Global (script means this script. Hosting application can use the scope, too)
    /// </summary>
    public class RuntimeScope
    {
        private TypeCache types;
        public TypeCache Types
        {
            get { return types; }
            set { types = value; }
        }

        private MethodCache methods;
        public MethodCache Methods
        {
            get { return methods; }
            set { methods = value; }
        }

        private LibraryLoader loader;
        public LibraryLoader Loader
        {
            get { return loader; }
        }

        /// <summary>
        /// Each listed type is created with its parameterless constructor and registered in this
        /// order.
        /// </summary>
        Type[] initLibs = {typeof(Lib_StdIO),typeof(Lib_Time),
                   typeof(Lib_Array),typeof(Lib_Thread),
                   typeof(Lib_Core),typeof(Lib_String)};
                   
        public RuntimeScope()
        {
            types = new TypeCache();
            // Methods must be set before the library loop below, because AddLibrary writes into
            // this scope's Methods.ExtLibs.
            methods = new MethodCache();
            loader = new LibraryLoader(this);

            foreach(Type t in initLibs)
                loader.AddLibrary((IBaseLibrary)Activator.CreateInstance(t));
      }


        private void LoadLibraryMethods(IBaseLibrary lib)
        {
            // Registers exports straight into ExtLibs, keyed by method name just as
            // LibraryLoader.AddMethod does.
            foreach(ExternalLibraryCall call in lib.Exports)
            {
                methods.ExtLibs.Add(call.Method.Name, call);
            }
        }

        public bool HasParameter(int index)
        {
            return types.Cache.ContainsKey(index.ToString());
        }

        public BaseType GetParameterBase(int index)
        {
            if(!HasParameter(index))
                return null;

            return types[index.ToString()];
        }

        public String GetParameter(int index)
        {
            if(!HasParameter(index))
                return null;
            // Returns the parameter as text via CastToValue, or null when the key is absent; index
            // 2 reads the key "2".
            return Executor.Executor.CastToValue(types[index.ToString()], this);
        }
    }


}
