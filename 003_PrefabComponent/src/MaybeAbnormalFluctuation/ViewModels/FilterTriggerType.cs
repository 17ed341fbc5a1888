namespace MaybeAbnormalFluctuation.ViewModels
{
    /// <summary>
    /// The trigger filter of an abnormal-fluctuation request (MaybeAbnormalRequest.Filter). The
    /// repo names no member.
    /// </summary>
    public enum FilterTriggerType
    {
    }
}
