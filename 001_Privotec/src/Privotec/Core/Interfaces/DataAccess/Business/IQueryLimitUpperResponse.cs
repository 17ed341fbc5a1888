/*
 * Limit-up and limit-down query result: an error message and the statistics.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryLimitUpperResponse
    {
        string ErrorMsg { get; }

        ILimitUpAndLimitDownStatistics Data { get; }
    }
}
