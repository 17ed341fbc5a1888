using System.Threading.Tasks;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// Per-security sessions, time zones and trade dates.
    /// </summary>
    public interface ITimeZoneMarketInfoService : IPrivotecInterface
    {
        int get_time_zone(Security code);
        bool get_time_daylights(Security code);
        string GetSession(Security code);
        string GetTradeDate(Security code);
        Task<string> GetPreTradeDate(Security code);
    }
}
