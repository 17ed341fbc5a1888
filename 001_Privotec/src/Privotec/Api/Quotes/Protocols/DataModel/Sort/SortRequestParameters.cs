/*
 * A property bag for a sort quote request; only Exclude carries logic, through a SortRage that
 * collects securities and blocks in one list.
 */
#region Using Directives

using Privotec.Api.Quotes.Protocols.Api;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Model;
using Privotec.Serialization;
using System.Collections.Generic;

// USING-ADD POINT

#endregion

namespace Privotec.Api.Quotes.Protocols.DataModel.Sort
{
    #region Classes
    internal class SortRequestParameters : ISortQuoteParmeters, ISerializer
    {
        /// <summary>
        /// Exclude is get-only and created with the instance, so entries are added through AddInfo
        /// rather than by replacing it.
        /// </summary>
        public ISortRange Exclude { get; } = new SortRage();

        public IReadOnlyCollection<Security> Securities { get; set; }

        public QuoteField SortField { get; set; }

        public SortOrder SortDirect { get; set; }

        public Block BlockID { get; set; }

        public IList<ISerializer> Appends { get; set; }

        public Security LinkCode { get; set; }

        public string TradeClass { get; set; }

        public int SortBegin { get; set; }

        public int SortCount { get; set; }
    }

    internal class SortRage : ISortRange
    {
        /// <summary>
        /// Infos exposes the backing list itself as read-only. Entries added later therefore show
        /// through an Infos obtained earlier, with securities and blocks mixed as plain objects in
        /// insertion order.
        /// </summary>
        public IReadOnlyList<object> Infos => _infos;

        List<object> _infos { get; set; } = new List<object>();

        public void AddInfo(IEnumerable<Security> securities)
        {
            _infos.AddRange(securities);

        }
        public void AddInfo(Block block)
        {
            _infos.Add(block);
        }
    }
    #endregion

}
