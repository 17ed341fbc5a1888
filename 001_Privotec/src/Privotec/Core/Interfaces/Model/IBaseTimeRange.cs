namespace Privotec.Core.Interfaces.Model
{
    public interface IBaseTimeRange
    {
        long BeginTime { get; }

        long EndTime { get; }

        int TradeDate { get; }

        TimeValueKind BeginTimeKind { get; }

        TimeValueKind EndTimeKind { get; }
    }
}
