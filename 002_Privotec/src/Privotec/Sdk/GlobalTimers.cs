using System;
using System.Collections.Generic;
using System.Threading;
using Privotec.Context;

namespace Privotec.Sdk
{
    /// <summary>
    /// The shared timer: every second it calls each registered object whose interval has passed
    /// since its registration or its last call. Calls come on a thread-pool thread.
    /// </summary>
    public class GlobalTimers : IGlobalTimer
    {
        public static GlobalTimers Instance { get; } = new GlobalTimers();

        private readonly Dictionary<ITimerCallBackSettable, OperationStruct> _operations = new Dictionary<ITimerCallBackSettable, OperationStruct>();
        private readonly Timer _timer;

        private GlobalTimers()
        {
            _timer = new Timer(_ => Tick(DateTime.Now), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// A second registration of the same object replaces its interval.
        /// </summary>
        public void Registry(ITimerCallBackSettable callBack, int seconds)
        {
            if (callBack == null)
            {
                return;
            }
            lock (_operations)
            {
                _operations[callBack] = new OperationStruct
                {
                    RegistryTime = DateTime.Now,
                    CallableObject = callBack.TimerElapedCallBack,
                    timeSpan = seconds
                };
                _timer.Change(1000, 1000);
            }
        }

        public void UnRegistry(ITimerCallBackSettable callBack)
        {
            if (callBack == null)
            {
                return;
            }
            lock (_operations)
            {
                _operations.Remove(callBack);
                if (_operations.Count == 0)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Calls the objects that are due at now; a failing callback does not stop the others.
        /// </summary>
        internal void Tick(DateTime now)
        {
            var due = new List<Action>();
            lock (_operations)
            {
                foreach (var operation in _operations.Values)
                {
                    if ((now - operation.RegistryTime).TotalSeconds >= operation.timeSpan)
                    {
                        operation.RegistryTime = now;
                        due.Add(operation.CallableObject);
                    }
                }
            }
            foreach (var action in due)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Privotec.Core.Protocols.Logger.Error("GlobalTimers: " + ex.Message);
                }
            }
        }
    }
}
