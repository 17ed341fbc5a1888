/*
 * Maps a nullable number to a rise, fall or zero color by its sign, as a theme brush key or as an
 * OxyColor looked up in Theme.Brushes. ToOxyColor and ToBrushKey run the same checks in the same
 * order, so for any input they choose the same key. They differ only in whether that key is
 * resolved to a color. The keys can be set after construction or through the three-argument
 * constructor.
 */
using OxyPlot;
using OxyPlot.Series;
using Privotec.UI;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// 颜色提供器
    /// </summary>
    public class PrivotecColorProvider
    {
        /// <summary>
        /// 上涨颜色
        /// </summary>
        public string ColorDataRise { get; set; } = Privotec.UI.BrushKeys.DataRise;
        /// <summary>
        /// 下跌颜色
        /// </summary>
        public string ColorDataFall { get; set; } = Privotec.UI.BrushKeys.DataFall;

        /// <summary>
        /// 零颜色
        /// </summary>
        public string ColorDataZero { get; set; } = Privotec.UI.BrushKeys.Gray9;

        /// <summary>
        /// 默认颜色
        /// </summary>
        public string ColorDataDefault { get; set; } = Privotec.UI.BrushKeys.Gray9;

        /// <summary>
        /// 默认情况下，走系统颜色，传IsDefaultColor=true强制设为默认颜色
        /// </summary>
        public bool IsDefaultColor
        {
            get; set;
        }

        /// <summary>
        /// oxy颜色
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public OxyColor ToOxyColor(double? value)
        {
            // The default key wins before the sign is checked: IsDefaultColor, null and NaN all
            // return ColorDataDefault. NaN compares false both ways, so without this check it
            // would fall into the zero branch.
            if(this.IsDefaultColor || !value.HasValue || double.IsNaN(value.Value))
            {
                return Privotec.UI.Theme.Brushes[ColorDataDefault].ToOxyColor();
            }

            // For example, 2.5 gives ColorDataRise, -0.1 gives ColorDataFall, and both 0 and -0.0
            // give ColorDataZero.
            if (value.Value > 0)
            {
                return Privotec.UI.Theme.Brushes[this.ColorDataRise].ToOxyColor();
            }
            else if (value.Value < 0)
            {
                return Privotec.UI.Theme.Brushes[this.ColorDataFall].ToOxyColor();
            }
            else
            {
                return Privotec.UI.Theme.Brushes[this.ColorDataZero].ToOxyColor();
            }
        }

        /// <summary>
        /// 添加ToBrush设定颜色
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string  ToBrushKey(double? value)
        {
            // Same order of checks as ToOxyColor, returning the key itself instead of looking it
            // up in Theme.Brushes.
            if (this.IsDefaultColor || !value.HasValue || double.IsNaN(value.Value))
            {
                return ColorDataDefault;
            }

            if (value.Value > 0)
            {
                return this.ColorDataRise ;
            }
            else if (value.Value < 0)
            {
                return this.ColorDataFall;
            }
            else
            {
                return this.ColorDataZero;
            }
        }

        public PrivotecColorProvider()
        {
        }

        /// <summary>
        /// A null or empty argument leaves that key at its initial value, so passing null for one
        /// key overrides only the others; ColorDataDefault cannot be set through this constructor.
        /// </summary>
        public PrivotecColorProvider(string dataRiseKey, string dataFallKey, string dataZeroKey)
        {
            if (!string.IsNullOrEmpty(dataRiseKey))
            {
                this.ColorDataRise = dataRiseKey;
            }
            if (!string.IsNullOrEmpty(dataFallKey))
            {
                this.ColorDataFall = dataFallKey;
            }
            if (!string.IsNullOrEmpty(dataZeroKey))
            {
                this.ColorDataZero = dataZeroKey;
            }
        }
    }
}
