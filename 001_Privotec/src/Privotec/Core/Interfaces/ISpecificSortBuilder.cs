/*
 * Collects sorts by index and type; Build returns them as a list.
 */
using System.Collections.Generic;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface ISpecificSortBuilder
    {
        ISpecificSortBuilder AddSpecificSort(int idx, string type);

        List<SpecificSort> Build();
    }
}
