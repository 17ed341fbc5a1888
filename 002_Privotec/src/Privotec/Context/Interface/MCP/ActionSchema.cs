using System.Collections.Generic;

namespace Privotec.Context.Interface.MCP
{
    /// <summary>
    /// Describes one assistant action: its name, what it does, its parameters by name and the
    /// names of those it requires.
    /// </summary>
    public class ActionSchema
    {
        public string Action { get; set; }

        public string Description { get; set; }

        public Dictionary<string, ParameterSchema> Parameters { get; set; }

        public List<string> Required { get; set; }
    }
}
