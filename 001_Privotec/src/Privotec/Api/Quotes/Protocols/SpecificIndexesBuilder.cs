/*
 * Gathers an optional time stamp, time type and attribute dictionary and, on Build, combines them
 * with a required index id into a SpecificIndexes.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols
{
    class SpecificIndexesBuilder : ISpecificIndexesBuilder
    {
        string _indexId;
        Dictionary<string, Object> _attributes { get; set; }

        string _timeType;
        string _timeStamp;
        public ISpecificIndexesBuilder TimeStamp(string timeStamp)
        {
            // Each setter replaces its earlier value and accepts null.
            _timeStamp = timeStamp;
            return this;

        }
        public ISpecificIndexesBuilder TimeType(string timeType)
        {
            _timeType = timeType;
            return this;

        }
        public ISpecificIndexesBuilder Attributes(Dictionary<string, object> attributes)
        {
            _attributes = attributes;
            return this;

        }

        public SpecificIndexes Build(string indexId)
        {
            // Only the index id is checked; the time type, time stamp and attributes pass through
            // as null when never set.
            if (String.IsNullOrEmpty(indexId)) throw new InvalidOperationException("indexId must be set.");
            return new SpecificIndexes
            {
                IndexId = indexId,
                TimeType = _timeType,
                TimeStamp = _timeStamp,
                Attribute = _attributes,
            };
        }

    }
}
