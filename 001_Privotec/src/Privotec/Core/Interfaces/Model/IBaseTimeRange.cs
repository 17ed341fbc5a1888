/*
 * Declares a base time range contract that has no members.
 */
namespace Privotec.Core.Interfaces.Model
{
    public interface IBaseTimeRange
    {
    }
}
