/*
 * Decides whether a quote field, given by its ID text, passes for a security. The six fields in
 * the static list pass only for Shanghai/Shenzhen A-share markets, and every other ID passes.
 */
using Privotec.Core;
using Privotec.Core.DataModel;
using Privotec.DataModel;
using Privotec.DataModel.Business;
using System.Collections.Generic;

namespace PrefabComponent.Business
{
    /// <summary>
    /// 沪深A状态过滤
    /// </summary>
    public static class SHszaFilter
    {
        /// <summary>
        /// 行情详情字段集合
        /// </summary>
        private static readonly List<QuoteField> Fields = new List<QuoteField>() {
            QuoteFields.industry,
            QuoteFields.JJZF,
            QuoteFields.net_assets_per_share,
            QuoteFields.ZPJJL,
            QuoteFields.AfterMoney,
            QuoteFields.AfterVolume
        };

        /// <summary>
        /// 方法过滤
        /// </summary>
        /// <param name="id"></param>
        /// <param name="security"></param>
        /// <returns></returns>
        public static bool Filter(string id, Security security)
        {
            // An id that no field's FieldID text matches, including null, makes ff false.
            bool ff = Fields.Exists(f => f.FieldID.ToString() == id);
            // Because && binds before ||, an unlisted id returns true for any market, and a listed
            // id returns true only for A-share.
            return security.Market.IsOneOfShanghaiShenzhenStockA() && ff || !ff;
        }
    }
}
