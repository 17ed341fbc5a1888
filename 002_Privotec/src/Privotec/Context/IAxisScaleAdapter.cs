namespace Privotec.Context
{
    /// <summary>
    /// Splits a value range into axis ticks.
    /// </summary>
    public interface IAxisScaleAdapter : IPrivotecInterface
    {
    }
}
