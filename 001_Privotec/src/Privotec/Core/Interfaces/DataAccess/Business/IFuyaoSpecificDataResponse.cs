/*
 * Result of a Fuyao specific-data request: result code and the per-code values.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IFuyaoSpecificDataResponse
    {
        BussinessResponseCode ErrorCode { get; }

        ResponseSpecificData Data { get; }
    }
}
