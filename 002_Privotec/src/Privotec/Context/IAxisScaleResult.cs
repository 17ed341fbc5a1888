namespace Privotec.Context
{
    /// <summary>
    /// Ticks of an axis.
    /// </summary>
    public interface IAxisScaleResult
    {
        double MinValue { get; }
        double MaxValue { get; }
        double Interval { get; }
        double[] TickValues { get; }
    }
}
