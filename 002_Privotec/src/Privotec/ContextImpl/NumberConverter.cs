/*
 * Scales numbers into display units by culture. GetSuitedUnit resolves the culture, with null
 * meaning the current UI language, picks a unit table from the culture name, and takes the largest
 * factor not above the absolute value. The ConvertToString methods divide by that factor, format
 * with the unit's culture and append its display name. The Chinese tables step by ten thousand,
 * the English one by a thousand.
 */
using Privotec.Context;
using Privotec.UI;
using static Privotec.UI.Theme;
using Privotec.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privotec.ContextImpl
{
    internal class NumberConverter : Singleton<NumberConverter>, INumberConverter
    {
        /// <summary>
        /// The table is sorted ascending by factor, which QueryUnit relies on. 1_0000_0000 is 1e8
        /// and 1_0000_0000_0000 is 1e12.
        /// </summary>
        SortedDictionary<double, string> unit_pair_chinese = new SortedDictionary<double, string>() {
            { 1,"" },
            {10_000,"万"},
            {1_0000_0000,"亿"},
            {1_0000_0000_0000,"万亿"}
        };

        SortedDictionary<double, string> unit_pair_chinese_tradtion = new SortedDictionary<double, string>() {
            { 1,"" },
            {10_000,"萬"},
            {1_0000_0000,"億"},
            {1_0000_0000_0000,"萬億"}
        };

        /// <summary>
        /// The steps are 1e3, 1e6, 1e9 and 1e12.
        /// </summary>
        SortedDictionary<double, string> unit_pair_english = new SortedDictionary<double, string>() {
            { 1,"" },
            {1000,"K"},
            {100_0000,"M"},
            {10_0000_0000,"B"},
            {1_0000_0000_0000,"T"}
        };

        private System.Globalization.CultureInfo GetCurrentCultureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                return new System.Globalization.CultureInfo(Languages.CurrentLanguage.GetDescription());
            }

            return cultureInfo;
        }

        public string ConvertToString(double value, System.Globalization.CultureInfo cultureInfo)
        {
            cultureInfo = GetCurrentCultureInfo(cultureInfo);

            var unit = GetSuitedUnit(value, cultureInfo);
            return ConvertToString(value, unit);
        }

        public string ConvertToString(double value, NumberUnit unit)
        {
            // For 123456 with the 万 unit, this divides by 10000 and prints 12.3456万.
            return (value / unit.Factor).ToString(unit.Culture) + unit.DisplayName;
        }

        public string ConvertToStringByDecimalPlace(double value, int decimalPlace, bool removeEndZero, NumberUnit unit)
        {
            if (!removeEndZero)
            {
                return (value / unit.Factor).ToString(string.Format("F{0}", decimalPlace), unit.Culture) + unit.DisplayName;
            }
            else
            {
                // Trailing zeros are dropped: 15000 with 万 and two places gives 1.5万, where the F2
                // branch gives 1.50万.
                var format = "0." + new string('#', decimalPlace);
                return (value / unit.Factor).ToString(format, unit.Culture) + unit.DisplayName;
            }
        }

        public string ConvertToStringBySignificantDigits(double value, int significantDigits, bool removeEndZero, NumberUnit unit)
        {
            // Zero is handled first because Log10 of 0 is negative infinity.
            if (value == 0) return ConvertToString(value, unit);
            // The value is truncated to the given digits: 123456 with 3 digits gives gap 5 - 3 + 1
            // = 3, step 1000 and result 123000. A negative value keeps its sign.
            var gap = (int)Math.Floor(Math.Log10(Math.Abs(value))) - significantDigits + 1;
            var unit2 = Math.Pow(10, gap);

            var newValue = Math.Floor(Math.Abs(value) / unit2) * unit2;
            if (value < 0) newValue = -1 * newValue;

            // A negative gap means the kept digits reach below the ones place. For example,
            // 0.012345 with 2 digits gives gap -3 and format 0.###, which prints 0.012.
            if (gap <= -1 && removeEndZero)
            {
                var format = "0." + new string('#', -1 * gap);
                return (newValue / unit.Factor).ToString(format, unit.Culture) + unit.DisplayName;
            }

            return (newValue / unit.Factor).ToString(unit.Culture) + unit.DisplayName;
        }

        public NumberUnit GetSuitedUnit(double value, System.Globalization.CultureInfo cultureInfo)
        {
            cultureInfo = GetCurrentCultureInfo(cultureInfo);

            var data = new NumberUnit()
            {
                Culture = cultureInfo
            };

            // Only these three names use Chinese units; every other culture falls to the English
            // table.
            var table = cultureInfo?.Name switch
            {
                "zh-CN" => unit_pair_chinese,
                "zh-TW" => unit_pair_chinese_tradtion,
                "zh-CHT" => unit_pair_chinese_tradtion,
                _ => unit_pair_english,
            };

            var pair = QueryUnit(value, table);
            data.Factor = pair.Key;
            data.DisplayName = pair.Value;

            return data;
        }

        public NumberUnit GetSuitedUnit(double minValue, double maxValue, System.Globalization.CultureInfo cultureInfo)
        {
            // The unit follows maxValue alone.
            return GetSuitedUnit(maxValue, cultureInfo);
        }

        private KeyValuePair<double, string> QueryUnit(double value, SortedDictionary<double, string> table)
        {
            double value_abs = Math.Abs(value);
            // Starting from factor 1 makes any absolute value below 1, including zero, use the
            // unit with an empty name.
            KeyValuePair<double, string> target = table.First();
            foreach (var pair in table)
            {
                // The loop stops at the first factor above the value, so exactly 1e8 in zh-CN
                // picks 亿. For NaN no comparison is true, so the loop never breaks and the largest
                // unit is taken.
                if (pair.Key > value_abs) break;

                target = pair;
            }

            return target;
        }
    }
}
