using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface ISpecificFiltersBuilder
    {
        ISpecificFiltersBuilder SpecificOperator(string symbol, object value);

        SpecificFilters Build(int indexSubscript);
    }
}
