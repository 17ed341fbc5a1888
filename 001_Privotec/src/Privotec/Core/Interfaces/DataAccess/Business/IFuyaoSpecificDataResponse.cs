namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IFuyaoSpecificDataResponse
    {
        BussinessResponseCode ErrorCode { get; }

        string ErrorMsg { get; }

        ResponseSpecificData Data { get; }
    }
}
