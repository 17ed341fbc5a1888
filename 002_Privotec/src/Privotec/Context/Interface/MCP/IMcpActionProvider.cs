namespace Privotec.Context.Interface.MCP
{
    /// <summary>
    /// A component that offers actions to the assistant (MCP): their names, their schemas, and
    /// running one with JSON parameters to a JSON result.
    /// </summary>
    public interface IMcpActionProvider
    {
        /// <summary>
        /// Names the component by its type.
        /// </summary>
        string ComponentType { get; }
    }
}
