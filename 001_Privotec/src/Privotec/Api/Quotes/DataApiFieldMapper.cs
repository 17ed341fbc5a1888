/*
 * Translates between the generic QuoteField set and the DataApiField set using one fixed static
 * table and a reverse table derived from it in the static constructor, so both directions are
 * ready before any method runs. Forward lookups (single, batch and CanMap) read only FieldMapping,
 * while MapToQuoteField and GetMappableDataApiFields read only ReverseMapping. Neither table is
 * changed after type initialization, so adding a pair to FieldMapping makes it available in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Core;
using Privotec.DataModel.Business;

namespace Privotec.Api.Quotes
{
    /// <summary>
    /// DataApi字段与QuoteField的映射工具类
    /// </summary>
    public class DataApiFieldMapper
    {
        /// <summary>
        /// 字段映射表
        /// </summary>
        private static readonly Dictionary<QuoteField, DataApiField> FieldMapping = new Dictionary<QuoteField, DataApiField>
        {
            // 价格类
            { QuoteFields.open, DataApiFields.OpenPrice },
            { QuoteFields.high, DataApiFields.HighPrice },
            { QuoteFields.low, DataApiFields.LowPrice },
            { QuoteFields.close, DataApiFields.ClosePrice },
            
            // 交易类
            { QuoteFields.transaction_volume, DataApiFields.Volume },
            { QuoteFields.transaction_amount, DataApiFields.Turnover },
            { QuoteFields.rise_percentage, DataApiFields.PriceChangeRatio },
            { QuoteFields.turnover_rate, DataApiFields.TurnoverRatio },
            { QuoteFields.real_turnover_rate, DataApiFields.TurnoverRatioReal },
            { QuoteFields.amplitude, DataApiFields.PriceAmplitudeRatio },
            { QuoteFields.volume_ratio, DataApiFields.VolumeRatio },
            { QuoteFields.market_capitalization, DataApiFields.TotalMarketValue },
            { QuoteFields.LTSZ, DataApiFields.FlowMarketValue },
            
            // 涨跌停类
            { QuoteFields.RiseLimitState, DataApiFields.BoardsUpForDays },
            
            // 资金类
            { QuoteFields.DDE_MONEY, DataApiFields.MainNetInflow },
            
            // 涨跌统计类
            { QuoteFields.rise_count, DataApiFields.RiseCount },
            { QuoteFields.fall_count, DataApiFields.FallCount },
            { QuoteFields.rise_limit_count, DataApiFields.LimitUpNum },
            
            // 分红类
            { QuoteFields.PMGXL, DataApiFields.DividendRatio },
            
            // 多日涨幅类
            { QuoteFields.ZHANGDIFU_5D, DataApiFields.PriceChangeRatio5D },
            { QuoteFields.ZHANGDIFU_10D, DataApiFields.PriceChangeRatio10D },
            { QuoteFields.ZHANGDIFU_20D, DataApiFields.PriceChangeRatio20D }
        };

        /// <summary>
        /// 反向映射表（DataApiField -> QuoteField）
        /// </summary>
        private static readonly Dictionary<DataApiField, QuoteField> ReverseMapping;

        /// <summary>
        /// 静态构造函数，初始化反向映射表
        /// </summary>
        static DataApiFieldMapper()
        {
            ReverseMapping = new Dictionary<DataApiField, QuoteField>();
            // The reverse table is built by walking FieldMapping. When two keys share one value,
            // the key enumerated first is kept and later ones are skipped rather than overwriting
            // it, so the reverse table can hold fewer entries than FieldMapping.
            foreach (var kvp in FieldMapping)
            {
                // 处理一对多映射：如果多个QuoteField映射到同一个DataApiField，优先保留第一个
                if (!ReverseMapping.ContainsKey(kvp.Value))
                {
                    ReverseMapping[kvp.Value] = kvp.Key;
                }
            }
        }

        /// <summary>
        /// 将QuoteField映射到DataApiField
        /// </summary>
        /// <param name="quoteField">量化字段</param>
        /// <returns>对应的DataApi字段，如果没有映射则返回null</returns>
        public static DataApiField MapToDataApiField(QuoteField quoteField)
        {
            // 优先检查是否已经是DataApiField类型
            if (quoteField is DataApiField dataApiField)
                return dataApiField;

            // 检查映射表
            if (FieldMapping.TryGetValue(quoteField, out var mappedField))
                return mappedField;

            // Reached only when the field is neither already a DataApiField nor a key of
            // FieldMapping. MapToDataApiFields treats this null as "no equivalent" and drops the
            // field.
            return null; // 无映射关系
        }

        /// <summary>
        /// 将DataApiField映射到通用QuoteField
        /// </summary>
        /// <param name="dataApiField">DataApi字段</param>
        /// <returns>对应的QuoteField，如果没有映射则返回原字段</returns>
        public static QuoteField MapToQuoteField(DataApiField dataApiField)
        {
            // A key of ReverseMapping comes back as its generic QuoteField; for example,
            // DataApiFields.ClosePrice returns QuoteFields.close.
            if (ReverseMapping.TryGetValue(dataApiField, out var mappedField))
                return mappedField;
                
            // An unmapped DataApiField is returned unchanged as a QuoteField, so a non-null
            // argument never yields null.
            return dataApiField; // 没有映射关系时返回原字段
        }

        /// <summary>
        /// 批量映射QuoteField到DataApiField
        /// </summary>
        /// <param name="quoteFields">量化字段列表</param>
        /// <returns>DataApi字段列表</returns>
        public static List<DataApiField> MapToDataApiFields(IEnumerable<QuoteField> quoteFields)
        {
            var result = new List<DataApiField>();
            
            // Keeps first-seen order and drops both unmapped fields and duplicates. For example,
            // open, close, open and a field with no mapping give OpenPrice then ClosePrice. The
            // Contains check scans the result list, so the cost grows with the square of the input
            // size.
            foreach (var field in quoteFields)
            {
                var dataApiField = MapToDataApiField(field);
                if (dataApiField != null && !result.Contains(dataApiField))
                {
                    result.Add(dataApiField);
                }
            }
            
            return result;
        }

        /// <summary>
        /// 检查是否存在映射关系
        /// </summary>
        /// <param name="quoteField">量化字段</param>
        /// <returns>是否存在映射</returns>
        public static bool CanMap(QuoteField quoteField)
        {
            // Checks only the table. A DataApiField passed in, which MapToDataApiField would
            // return as itself, reports false here unless it is also a key.
            return FieldMapping.ContainsKey(quoteField);
        }

        /// <summary>
        /// 获取所有可映射的QuoteField
        /// </summary>
        /// <returns>可映射的QuoteField列表</returns>
        public static IEnumerable<QuoteField> GetMappableQuoteFields()
        {
            // Returns the dictionary's key view rather than a copy; the table is never modified
            // after initialization, so the view does not change.
            return FieldMapping.Keys;
        }

        /// <summary>
        /// 获取所有可映射的DataApiField
        /// </summary>
        /// <returns>可映射的DataApiField列表</returns>
        public static IEnumerable<DataApiField> GetMappableDataApiFields()
        {
            // Lists the DataApiFields that can be mapped back. If FieldMapping has duplicate
            // values, this has fewer entries than GetMappableQuoteFields.
            return ReverseMapping.Keys;
        }
    }
}
