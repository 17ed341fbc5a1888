/*
 * Typed models for the workflow service's JSON replies, mapped by JsonPropertyName. A reply wraps
 * a status and a result list, and each result holds a symbol plus a Content string that is itself
 * JSON. DataParsingService deserializes that string a second time into either Workflow18204Content
 * or Workflow16531Content, so both levels must match the service's field names exactly.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace StateOwnedReform.Models
{
    #region YAPI工作流响应模型

    /// <summary>
    /// YAPI工作流响应基础结构
    /// </summary>
    public class YapiWorkflowResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("status_msg")]
        public string StatusMessage { get; set; }

        [JsonPropertyName("data")]
        public YapiWorkflowData Data { get; set; }
    }

    public class YapiWorkflowData
    {
        [JsonPropertyName("result_list")]
        public WorkflowResult[] ResultList { get; set; }
    }

    /// <summary>
    /// 工作流执行结果 - YAPI直接返回的结构
    /// </summary>
    public class WorkflowResult
    {
        [JsonPropertyName("symbol")]
        public string Symbol { get; set; } // 企业ID

        /// <summary>
        /// Holds raw JSON text, not an object. DataParsingService parses it separately for every
        /// result, and a result whose text fails to deserialize is skipped or logged there.
        /// </summary>
        [JsonPropertyName("content")]
        public string Content { get; set; } // JSON格式的工作流结果

        [JsonPropertyName("ctime")]
        public string CreateTime { get; set; }

        [JsonPropertyName("mtime")]
        public string ModifyTime { get; set; }
    }

    /// <summary>
    /// 工作流18204 - 国资改革企业基础信息数据
    /// </summary>
    public class Workflow18204Content
    {
        [JsonPropertyName("companyname")]
        public string CompanyName { get; set; }

        [JsonPropertyName("newscompanyname")]
        public string NewsCompanyName { get; set; }

        [JsonPropertyName("corebusinesssegment")]
        public string CoreBusinessSegment { get; set; }

        [JsonPropertyName("actualcontroller")]
        public string ActualController { get; set; }

        /// <summary>
        /// ConvertHotCompanyFlag compares this with the exact string "热门公司". An empty value, null
        /// or any other text means not hot.
        /// </summary>
        [JsonPropertyName("hotcompany")]
        public string HotCompany { get; set; }

        [JsonPropertyName("maevent")]
        public MergerAcquisitionEventData[] MaEvent { get; set; }
    }

    /// <summary>
    /// 并购事件数据 - 扩展字段用于时间线显示
    /// </summary>
    public class MergerAcquisitionEventData
    {
        [JsonPropertyName("eventname")]
        public string EventName { get; set; }

        /// <summary>
        /// Kept as a string. ParseMergerEvents drops any event whose time DateTime.TryParse cannot
        /// read.
        /// </summary>
        [JsonPropertyName("eventtime")]
        public string EventTime { get; set; }

        [JsonPropertyName("eventcontent")]
        public string EventContent { get; set; }

        [JsonPropertyName("eventprogress")]
        public string EventProgress { get; set; }
    }

    /// <summary>
    /// 工作流16531 - 概念板块、东财AP
    /// </summary>
    public class Workflow16531Content
    {
        [JsonPropertyName("companyname")]
        public string CompanyName { get; set; }

        /// <summary>
        /// ParseWorkflow16531Data removes concepts with no name and related stocks missing a market
        /// id, name or code before exposing this list.
        /// </summary>
        [JsonPropertyName("conceptclassification")]
        public List<ConceptClassificationData> ConceptClassification { get; set; }
    }
    #endregion
}
