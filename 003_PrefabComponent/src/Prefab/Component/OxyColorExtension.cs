/*
 * Converts between WPF brushes and OxyPlot colours and formats numbers for display with
 * large-number units. Keyed ToOxyColor calls record each resulting colour's hash against its brush
 * key in one static map shared by all callers. ToSourceBrushOxyColor and ToSourceBrushKey read
 * that map back. ToSourceBrushOxyColor re-reads Theme.Brushes under the stored key, so it returns
 * that brush's current colour. Colours made without a key are not recorded.
 */
using Privotec.UI;
using OxyPlot;
using System.Collections.Generic;
using System.Windows.Media;
using static Privotec.UI.BrushKeys;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// 颜色笔刷解析逻辑
    /// </summary>
    public static class OxyColorExtension
    {
        /// <summary>
        /// Keyed by colour hash, so equal colours from different keys share one entry and the
        /// latest keyed conversion wins.
        /// </summary>
        private static Dictionary<int, string> OxyColorMap { get; } = new Dictionary<int, string>();
        public static OxyColor ToOxyColor(this SolidColorBrush solidBrush)
        {
            return OxyColor.FromArgb(solidBrush.Color.A, solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);
        }
        public static OxyColor ToOxyColor(this Brush brush, string cacheBrushKey = null)
        {
            // Any non-solid brush converts to Transparent and records nothing.
            if (brush is SolidColorBrush solidBrush)
            {
                var result = solidBrush.ToOxyColor();

                if (!string.IsNullOrEmpty(cacheBrushKey))
                {
                    OxyColorMap[result.GetHashCode()] = cacheBrushKey;
                }

                return result;
            }
            return OxyColors.Transparent;
        }

        public static OxyColor ToSourceBrushOxyColor(this OxyColor oxyColor)
        {
            // A colour never produced by a keyed conversion comes back unchanged.
            if (OxyColorMap.TryGetValue(oxyColor.GetHashCode(), out var resKey))
            {
                return Theme.Brushes[resKey].ToOxyColor(resKey);
            }
            return oxyColor;
        }
        public static string ToSourceBrushKey(this OxyColor oxyColor)
        {
            if (OxyColorMap.TryGetValue(oxyColor.GetHashCode(), out var resKey))
            {
                return resKey;
            }

            // Unknown colours report C2 rather than null.
            return C2;
        }

        public static Brush ToColorBrush(this OxyColor oxyColor)
        {
            var result = new SolidColorBrush(Color.FromArgb(oxyColor.A, oxyColor.R, oxyColor.G, oxyColor.B));
            // A frozen brush is read-only and can be used from threads other than the one that
            // created it.
            if (result.CanFreeze)
            {
                result.Freeze();
            }
            return result;
        }

        /// <summary>
        /// 格式化数字
        /// </summary>
        /// <param name="digits">小数位数</param>
        public static double FormatOutput(this double number, out string format, out string unit, int digits = 4)
        {
            // NaN and infinities pass through unchanged with general format and no unit.
            if (double.IsNaN(number) || double.IsInfinity(number))
            {
                format = "G";
                unit = "";
                return number;
            }
            if (number.Equals(0))
            {
                format = "F0";
                unit = "";
                return 0;
            }

            double dFM = number, dLF = System.Math.Abs(number);
            // Thresholds go from largest down: at least 1e12 divides by 1e12, at least 1e8 by 1e8,
            // at least 1e4 by 1e4. Unit text is localised through Theme.Languages.
            if (dLF / 10000.00 >= 100000000)
            {
                //首先造个特殊的现象:上万亿,只考虑个位数
                dFM = number / 10000.00 / 100000000;
                unit = Theme.Languages.GetCurrentLanguageText("万亿");
            }
            else if (dLF >= 100000000)
            {
                dFM = number / 100000000;//亿
                unit = Theme.Languages.GetCurrentLanguageText("亿");
            }
            else if (dLF >= 10000)
            {
                dFM = number / 10000;//万
                unit = Theme.Languages.GetCurrentLanguageText("万");
            }
            else
            {
                unit = "";
            }
            dLF = dFM;
            int iLF = 0;
            // Counts integer digits of the scaled value; for 12.3456 the loop runs twice, so iLF
            // is 2.
            while (System.Math.Abs(dLF) >= 1)
            {
                dLF /= 10;
                iLF++;
            }
            // Integer digits use up the digit budget: 4 digits minus 2 integer digits leaves 2
            // decimals, and never fewer than 0.
            digits = iLF <= digits ? digits - iLF : 0;
            // G drops trailing zeros, so the format narrows to the decimals actually present.
            // Example: 123456 scales to 12.3456, rounds to "12.35" and gives F2. A value like 12.5
            // gives F1.
            var temp = System.Math.Round(dFM, digits).ToString("G");
            var index = temp.IndexOf('.');
            if (index < 0)
            {
                digits = 0;
            }
            else
            {
                digits = System.Math.Min(temp.Length - (index + 1), digits);
            }
            format = $"F{digits}";
            // The scaled value is returned; the caller applies format and appends unit.
            return dFM;
        }

    }


}
