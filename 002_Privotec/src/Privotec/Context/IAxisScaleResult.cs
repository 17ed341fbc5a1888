namespace Privotec.Context
{
    /// <summary>
    /// Ticks of an axis.
    /// </summary>
    public interface IAxisScaleResult
    {
        double MinValue { get; }
        double MaxValue { get; }
        double BaseValue { get; }
        double Interval { get; }
        double IntervalCount { get; }
        double[] TickValues { get; }
    }
}
