/*
 * Kinds of time value: a DateTime, a tick count or an offset.
 */
namespace Privotec.Core.Interfaces.Model
{
    public enum TimeValueKind
    {
        DateTime,
        Ticks,
        OffSet
    }
}
