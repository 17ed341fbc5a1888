using System;
using System.Collections.Generic;
using System.Globalization;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces.Factory.sub
{
    public interface IBusinessParametersFactory
    {
        IQueryLimitUpperParameters CreateQueryLimitUpperParameter(DateTimeOffset? timeOffset, List<string> filter);

        IQueryNewsConfigParameters CreateQueryNewsConfigParameter(string business, CultureInfo Culture);

        IQueryNewsFlashParameters CreateQueryNewsFlashParameter(string startNewsId, int infoListCount, List<string> tabs, CultureInfo Culture, DateTimeOffset? tradeTime);

        IQueryKeyRemindersDetailParameters CreateKeyRemindersDetailParameter(Security security);

        IQueryKeyRemindersIndexParameters CreateKeyRemindersIndexParameter(Security security, int page, int size);

        IQueryVolumeProfileParameters CreateVolumeProfileParameter(Security security, string tradeDate, string tradePeriod, int count, int combine);

        IOptionBlockParameters CreateOptionBlockParameters(Security security);

        IQueryTradeDateParameters CreateTradeDateParameters(DateTime tradeDate, long next = 10, long prev = 10);

        IOrdersLevelParameters CreateOrdersLevelParameters(Security security, int orderSide, string orderLevels, int minOrdersPerLevel = 200, bool allOrders = false);

        ISearchSecuritiesParameters CreateSecuritiesSearchParameters(string keyword, int limit = 20);
    }
}
