namespace Privotec.Core.Interfaces
{
    /// <summary>
    /// Base64 variant.
    /// </summary>
    public enum Base64Type
    {
        YinDi
    }
}
