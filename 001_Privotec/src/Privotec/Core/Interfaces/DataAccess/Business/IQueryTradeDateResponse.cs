/*
 * Trade-date query result: a result code, an error message and the date data.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryTradeDateResponse
    {
        BussinessResponseCode ErrorCode { get; }

        string ErrorMsg { get; }

        ITradeDateData Data { get; }
    }
}
