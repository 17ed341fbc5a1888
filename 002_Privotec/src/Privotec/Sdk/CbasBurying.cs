namespace Privotec.Sdk
{
    /// <summary>
    /// Kind of a statistics record.
    /// </summary>
    public enum CbasBurying
    {
        action,
        status,
        show
    }
}
