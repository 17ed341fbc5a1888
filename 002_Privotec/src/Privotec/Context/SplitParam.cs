namespace Privotec.Context
{
    /// <summary>
    /// Options of the axis splitter.
    /// </summary>
    public class SplitParam
    {
        public double PreSplitFactor { get; set; }

        public double ExternFactor { get; set; }

        public double[] IntervalTable { get; set; }
    }
}
