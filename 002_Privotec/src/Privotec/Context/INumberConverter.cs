using System.Globalization;

namespace Privotec.Context
{
    /// <summary>
    /// Numbers to text with a unit (万/亿, K/M/B).
    /// </summary>
    public interface INumberConverter : IPrivotecInterface
    {
        string ConvertToString(double value, NumberUnit unit);
        NumberUnit GetSuitedUnit(double value, CultureInfo cultureInfo);
    }
}
