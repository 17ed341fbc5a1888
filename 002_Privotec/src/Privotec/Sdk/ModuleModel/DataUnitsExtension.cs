/*
 * Scales numbers for display by choosing a unit step and its label. GetValueNumberSegmentation
 * picks a DataDigits step from the value. GetValueByNumberSegmentation divides the value by that
 * step's power of ten, and GetUintStringValue supplies the matching label.
 * NumberSegmentationThreeDigits selects the k/m/b scheme, and every other segmentation selects the
 * Wan/Yi scheme.
 */
using System;
using System.Collections.Generic;

namespace Privotec.Sdk.ModuleModel
{
    public static class DataUnitsExtension
    {

        public static string GetUintStringValue(NumberSegmentation seg, DataDigits digit)
        {
            return NumberSegmentation.NumberSegmentationThreeDigits == seg ? GetValueUnitThreeDigit(digit) : GetValueUnitFourDigit(digit);
        }

        /// <summary>
        /// Any digit other than None and Wan falls to the default and gets the Yi label, including
        /// Thousand, Million and Billion.
        /// </summary>
        public static string GetValueUnitFourDigit(DataDigits digit)
        {
            switch (digit)
            {
                case DataDigits.None: return "";
                case DataDigits.Wan: return FieldTextConverter.GetWan();
                default: return FieldTextConverter.GetYi();
            }
        }

        public static string GetValueUnitThreeDigit(DataDigits digit)
        {
            string result = "";
            // When the digit is not a key, such as Wan or YI, TryGetValue resets result to null,
            // so null rather than an empty string is returned.
            ConvertDataThreeDigit.TryGetValue(digit, out result);
            return result;
        }

        public static Dictionary<DataDigits, string> ConvertDataThreeDigit { get; } = new Dictionary<DataDigits, string>()
        {
            {DataDigits.None, "" }, {DataDigits.Thousand, "k" }, {DataDigits.Million, "m" }, {DataDigits.Billion, "b" }
        };

        public static DataDigits GetValueNumberSegmentation(double Value, NumberSegmentation digit)
        {
            return NumberSegmentation.NumberSegmentationThreeDigits == digit
                ? GetValuePowByThreeDigit(Value) : GetValuePowByFourDigit(Value);
        }

        /// <summary>
        /// Below 1000 is None, 1000 up to below 10^6 is Thousand, 10^6 up to below 10^10 is
        /// Million, and everything else is Billion. For example 2,500,000 gives Million, a negative
        /// value gives None, and NaN fails every comparison and ends in Billion.
        /// </summary>
        public static DataDigits GetValuePowByThreeDigit(double value)
        {
            if (value < 1000)
            {
                return DataDigits.None;
            }
            else if (value >= 1000 && value < Math.Pow(10, 6))
            {
                return DataDigits.Thousand;
            }
            else if (value >= Math.Pow(10, 6) && value < Math.Pow(10, 10))
            {
                return DataDigits.Million;
            }
            else
            {

                return DataDigits.Billion;
            }
        }
        
        /// <summary>
        /// Below 10^4 is None, 10^4 up to below 10^8 is Wan, and the rest is YI. For example 50,000
        /// gives Wan, and NaN also ends in YI.
        /// </summary>
        public static DataDigits GetValuePowByFourDigit(double value)
        {
            if (value < Math.Pow(10, 4))
            {
                return DataDigits.None;
            }
            else if (value >= Math.Pow(10, 4) && value < Math.Pow(10, 8))
            {
                return DataDigits.Wan;
            }
            else
            {

                return DataDigits.YI;
            }
        }

        /// <summary>
        /// Uses the enum's underlying integer as the power of ten. A member whose value is 4 turns
        /// 50,000 into 5, so the result depends on the numbers assigned to DataDigits members.
        /// </summary>
        public static double GetValueByNumberSegmentation(double value, DataDigits digit)
        {
            return value / Math.Pow(10, (int)digit);
        }
    }
}
