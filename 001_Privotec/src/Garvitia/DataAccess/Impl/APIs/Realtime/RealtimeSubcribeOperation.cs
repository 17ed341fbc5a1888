/*
 * Turns each raw subscription message into an IRealtimeSubScribeData by passing the string to the
 * RealtimeSubScribeData constructor, which does all the parsing.
 */
using Privotec.Core.Interfaces.Interface.Models;

namespace Garvitia.DataAccess.Impl.APIs.Realtime
{
    class RealtimeSubcribeOperation : IHevinSubscibeOperation<IRealtimeSubScribeData>
    {
        public IRealtimeSubScribeData ParseToStruct(string message)
        {
            return new RealtimeSubScribeData(message);
        }
    }
}
