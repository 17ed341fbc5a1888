/*
 * Builds SpecificPageInfo from a page size set by a chained call.
 */
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface ISpecificPageInfoBuilder
    {
        ISpecificPageInfoBuilder PageSize(int pageSize);

        SpecificPageInfo Build();
    }
}
