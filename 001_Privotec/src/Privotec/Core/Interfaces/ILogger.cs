using Privotec.Context;

namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Log that writes to the host's log directory.
    /// </summary>
    public interface ILogger : IPrivotecInterface
    {
    }
}
