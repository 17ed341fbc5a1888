using System.Globalization;

namespace Privotec.Context
{
    /// <summary>
    /// A unit to divide a number by, with its display name and culture.
    /// </summary>
    public class NumberUnit
    {
        public double Factor { get; set; }

        public string DisplayName { get; set; }

        public CultureInfo Culture { get; set; }
    }
}
