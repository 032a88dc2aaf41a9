/*
 * Keeps script method bodies, as lists of expressions, by name alongside external library calls by
 * name. The indexer returns null for an unknown name instead of throwing, and its setter adds or
 * overwrites, so a method defined twice keeps its last body. Both dictionaries can be replaced
 * through their setters, which lets a caller share or copy them.
 */
using System.Collections.Generic;

using FParser.Parser;

namespace FParser.Runtime
{
    public class MethodCache
    {
        private Dictionary<string, List<Expression>> mCache;
        public Dictionary<string, ExternalLibraryCall> extLibs;

        public MethodCache()
        {
            mCache = new Dictionary<string, List<Expression>>();
            extLibs = new Dictionary<string, ExternalLibraryCall>();
        }

        public Dictionary<string, List<Expression>> Cache
        {
            get { return mCache; }
            set { mCache = value; }
        }

        public Dictionary<string, ExternalLibraryCall> ExtLibs
        {
            get { return extLibs; }
            set { extLibs = value; }
        }

        public List<Expression> this[string key]
        {
            get
            {
                if (mCache.ContainsKey(key))
                    return mCache[key];
                else
                    return null;
            }
            set {
                if (!mCache.ContainsKey(key))
                    mCache.Add(key, value);
                else
                    mCache[key] = value;
            }
        }
    }
}
