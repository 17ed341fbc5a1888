/*
 * Result of the limit query; ErrorMsg starts empty and stays so when Data is set.
 */
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Provider.LimitUpper
{
    internal class LimitUpperResponse : IQueryLimitUpperResponse
    {
        public string ErrorMsg { get; set; } = string.Empty;

        public ILimitUpAndLimitDownStatistics Data { get; set; }
    }
}
