/*
 * Trade class of a quote field: realtime or cash.
 */
namespace Privotec.Core
{
    public enum TradeClass
    {
        Realtime,
        Cash
    }
}
