using System.Collections.Generic;
using System.Linq;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Largest and smallest value of a sequence, or a given value when it is empty.
    /// </summary>
    public static class EnumerableExtension
    {
        public static double MaxOrDefault(this IEnumerable<double> values, double defaultValue)
        {
            return values.DefaultIfEmpty(defaultValue).Max();
        }

        public static double MinOrDefault(this IEnumerable<double> values, double defaultValue)
        {
            return values.DefaultIfEmpty(defaultValue).Min();
        }
    }
}
