/*
 * Models an INI file as section names mapped to key/value pairs. The comparer overload lets
 * section lookups ignore case, for example with StringComparer.OrdinalIgnoreCase.
 */
using System.Collections.Generic;

namespace Privotec.Core.Protocols
{
    public class IniDictionary : Dictionary<string, IniSection>
    {
        public IniDictionary()
        {
        }

        public IniDictionary(IEqualityComparer<string> comparer)
            : base(comparer)
        {
        }
    }

    public class IniSection : Dictionary<string, string>
    {
        public IniSection()
        {
        }
    }
}
