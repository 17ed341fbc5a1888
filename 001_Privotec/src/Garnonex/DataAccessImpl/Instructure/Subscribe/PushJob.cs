/*
 * Represents one push subscription, held in DataCenterService.PushJobs under an id unique within
 * the process. Execute hands each pushed JSON message to Callback. Close unregisters the job,
 * sends an unsubscribe, and clears Callback so later messages do nothing.
 */
using System;
using System.Threading;

namespace Garnonex.DataAccessImpl.Instructure.Subscribe
{
    internal class PushJob
    {
        private static long nextInstanceId;
        internal object RequestInfo { get; set; }
        internal long InstanceId { get; private set; }
        internal Action<string> Callback { get; set; }

        public PushJob()
        {
            // The increment is atomic, so the first job gets 1 and concurrent constructors still
            // get distinct ids.
            InstanceId = Interlocked.Increment(ref nextInstanceId);
        }

        public void Close()
        {
            DataCenterService.Instance.RemovePushJob(this);
            Callback = null;
        }

        public void Execute(string pushMessage)
        {
            Callback?.Invoke(pushMessage);
        }
    }
}
