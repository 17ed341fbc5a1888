namespace Privotec.Core
{
    /// <summary>
    /// The base of the data fields that replies are keyed by.
    /// </summary>
    public abstract class Field
    {
    }
}
