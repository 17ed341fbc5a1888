namespace Privotec.Context
{
    /// <summary>
    /// A shared timer that calls registered objects every given number of seconds.
    /// </summary>
    public interface IGlobalTimer : IPrivotecInterface
    {
        void Registry(ITimerCallBackSettable callBack, int seconds);
        void UnRegistry(ITimerCallBackSettable callBack);
    }
}
