namespace Privotec.Context
{
    /// <summary>
    /// Splits a value range into axis ticks.
    /// </summary>
    public interface IAxisScaleAdapter : IPrivotecInterface
    {
        IAxisScaleResult GetAxisScale(double minValue, double maxValue, SplitParam param);
    }
}
