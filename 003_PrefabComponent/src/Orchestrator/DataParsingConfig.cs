/*
 * Configuration data only: a list of per-field descriptions, each tying a data item id to a quote
 * field, a value type and a source, plus an error-logging switch.
 */
using System;
using System.Collections.Generic;
using Privotec.Core;
using PrefabComponent.AIStock.LimitUpLadder.Models.Entities;

namespace PrefabComponent.Orchestrator
{
    public class DataFieldConfig
    {
        public string DataItemId { get; set; }
        public QuoteField Field { get; set; }
        public Type DataType { get; set; }
        public DataSource Source { get; set; }
    }

    // 定义解析配置类
    public class DataParsingConfig
    {
        /// <summary>
        /// Starts empty, not null, so callers can add entries without creating the list first.
        /// </summary>
        public List<DataFieldConfig> FieldConfigs { get; set; } = new List<DataFieldConfig>();
        public bool ShouldLogErrors { get; set; } = true;
    }

}
