using System;
using System.Text.RegularExpressions;

namespace FParser.Parser
{
    /// <summary>
    /// Precompiler, strips comments and so on.
    /// </summary>
    class PreCompiler
    {
        private String data;
        public PreCompiler(String data)
        {
            this.data = data;
        }

        public String Process()
        {

            Regex blockComments = new Regex(@"/\*([^*]|\*+[^*/])*\*+/");
            data = blockComments.Replace(data, "");

            return data;
        }
     }
}
