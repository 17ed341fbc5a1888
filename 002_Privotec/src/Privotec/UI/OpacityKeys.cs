namespace Privotec.UI
{
    /// <summary>
    /// Opacity steps of the theme; OpacityN is N tenths.
    /// </summary>
    public static class OpacityKeys
    {
        public const double Opacity3 = 0.3;
        public const double Opacity7 = 0.7;
    }
}
