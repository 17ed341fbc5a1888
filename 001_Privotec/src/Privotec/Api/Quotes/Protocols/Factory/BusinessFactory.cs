/*
 * Supplies parameter objects for business queries behind IBusinessParametersFactory.
 * CreateTradeDateParameters passes the date and the next and prev counts straight to the
 * QueryTradeDateParameters constructor. TradeDateProvider reads Next and Prev from such parameters
 * into its query string.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Factory.sub;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class BusinessFactory : IBusinessParametersFactory
    {
        public IQueryLimitUpperParameters CreateQueryLimitUpperParameter(DateTimeOffset? timeOffset, List<string> filter)
        {
            return null;
        }

        public IQueryNewsConfigParameters CreateQueryNewsConfigParameter(string business, CultureInfo Culture)
        {
            return null;
        }

        public IQueryNewsFlashParameters CreateQueryNewsFlashParameter(string startNewsId, int infoListCount,
            List<string> tabs, CultureInfo Culture, DateTimeOffset? tradeTime)
        {
            return null;
        }

        public IQueryKeyRemindersDetailParameters CreateKeyRemindersDetailParameter(Security security)
        {
            return null;
        }

        public IQueryKeyRemindersIndexParameters CreateKeyRemindersIndexParameter(Security security, int page, int size)
        {
            return null;
        }

        public IQueryVolumeProfileParameters CreateVolumeProfileParameter(Security security, string tradeDate, string tradePeriod,
           int count, int combine)
        {
            return null;
        }

        public IOptionBlockParameters CreateOptionBlockParameters(Security security)
        {
            return null;
        }

        /// <summary>
        /// When only a date is given, next and prev both default to 10, and those two values are
        /// handed to the constructor unchanged.
        /// </summary>
        public IQueryTradeDateParameters CreateTradeDateParameters(DateTime tradeDate, long next = 10, long prev = 10)
        {
            return new DataModel.Params.QueryTradeDateParameters(tradeDate, next, prev);
        }

        public IOrdersLevelParameters CreateOrdersLevelParameters(Security security, int orderSide, string orderLevels, int minOrdersPerLevel = 200, bool allOrders = false)
        {
            return null;
        }

        public ISearchSecuritiesParameters CreateSecuritiesSearchParameters(string keyword, int limit = 20)
        {
            return null;
        }
    }
}
