/*
 * Declares a builder contract for specific filters that has no members.
 */
namespace Privotec.Core.Interfaces
{
    public interface ISpecificFiltersBuilder
    {
    }
}
