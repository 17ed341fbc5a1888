/*
 * Collects security codes and index descriptors through chained calls and turns them into an
 * IntervalIndex. Build needs at least one code; index descriptors are optional.
 */
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols
{
    class IntervalIndexBuilder : IIntervalIndexBuilder
    {

        /// <summary>
        /// Codes are stored as strings of the form market id, colon, code, built from
        /// Market.OldIdOrNewMarket and Security.Code.
        /// </summary>
        List<string> _codes = new List<string>();
        List<IntervalIndexinfo> _indexInfos;


        public IIntervalIndexBuilder AddIntervalSecuritys(IList<Security> securities)
        {
            if (securities != null)
            {
                // Null or bad securities are skipped without error, so the call can add fewer
                // codes than it was given.
                foreach (var security in securities)
                    if (!Security.IsNullOrBad(security))
                        _codes.Add($"{security.Market.OldIdOrNewMarket}:{security.Code}");
            }

            return this;
        }
        public IIntervalIndexBuilder AddIntervalCodes(IList<string> codes)
        {
            if (codes != null)
                _codes.AddRange(codes);
            return this;
        }
        public IIntervalIndexBuilder AddIntervalSecurity(Security security)
        {
            if (!Security.IsNullOrBad(security))
                _codes.Add($"{security.Market.OldIdOrNewMarket}:{security.Code}"); ;
            return this;

        }
        public IIntervalIndexBuilder AddIntervalCode(string code)
        {
            if (!String.IsNullOrEmpty(code))
                _codes.Add(code);
            return this;
        }
        public IIntervalIndexBuilder AddIntervalIndexinfo(string index_id, Dictionary<string, object> attributes = null)
        {



            // The list is created on first use. IndexInfos is null in the built index when no
            // descriptor was added, and the attributes may be null too.
            if (_indexInfos == null)
                _indexInfos = new List<IntervalIndexinfo>();

            _indexInfos.Add(new IntervalIndexinfo
            {
                IndexId = index_id,

                Attributes = attributes
            });


            return this;
        }
        public IntervalIndex Build()
        {
            // Throws InvalidOperationException when no code was added, including when every added
            // security was null or bad.
            if (_codes.Count == 0) throw new InvalidOperationException("Codes must be set.");
            return new IntervalIndex
            {
                Codes = _codes,
                IndexInfos = _indexInfos,
            };
        }

    }
}
