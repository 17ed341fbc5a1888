/*
 * Fluent builder of SpecificIndexes: time stamp, time type and attributes are set by chained
 * calls, and Build takes the index id.
 */
using System.Collections.Generic;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface ISpecificIndexesBuilder
    {
        ISpecificIndexesBuilder TimeStamp(string timeStamp);

        ISpecificIndexesBuilder TimeType(string timeType);

        ISpecificIndexesBuilder Attributes(Dictionary<string, object> attributes);

        SpecificIndexes Build(string indexId);
    }
}
