/*
 * Turns a value range into axis ticks: each call creates its own IntervalsAdjustSplitter, copies
 * any tuning from SplitParam onto it, runs Split, and copies the splitter's bounds, interval,
 * interval count and tick values into a plain AxisScaleResult.
 */
using Privotec.Context;
using Privotec.Util;
using System.Linq;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 坐标轴刻度结果
    /// </summary>
    internal class AxisScaleResult : IAxisScaleResult
    {
        /// <summary>
        /// 坐标轴最小值
        /// </summary>
        public double MinValue { get; set; }

        /// <summary>
        /// 坐标轴最大值
        /// </summary>
        public double MaxValue { get; set; }

        /// <summary>
        /// 坐标轴起始刻度
        /// </summary>
        public double BaseValue { get; set; }

        /// <summary>
        /// 刻度间隔
        /// </summary>
        public double Interval { get; set; }

        public double IntervalCount { get; set; }

        /// <summary>
        /// 刻度值
        /// </summary>
        public double[] TickValues { get; set; }
    }

    /// <summary>
    /// 坐标轴刻度分割
    /// </summary>
    internal class AxisScaleAdapter : Singleton<AxisScaleAdapter>, IAxisScaleAdapter
    {
        public IAxisScaleResult GetAxisScale(double minValue, double maxValue, SplitParam param)
        {
            // A new splitter per call keeps separate calls from sharing split state.
            IntervalsAdjustSplitter itemSplitter = new IntervalsAdjustSplitter();

            // With a null param the splitter keeps its own default factors and interval table.
            if (param != null)
            {
                itemSplitter.PreSplitFactor = param.PreSplitFactor;
                itemSplitter.ExternFactor = param.ExternFactor;
                itemSplitter.IntervalTable = param.IntervalTable;
            }

            itemSplitter.Split(minValue, maxValue);
            // BaseValue is taken from the splitter's MinValue, so the tick base equals the
            // adjusted minimum. TickValues is a fresh array built by ToArray.
            return new AxisScaleResult()
            {
                MinValue = itemSplitter.MinValue,
                MaxValue = itemSplitter.MaxValue,
                Interval = itemSplitter.Interval,
                IntervalCount = itemSplitter.IntervalCount,
                BaseValue = itemSplitter.MinValue,
                TickValues = itemSplitter.Values.ToArray()
            };
        }
    }
}
