/*
 * Holds the settings for a news flash query: business type, tabs, starting news id, culture, list
 * size and trade time, with defaults for most of them.
 */
using Privotec.Core.Interfaces.DataAccess.Business;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PrefabComponent.Business
{
    internal class NewsFlashParameters : IQueryNewsFlashParameters
    {
        #region Property
        public string BusinessType { get; set; } = "";

        public IReadOnlyCollection<string> Tabs { get; set; }

        public string StartNewsId { get; set; }

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        public int InfoListCount { get; set; } = 10;

        /// <summary>
        /// Nullable. It defaults to one day before the moment the object is created.
        /// </summary>
        public DateTimeOffset? TradeTime { get; set; } = DateTimeOffset.Now.AddDays(-1);
        #endregion
    }
}
