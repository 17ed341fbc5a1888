namespace Privotec.Context
{
    /// <summary>
    /// Called by the global timer.
    /// </summary>
    public interface ITimerCallBackSettable
    {
        void TimerElapedCallBack();
    }
}
