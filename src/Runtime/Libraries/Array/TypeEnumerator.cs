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
            // Reads the member at the index, then moves on; reading past the end throws.
            return type.ObjTypes.ElementAt<KeyValuePair<String, BaseType>>(enumIndex++).Value; 
        }
    }
}
