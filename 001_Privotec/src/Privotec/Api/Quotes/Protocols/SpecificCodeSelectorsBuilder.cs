/*
 * Accumulates include, exclude and intersection code filters and hands them to
 * SpecificCodeSelectors on Build. Each list is created lazily, and every call appends one
 * SpecificCodeFilter, so repeated calls of the same kind add separate filters rather than merging
 * codes. The Security overloads and the block helpers all end in the typed string form, writing
 * each code as market id, colon, code.
 */
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privotec.Api.Quotes.Protocols
{
    class SpecificCodeSelectorsBuilder : ISpecificCodeSelectorsBuilder
    {
        /// <summary>
        /// Each list stays null until its first call, so Build passes null for any category never
        /// used.
        /// </summary>
        List<SpecificCodeFilter> _include;
        List<SpecificCodeFilter> _exclude;
        List<SpecificCodeFilter> _intersection;
        public ISpecificCodeSelectorsBuilder IncludeCodes(string codeType, List<string> codes)
        {
            if (_include == null) _include = new List<SpecificCodeFilter>();

            // The caller's list is stored as Values without validation; a null or empty list is
            // accepted as given.
            _include.Add(new SpecificCodeFilter
            {
                Type = codeType,
                Values = codes,
            });

            return this;

        }

        public ISpecificCodeSelectorsBuilder ExcludeCodes(string codeType, List<string> codes)
        {
            if (_exclude == null) _exclude = new List<SpecificCodeFilter>();

            _exclude.Add(new SpecificCodeFilter
            {
                Type = codeType,
                Values = codes,
            });

            return this;

        }

        public ISpecificCodeSelectorsBuilder IntersectionCodes(string codeType, List<string> codes)
        {
            if (_intersection == null) _intersection = new List<SpecificCodeFilter>();

            _intersection.Add(new SpecificCodeFilter
            {
                Type = codeType,
                Values = codes,
            });

            return this;

        }

        public ISpecificCodeSelectorsBuilder IncludeCodes(List<Security> codes)
        {
            if (_include == null) _include = new List<SpecificCodeFilter>();

            // Each security becomes market id, colon, code under the type "stock_code"; a null
            // list makes Select throw ArgumentNullException.
            _include.Add(new SpecificCodeFilter
            {
                Type = "stock_code",
                Values = codes.Select(it => $"{it.Market.OldIdOrNewMarket}:{it.Code}").ToList(),
            });

            return this;

        }

        public ISpecificCodeSelectorsBuilder ExcludeCodes(List<Security> codes)
        {
            if (_exclude == null) _exclude = new List<SpecificCodeFilter>();

            // Same conversion as the Security overload of IncludeCodes, but into the exclude list.
            _exclude.Add(new SpecificCodeFilter
            {
                Type = "stock_code",
                Values = codes.Select(it => $"{it.Market.OldIdOrNewMarket}:{it.Code}").ToList(),
            });

            return this;

        }

        public ISpecificCodeSelectorsBuilder IntersectionCodes(List<Security> codes)
        {
            if (_intersection == null) _intersection = new List<SpecificCodeFilter>();

            // Same conversion again, into the intersection list.
            _intersection.Add(new SpecificCodeFilter
            {
                Type = "stock_code",
                Values = codes.Select(it => $"{it.Market.OldIdOrNewMarket}:{it.Code}").ToList(),
            });

            return this;

        }

        public SpecificCodeSelectors Build()
        {


            // Performs no check; an empty builder yields selectors whose three categories are all
            // null.
            return new SpecificCodeSelectors
            {
                Include = _include,
                Exclude = _exclude,
                Intersection = _intersection,
            };
        }

        public ISpecificCodeSelectorsBuilder IncludeBlock(Block block)
        {
            // Writes the block id in uppercase hexadecimal under the type "block_code"; for
            // example, 255 becomes "FF".
            return IncludeCodes("block_code", new List<String>() { block.id.ToString("X") });
        }

        public ISpecificCodeSelectorsBuilder IncludeBlockCode(Security blockCode)
        {
            // Adds one filter of type "hq_block_code" holding the block security as market id,
            // colon, code.
            return IncludeCodes("hq_block_code", new List<String>() { $"{blockCode.Market.OldIdOrNewMarket}:{blockCode.Code}" });
        }
    }
}
