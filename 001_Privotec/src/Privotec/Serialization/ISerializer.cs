namespace Privotec.Serialization
{
    /// <summary>
    /// Marks a parameter object that is sent as it is.
    /// </summary>
    public interface ISerializer
    {
    }
}
