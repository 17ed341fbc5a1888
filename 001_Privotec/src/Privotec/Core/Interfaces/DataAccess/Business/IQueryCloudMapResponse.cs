/*
 * Cloud-map query result: a result code and the industry data.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryCloudMapResponse
    {
        BussinessResponseCode ErrorCode { get; }

        IndustryData Data { get; }
    }
}
