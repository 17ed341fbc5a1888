/*
 * One in-flight request, carrying its id, from InstanceIDProvider or from the caller, and a
 * semaphore that starts at 0 with a maximum of 1. The caller in DataCenterService waits on the
 * semaphore until OnResponse stores the reply and releases it.
 */
using Privotec.Core.Protocols;
using System.Threading;

namespace Garnonex.DataAccessImpl.Instructure.request
{
    internal class DataRequest
    {
        public SemaphoreSlim ResponsedEvent { get; } = new SemaphoreSlim(0, 1);
        internal DataRequest(string requestString)
        {
            RequestString = requestString;
            InstanceId = InstanceIDProvider.GetNext();
        }

        internal DataRequest(string requestString, long requestInstanceId) {

            RequestString = requestString;
            InstanceId = requestInstanceId;
        }

        public void OnResponse(DataResponse dataResponse)
        {
            // Stored before Release, so the woken waiter always sees the response.
            this.DataResponse = dataResponse;
            ResponsedEvent.Release();
        }

        public DataResponse DataResponse { get; set; }
        public long InstanceId { get; set; }

        public string RequestString { get; set; }

    }
}
