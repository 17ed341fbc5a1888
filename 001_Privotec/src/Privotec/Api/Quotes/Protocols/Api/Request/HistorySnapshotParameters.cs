/*
 * Carries the inputs of a history snapshot query: one snapshot date, the securities and quote
 * fields to fetch, and a source id. The constructor only stores its arguments.
 * HistorySnapshotExtenstion.QueryHistorySnapshotAsync later rejects null or empty Securities or
 * Fields and sends SourceId as the Source-Id header.
 */
#region Using Directives

using System;
using System.Collections.Generic;



using Privotec.Core.Interfaces.Model;
using Privotec.Core;
using Privotec.Serialization;
// USING-ADD POINT

#endregion

namespace Privotec.Api.Quotes.Protocols.Api.Request
{
    #region Classes

    /// <summary>
    /// 历史快照数据请求参数类.
    /// </summary>
    /// <seealso cref="Privotec.Core.Interfaces.Model.IHistorySnapshotParameters" />
    internal class HistorySnapshotParameters : IHistorySnapshotParameters
    {
        #region Private Members

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="HistorySnapshotParameters" /> class.
        /// </summary>
        /// <param name="snapshotDate">日期.</param>
        /// <param name="securities">证券集合.</param>
        /// <param name="field">字段集合.</param>
        /// <param name="sourceId">来源编码.</param>
        internal HistorySnapshotParameters(DateTime snapshotDate, IReadOnlyCollection<Security> securities, IReadOnlyCollection<QuoteField> field, string sourceId)
        {
            Securities = securities;
            Fields = field;
            SnapshotDate = snapshotDate;
            SourceId = sourceId;
        }
        #endregion



        #region Public Properties
        /// <summary>
        /// Each requested index carries this date as a Unix timestamp with the DAY_1 time type. The
        /// setters are public, so a query reads whatever values are set when it runs.
        /// </summary>
        public DateTime SnapshotDate { get; set; }
        public string SourceId { get; set; }
        public IReadOnlyCollection<Security> Securities { get; set; }
        public IReadOnlyCollection<QuoteField> Fields { get; set; }
        #endregion



        #region Other Methods

        #endregion
    }
    #endregion

}
