/*
 * Carries a filter list and an optional date as limit-upper query parameters.
 */
using System;
using System.Collections.Generic;
using Privotec.Util;

namespace PrefabComponent.Business
{
    public class QueryLimitUpperParam : Privotec.Core.Interfaces.DataAccess.Business.IQueryLimitUpperParameters
    {
        public List<string> Filter { get; set; }

        /// <summary>
        /// Defaults to construction time; null stays allowed.
        /// </summary>
        public DateTimeOffset? Date { get; set; } = DateTimeOffset.Now;
    }
}
