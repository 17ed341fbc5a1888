/*
 * Implements ISelfStockManager with fixed results: CheckSort ignores its list and returns null,
 * Query returns a new empty list, and SortType is only stored.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Datas;
using Privotec.Util;

namespace Privotec.Context.Misc
{
    class SelfStockManager : Singleton<SelfStockManager>, ISelfStockManager
    {
        public SelfStockSortType SortType { get; set; }

        public List<Security> CheckSort(List<Security> list)
        {
            return null;
        }

        public List<Security> Query()
        {
            return new();
        }
    }
}
