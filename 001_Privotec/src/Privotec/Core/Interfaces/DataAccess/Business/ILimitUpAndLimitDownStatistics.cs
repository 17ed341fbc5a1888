namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The limit-up and the limit-down side of a trade date, each today and yesterday.
    /// </summary>
    public interface ILimitUpAndLimitDownStatistics
    {
        LimitStatistics LimitUpInfo { get; }

        LimitStatistics LimitDownInfo { get; }
    }
}
