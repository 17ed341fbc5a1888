namespace Privotec.Table.Core.Rendering.Engine
{
    /// <summary>
    /// What a renderer prepared for a cell before drawing it.
    /// </summary>
    public interface IRenderResult
    {
    }
}
