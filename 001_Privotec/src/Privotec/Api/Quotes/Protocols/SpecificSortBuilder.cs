/*
 * Collects sort entries, each an index plus a sort type, in the order they are added.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols
{
    class SpecificSortBuilder : ISpecificSortBuilder
    {
        List<SpecificSort> _specificSorts;

        public ISpecificSortBuilder AddSpecificSort(Int32 idx, string type)
        {

            // The list is created on first add, so Build returns null when nothing was added.
            if (_specificSorts == null)
                _specificSorts = new List<SpecificSort>();
            
            _specificSorts.Add(new SpecificSort
            {
                Idx = idx,
                Type = type,
            }); ;

            return this;
        }

        public List<SpecificSort> Build()
        {
            // Returns the builder's own list, so entries added after Build also appear in it.
            return _specificSorts;
        }
    }
}
