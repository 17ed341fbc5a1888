namespace Privotec.Context.Interface.MCP
{
    /// <summary>
    /// Describes one parameter of an assistant action; the actions in the code take none yet.
    /// </summary>
    public class ParameterSchema
    {
    }
}
