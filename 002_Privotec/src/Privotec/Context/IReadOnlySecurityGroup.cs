namespace Privotec.Context
{
    /// <summary>
    /// A group of securities read on demand.
    /// </summary>
    public interface IReadOnlySecurityGroup
    {
    }
}
