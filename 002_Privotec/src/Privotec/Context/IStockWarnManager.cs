using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// The price alerts on securities; nothing in this library implements it, so GetInterface
    /// returns null.
    /// </summary>
    public interface IStockWarnManager : IPrivotecInterface
    {
        bool IsWarningListContains(Security security);

        bool IsNotReadWarningListContains(Security security);

        bool IsCloudWarnContains(Security security);

        bool IsHasAbleWarn(Security security);
    }
}
