/*
 * Data shapes with no behaviour: ChartDataApiResponse wraps a Code, a Message and a list of
 * per-day ChartDataItem counts and ratios, while DateResponse wraps a code, a message and one
 * DateItem holding four strings.
 */
namespace PrefabComponent.Model
{
    using System.Collections.Generic;

    public class ChartDataApiResponse
    {
        public int Code { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Starts as an empty list, so a freshly built response can be iterated without a null
        /// check unless something assigns null to it.
        /// </summary>
        public List<ChartDataItem> Data { get; set; } = new List<ChartDataItem>();
    }

    public class ChartDataItem
    {
        /// <summary>
        /// Kept as a string; nothing here parses it into a DateTime.
        /// </summary>
        public string Date { get; set; }
        public int LimitUp { get; set; }
        public int LimitDown { get; set; }
        public int Open { get; set; }
        public double CloseRatio { get; set; }
        public int FlatPlate { get; set; }
        public int Continuous { get; set; }
        public int MaxContinuous { get; set; }
        public double SseGains { get; set; }
        public double YesterdayGains { get; set; }
    }

    public class DateItem
    {
        /// <summary>
        /// 市场情绪
        /// </summary>
        public string marketStatistic { get; set; }

        /// <summary>
        /// 历史行情
        /// </summary>
        public string historyInterval { get; set; }

        /// <summary>
        /// 市场事件
        /// </summary>
        public string marketEvent { get; set; }

        /// <summary>
        /// 连板天梯
        /// </summary>
        public string continuous { get; set; }
    }

    public class DateResponse
    {
        /// <summary>
        /// Here code is a string, unlike the int Code of ChartDataApiResponse.
        /// </summary>
        public string code { get; set; }

        public string message { get; set; }

        public DateItem data { get; set; }
    }
}
