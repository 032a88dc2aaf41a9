/*
 * Represents a runtime value: a name, a plain value, named member values held in a dictionary, the
 * name of a delegate method and a list of bind method names. Setting a delegate method resets the
 * value to an empty string and clears the members. True and false are exchanged as the strings "1"
 * and "0".
 */
using System.Collections.Generic;

namespace FParser.Runtime
{
    public class BaseType
    {
        private string name;
        private string delegateMethod;
        /// <summary>
        /// Created empty by both constructors, so BindMethods and ObjTypes are not null unless a
        /// setter assigns null.
        /// </summary>
        private List<string> bindMethods;
        private object value;
        private Dictionary<string, BaseType> objTypes;

        public BaseType()
        {
            objTypes = new Dictionary<string, BaseType>();
            bindMethods = new List<string>();
        }

        public BaseType(string name)
        {
            objTypes = new Dictionary<string, BaseType>();
            bindMethods = new List<string>();

            this.name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string DelegateMethod
        {
            get { return delegateMethod; }
            set
            { 
                delegateMethod = value;
                this.value = ""; //types with a delegate method cannot have a base type value
                objTypes.Clear(); //and cannot have member types
            }
        }

        public List<string> BindMethods
        {
            get { return bindMethods; }
            set { bindMethods = value; }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public Dictionary<string, BaseType> ObjTypes
        {
            get { return objTypes; }
            set { objTypes = value; }
        }

        /// <summary>
        /// Turns any value into a string and leaves building the type to the executor; a null value
        /// throws on ToString.
        /// </summary>
        public static BaseType CreateAnonymous(object value)
        {
            return Executor.Executor.GetAnonymousType(value.ToString());
        }

        public static string RETURN_TRUE
        {
            get { return "1"; }
        }

        public static string RETURN_FALSE
        {
            get { return "0"; }
        }
    }
}
