/*
 * Registers library functions in a RuntimeScope: each export of an IBaseLibrary goes into the
 * scope's ExtLibs under its method name. The FileInfo overload loads an assembly, creates every
 * concrete type there that implements IBaseLibrary, and registers each in turn.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FParser.Parser;
using FParser.Executor;
using System.IO;

namespace FParser.Runtime
{
    /// <summary>
    /// Enables members of the currently executioning library
    /// to be used inside of the script.
    /// </summary>
    public class LibraryLoader
    {
        private RuntimeScope scope;

        public RuntimeScope Scope
        {
            get { return scope; }
        }

        public LibraryLoader(RuntimeScope scope)
        {
            this.scope = scope;
        }

        public void AddMethod(ExternalLibraryCall _call)
        {
            // The key is the delegate's C# method name, e.g. "trim" for Lib_String.trim.
            scope.Methods.ExtLibs.Add(_call.Method.Name, _call);
        }

        public void AddLibrary(IBaseLibrary library)
        {
            foreach(ExternalLibraryCall call in library.Exports)
                this.AddMethod(call);
        }

        public static void LoadLibrary(RuntimeScope scope, IBaseLibrary library)
        {
            LibraryLoader loader = new LibraryLoader(scope);
            loader.AddLibrary(library);
        }

        public static void LoadLibrary(RuntimeScope scope, FileInfo assemblyName)
        {
            List<IBaseLibrary> libs = new List<IBaseLibrary>();
            // A missing file loads nothing and raises no error.
            if(File.Exists(assemblyName.FullName))
            {
                Assembly asm= Assembly.LoadFile(assemblyName.FullName);
                foreach(Type type in asm.GetTypes())
                {
                    if(typeof(IBaseLibrary).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                    {
                        // Each type needs a public parameterless constructor, or
                        // Activator.CreateInstance throws; all instances are created before any is
                        // registered, so such a failure registers nothing from the assembly.
                        IBaseLibrary lib = (IBaseLibrary)Activator.CreateInstance(type);
                        libs.Add(lib);
                    }
                }
            }

            foreach(IBaseLibrary lib in libs)
            {
                LoadLibrary(scope, lib);
            }
        }
    }
}
