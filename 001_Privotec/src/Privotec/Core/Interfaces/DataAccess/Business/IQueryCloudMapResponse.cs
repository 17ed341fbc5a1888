namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryCloudMapResponse
    {
        BussinessResponseCode ErrorCode { get; }

        string ErrorMsg { get; }

        IndustryData Data { get; }
    }
}
