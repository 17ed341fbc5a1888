using System;
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// A group whose securities come from the given function each time they are read.
    /// </summary>
    public class UserDefinedSecurityGroup : IReadOnlySecurityGroup
    {
        private readonly Func<List<Security>> _getSecurities;

        public UserDefinedSecurityGroup(Func<List<Security>> getSecurities)
        {
            _getSecurities = getSecurities;
        }
    }
}
