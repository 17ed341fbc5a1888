namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryLimitUpperResponse
    {
        BussinessResponseCode ErrorCode { get; }

        string ErrorMsg { get; }

        ILimitUpAndLimitDownStatistics Data { get; }
    }
}
