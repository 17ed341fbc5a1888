/*
 * Turns a page size and a page start into SpecificPageInfo strings, or returns no page info when
 * paging was not requested.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System;

namespace Privotec.Api.Quotes.Protocols
{
    class SpecificPageInfoBuilder : ISpecificPageInfoBuilder
    {
        string _pageSize;
        string _pageBegin;
        public ISpecificPageInfoBuilder PageSize(Int32 pageSize)
        {
            // Stored as decimal text; for example, 20 becomes "20".
            _pageSize = pageSize.ToString();
            return this;

        }
        public ISpecificPageInfoBuilder PageBegin(Int32 pageBegin)
        {
            _pageBegin = pageBegin.ToString();
            return this;

        }

        public SpecificPageInfo Build()
        {
            // Only the page size decides the result. PageSize(20) alone builds PageSize "20" with
            // PageBegin null, while PageBegin alone gives null.
            if (!String.IsNullOrEmpty(_pageSize) && !String.IsNullOrEmpty(_pageSize))
            {
                return new SpecificPageInfo
                {
                    PageSize = _pageSize,
                    PageBegin = _pageBegin
                };
            }
            return null;
        }
    }
}
