using System.Threading;

namespace Privotec.Core.Protocols
{
    /// <summary>
    /// Ids unique in this process, for requests and their replies.
    /// </summary>
    public static class InstanceIDProvider
    {
        private static long _lastId;

        public static long GetNext()
        {
            return Interlocked.Increment(ref _lastId);
        }
    }
}
