using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// A group of the securities the given function returns; IReadOnlySecurityGroup offers no
    /// member to read them by, so the group keeps nothing.
    /// </summary>
    public class UserDefinedSecurityGroup : IReadOnlySecurityGroup
    {
        public UserDefinedSecurityGroup(Func<List<Security>> getSecurities)
        {
        }
    }
}
