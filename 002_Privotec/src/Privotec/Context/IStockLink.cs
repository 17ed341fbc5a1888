using System.Collections.Generic;

namespace Privotec.Context
{
    /// <summary>
    /// Key/value links of a stock-link section, from the host.
    /// </summary>
    public interface IStockLink : IPrivotecInterface
    {
        List<KeyValuePair<string, string>> GetStockLink(string section_name);
    }
}
