namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// How a data-access call went; Success is the default value, so a result that is not marked
    /// otherwise counts as done.
    /// </summary>
    public enum ResultCode
    {
        Success = 0,
        Completed = Success,
        Error,
        Fail
    }
}
