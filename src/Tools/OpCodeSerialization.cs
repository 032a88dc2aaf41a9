/*
 * Saves a list of parsed expressions to a file with BinaryFormatter and loads it back. Loading
 * installs ExpressionBinder, which resolves each type named in the stream and throws
 * SerializationException for any type outside its allow-list, stopping deserialization at that
 * point. The check is recursive: arrays and System.Collections.Generic types pass only when their
 * element or type arguments pass.
 */
using FParser.Parser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace FParser.Tools
{
    public static class OpCodeSerialization
    {
        public static void SerializeExpressions(List<Expression> expList, string fileName)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bformatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // StreamWriter creates or overwrites the file; the formatter writes straight to its
            // BaseStream, so the writer's text encoding plays no part.
            System.IO.StreamWriter writer = new StreamWriter(fileName);
            try
            {
                bformatter.Serialize(writer.BaseStream, expList);
            
                writer.Flush();
            }
            finally
            {
                // Runs even when Serialize throws, so the file handle is released on failure.
                writer.Close();
            }
        }

        public static List<Expression> DeserializeExpressions(string fileName)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bformatter =
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bformatter.Binder = new ExpressionBinder();

            System.IO.StreamReader reader = new StreamReader(fileName);
            object obj;
            try
            {
                obj = bformatter.Deserialize(reader.BaseStream);
            }
            finally
            {
                reader.Close();
            }

            // Throws InvalidCastException if the stream's root object is not a List<Expression>.
            return (List<Expression>)obj;
        }

        private sealed class ExpressionBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, an unknown name yields null, which is rejected the same
                // way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type is not allowed: " + typeName);
                }

                return type;
            }

            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }

                // Every type from the assembly that defines Expression passes, including its enums
                // such as EnumExpressionType.
                if (type.Assembly == typeof(Expression).Assembly)
                {
                    return true;
                }

                if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
                {
                    return true;
                }

                // List<Expression> passes because Expression passes, but Dictionary<string,
                // object> fails because object matches none of the checks above.
                if (type.IsGenericType && type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic")
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return false;
            }
        }
    }
}
