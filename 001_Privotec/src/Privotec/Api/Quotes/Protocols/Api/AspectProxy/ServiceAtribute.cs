using System;
using Privotec.Core.Interfaces.Interface.DataAccess;

namespace Privotec.Api.Quotes.Protocols.Api.AspectProxy
{
    /// <summary>
    /// Marks an IDataAccessor method with a hook that runs before it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class ServiceAtribute : Attribute
    {
        public virtual void Before(IDataAccessor dataAccessor)
        {
        }
    }
}
