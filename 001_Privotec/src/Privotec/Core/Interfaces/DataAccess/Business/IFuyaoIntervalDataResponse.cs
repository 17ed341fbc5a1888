/*
 * Result of a Fuyao interval-data request: result code, message and the time-series data.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IFuyaoIntervalDataResponse
    {
        BussinessResponseCode ErrorCode { get; }

        string ErrorMsg { get; }

        ResponseIntervalData Data { get; }
    }
}
