/*
 * Declares a time range builder contract that has no members.
 */
namespace Privotec.Core.Interfaces
{
    public interface ITimeRangeBuilder
    {
    }
}
