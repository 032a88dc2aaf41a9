/*
 * Stores variables by name for a RuntimeScope. The indexer gives null for an unknown name and adds
 * or replaces on write. Cache exposes the dictionary itself, whose Add throws on a duplicate name.
 */
using System.Collections.Generic;
using System.Linq;

namespace FParser.Runtime
{
	public class TypeCache
	{
		private Dictionary<string, BaseType> tcache;
		public Dictionary<string, BaseType> Cache
		{
			 get { return tcache; }
			 set { tcache = value; } 
		}
		public TypeCache()
		{
			tcache = new Dictionary<string, BaseType>();
		}

		public BaseType this[string key]
		{
			get {
				if (tcache.ContainsKey(key))
					return tcache[key];
				else
					return null;
			}
			set
			{
				if (!tcache.ContainsKey(key))
					tcache.Add(key, value);
				else
					tcache[key] = value;
			}
		}

		/// <summary>
		/// Deletes value from cache if exist under the key
		/// </summary>
		/// <param name="key"></param>
		/// <returns>true if successful</returns>
		public bool delete(string key)
		{
			if (tcache.ContainsKey(key))
			{
				tcache.Remove(key);
				return true;
			}
			return false;
		}
	}
}
