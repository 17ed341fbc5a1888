/*
 * Computes a chart's y-axis range and tick step from the data bounds and the display height, and
 * formats tick and bar values. The mode flags must be set first, because the LowerBound and
 * UpperBound setters read IsFullRangeOccupied when they store a value. After that,
 * CalcAxis(height) fills MinAxixValue, MaxAxixValue and Interval. FormatYScale, FormatColumnValue
 * and GetDecimalCount read the results of the last CalcAxis. Large numbers are divided by 1E4 or
 * 1E8 and get a language-resolved suffix.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrefabComponent.Business
{
    public class YAxisScaleRule
    {
        private double _lowerBound;
        private double _upperBound;

        /// <summary>
        /// 占满全区间
        /// </summary>
        public bool IsFullRangeOccupied { get; set; }

        /// <summary>
        /// 对称
        /// </summary>
        public bool IsSymmetry { get; set; }

        /// <summary>
        /// 预留系数
        /// </summary>
        public double ReservationFactor { get; set; } = 1.05;

        /// <summary>
        /// 收缩系统
        /// </summary>
        public double ContractionFactor { get; set; } = 0.95;

        /// <summary>
        /// 预设刻度数
        /// </summary>
        public int PreSplitFactor { get; set; } = 5;

        /// <summary>
        /// 整数刻度表
        /// </summary>
        public List<double> IntegerReferenceTable { get; set; } = new List<double>()
        {
            1,2,5,10
        };

        /// <summary>
        /// 最小展示高度
        /// </summary>
        public double MinH { get; set; } = 24;

        /// <summary>
        /// 间隔值
        /// </summary>
        public double Interval { get; private set; } = 0.001;        

        /// <summary>
        /// 当前值域下界
        /// </summary>
        public double LowerBound
        {
            get
            {
                // In full-range mode the stored value is returned as is. Otherwise symmetry
                // mirrors the larger magnitude, so stored bounds of -3 and 5 read back as -5 and
                // 5.
                if (IsFullRangeOccupied) return _lowerBound;
                if(IsSymmetry)
                {
                    return -1 * System.Math.Max(System.Math.Abs(_lowerBound), _upperBound);
                }
                return _lowerBound;
            }
            set
            {
                // With the default factors, full-range mode pulls a positive low bound down 5% and
                // pushes a negative one 5% further out, so 100 becomes 95 and -100 becomes -105.
                // In the other mode the low bound is padded and clamped to at most 0, so 30
                // becomes 0 and the axis always includes zero.
                if(IsFullRangeOccupied) _lowerBound = value>=0 ? ContractionFactor* value : ReservationFactor * value;
                else _lowerBound = System.Math.Min(0, ReservationFactor * value);
            }
        }

        /// <summary>
        /// 当前值域上界
        /// </summary>
        public double UpperBound
        {
            get
            {
                if (IsFullRangeOccupied) return _upperBound;
                if (IsSymmetry)
                {
                    return System.Math.Max(System.Math.Abs(_lowerBound), _upperBound);
                }
                return _upperBound;
            }
            set
            {
                // With the default factors, full-range mode turns 200 into 210 and -100 into -95.
                // In the other mode the stored value is max(0, 1.05 × value), so -20 becomes 0.
                if (IsFullRangeOccupied) _upperBound = value >= 0 ? ReservationFactor * value : ContractionFactor * value;
                else _upperBound = System.Math.Max(0, ReservationFactor * value);
            }
        }

        /// <summary>
        /// 最大坐标值
        /// </summary>
        public double MaxAxixValue { get; private set; }

        /// <summary>
        /// 最小坐标值
        /// </summary>
        public double MinAxixValue { get; private set; }

        /// <summary>
        /// 坐标轴间隔规则
        /// </summary>
        public YAxisScaleRuleType RuleType { get; set; } = YAxisScaleRuleType.Asymmetric;

        /// <summary>
        /// 刻度计算
        /// </summary>
        /// <param name="height">实际显示高度</param>
        public void CalcAxis(double height)
        {
            // An invalid or empty range sets all three outputs to zero. In the mode that is not
            // full-range, all-zero data ends up here, because both setters clamp to 0.
            if (double.IsNaN(LowerBound) || double.IsNaN(UpperBound) || LowerBound >= UpperBound)
            {
                MinAxixValue = MaxAxixValue = Interval = 0;
                return;
            }
            if(IsFullRangeOccupied)
            {
                // For example, bounds 95 and 210 give 115 / 5 = 23 as the first-guess step.
                var initialInterval = (UpperBound - LowerBound) / PreSplitFactor;
                //整数倍数
                var val = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(System.Math.Abs(initialInterval))));
                var initialIntervalScale = initialInterval / val;
                //最接近基准刻度的间隔
                var interval = IntegerReferenceTable.LastOrDefault(i => i <= initialIntervalScale) * val;
                // A mantissa below every table entry yields 0, and a step of 1 is used instead.
                if (interval == 0) interval = 1;
                // Snaps the axis outward to whole steps, so 95 and 210 become 80 and 220, which is
                // 7 splits.
                MinAxixValue = System.Math.Floor(LowerBound / interval) * interval;
                MaxAxixValue = System.Math.Ceiling(UpperBound / interval) * interval;

                int splitCount = (int)System.Math.Ceiling((MaxAxixValue - MinAxixValue) / interval);
                if (splitCount > 0 && height > 0)
                {
                    double IntervalH = height / splitCount;
                    int factor = 1;
                    // Merges whole multiples of the step until one label gap is at least MinH
                    // pixels or covers every split. For example, 7 splits over height 100 gives
                    // 14.3 pixels each, so factor 2 gives 28.6 pixels and Interval 40.
                    while(factor*IntervalH < MinH && factor < splitCount)
                    {
                        factor++;
                    }
                    Interval = factor * interval;
                }
                else Interval = interval;
            }
            else
            {
                // For example, bounds 0 and 105 give a span of 105, a first guess of 21, and a
                // table step of 20.
                var LowerBoundAbs = System.Math.Abs(LowerBound - UpperBound);
                var initialInterval = LowerBoundAbs / PreSplitFactor;
                var val = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(System.Math.Abs(initialInterval))));
                var initialIntervalScale = initialInterval / val;
                //最接近基准刻度的间隔
                var interval = IntegerReferenceTable.LastOrDefault(i => i <= initialIntervalScale) * val;
                // The steps above and below zero are counted separately, so 105 needs 6 steps up
                // and 0 needs none down, giving 6 in total.
                var UpCounts = (int)System.Math.Ceiling(UpperBound / interval);
                var LowCounts = (int)System.Math.Ceiling(System.Math.Abs(LowerBound) / interval);
                var DownCounts = UpCounts + LowCounts;
                MaxAxixValue = System.Math.Ceiling(UpperBound / interval) * interval;
                MinAxixValue = -1 * System.Math.Ceiling(System.Math.Abs(LowerBound) / interval) * interval;
                // Thins the labels so about height / MinH of them fit. With 6 steps and height
                // 100, ceil(0.24 × 6) = 2, so Interval is 40. At a height of MinH or below, the
                // whole span becomes one interval, for example 6 × 20 = 120.
                Interval = System.Math.Ceiling(MinH / System.Math.Max(MinH,height) * DownCounts) * interval;
            }
        }

        /// <summary>
        /// A "0." pattern followed by many optional digits prints a double in fixed notation with
        /// no exponent, which lets GetDecimalCount count the digits after the point.
        /// </summary>
        private readonly string DOUBLE_FIXED_FROMAT = "0." + new string('#', 339);

        /// <summary>
        ///  坐标值颗粒度格式化
        /// </summary>
        /// <returns></returns>
        public string FormatYScale(double scaleValue)
        {
            if (double.IsNaN(scaleValue)) return string.Empty;
            if (scaleValue.Equals(0)) return "0";
            // The unit is chosen from the axis extent, not from the tick, so every tick shares one
            // suffix. For example, a maximum of 250000 divides each tick by 1E4.
            var val = System.Math.Max(MaxAxixValue, System.Math.Abs(MinAxixValue));
            string postfix = "";
            double divisor = 1;            
            if (val >= 1E8)
            {
                postfix = Privotec.UI.Theme.Languages.GetCurrentLanguageText("亿");
                divisor = 1E8;
            }
            else if(val>=1E4)
            {
                postfix = Privotec.UI.Theme.Languages.GetCurrentLanguageText("万");
                divisor = 1E4;
            }
            // A step of at least one unit prints whole numbers, and a smaller step keeps one
            // decimal. For example, Interval 5000 with divisor 1E4 prints 15000 as "1.5". A step
            // below 1 uses the interval's own decimal places instead.
            var format = Interval < divisor ? "0.#" : "F0";
            if (Interval < 1) format = GetDecimalCount();
            string formatResult = (scaleValue / divisor).ToString(format);
            return formatResult + postfix;
        }

        public string GetDecimalCount()
        {
            var interval = Interval.ToString(DOUBLE_FIXED_FROMAT);
            int index = interval.IndexOf('.');
            if (index != -1)
            {
                // For example, Interval 0.05 prints as "0.05", with the point at index 1 and a
                // length of 4, so the pattern is "0.###". That is one more optional place than the
                // interval has, and trailing zeros are not shown.
                return "0." + new string('#', interval.Length - index);
            }
            // A whole-number interval has no decimal point, so no decimals are shown.
            return "F0";
        }

        /// <summary>
        /// 格式化柱子内的数字
        /// </summary>
        /// <returns></returns>
        public string FormatColumnValue(double columnValue, string format = "")
        {
            if (double.IsNaN(columnValue)) return "--";
            var absValue = System.Math.Abs(columnValue);
            

            string postfix = "";
            double divisor = 1;
            // Unlike FormatYScale, the unit here follows each value's own magnitude. A bar of
            // 25000 prints as 2.5 with the 1E4 suffix, while 900 stays unscaled.
            if (absValue >= 1E8)
            {
                postfix = Privotec.UI.Theme.Languages.GetCurrentLanguageText("亿");
                divisor = 1E8;
            }
            else if (absValue >= 1E4)
            {
                postfix = Privotec.UI.Theme.Languages.GetCurrentLanguageText("万");
                divisor = 1E4;
            }
            // An explicit format wins. Otherwise the decimals follow an Interval below 1, or
            // default to at most two places.
            if (string.IsNullOrEmpty(format)) format = Interval < 1 ? GetDecimalCount() :"0.##";
            return (columnValue / divisor).ToString(format) + postfix;
        }
    }
}
