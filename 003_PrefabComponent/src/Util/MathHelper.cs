using System;

namespace PrefabComponent.Util
{
    /// <summary>
    /// Arithmetic helpers of the drawing code.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// Rounds a coordinate or length to a whole device-independent pixel, so edges drawn at it
        /// stay sharp; 10.4 gives 10 and 10.5 gives 11.
        /// </summary>
        public static double PixelAlign(this double value)
        {
            return Math.Round(value, MidpointRounding.AwayFromZero);
        }
    }
}
