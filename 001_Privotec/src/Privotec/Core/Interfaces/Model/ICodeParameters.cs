namespace Privotec.Core.Interfaces.Model
{
    /// <summary>
    /// The security whose status (trade date) is asked for.
    /// </summary>
    public interface ICodeParameters
    {
        Security Security { get; }
    }
}
