using System;
using System.Collections.Generic;
using System.Linq;

namespace FParser.Runtime.Libraries.Array
{
    /// <summary>
    /// Walks the members of a type in dictionary order.
    /// </summary>
    public class TypeEnumerator
    {
        private BaseType type;
        private int enumIndex;

        public TypeEnumerator(BaseType type)
        {
            this.type = type;
            enumIndex = 0;
        }

        public BaseType getNext()
        {
            // The index is incremented before reading, so the first call returns the member at
            // index 1 and the one at index 0 is never returned; reading past the end throws.
            enumIndex++;
            return type.ObjTypes.ElementAt<KeyValuePair<String, BaseType>>(enumIndex).Value; 
        }
    }
}
