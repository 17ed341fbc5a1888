using System.Collections.Generic;

namespace Privotec.Core
{
    /// <summary>
    /// Field values by security.
    /// </summary>
    public class SecurityDataDic : Dictionary<Security, Dictionary<Field, object>>
    {
        public SecurityDataDic(int capacity) : base(capacity)
        {
        }
    }
}
