/*
 * Model for one entry of an inflow or outflow list, plus text derived from it. Weight sets a font
 * size, and DetailText builds a tooltip line from the change percent, the limit mark and the money
 * amount. FormatMoney is static, so the same compact money text can be made from any amount, not
 * only from an item's own value.
 */
using PrefabComponent.Base;
using System;

namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云数据项
    /// 只承载所在榜单里该股票的资金数据；流入/流出区分由所承载列表本身决定。
    /// </summary>
    public class MoneyFlowCloudItem : BaseModel
    {
        /// <summary>股票代码，如 "600519"</summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>股票名称</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>净资金流（元）。正值表示净流入、负值表示净流出。</summary>
        public double MoneyValue { get; set; }

        /// <summary>当日涨跌幅（%）</summary>
        public double Chg { get; set; }

        /// <summary>涨跌停标记："up"=涨停、"down"=跌停、其他/空=非涨跌停</summary>
        public string Limit { get; set; }

        /// <summary>所属行业/概念板块名</summary>
        public string Industry { get; set; }

        /// <summary>所属行业/概念板块排名</summary>
        public int IndustryRank { get; set; }

        /// <summary>权重：决定该股票在词云中的字号，值越大字号越大。</summary>
        public int Weight { get; set; } = 1;

        /// <summary>基础字号（px）：16 + Weight × 7</summary>
        public double BaseFont => 16 + Weight * 7;

        /// <summary>Hover 时 ToolTip 显示的详情文字，如 "+6.70% 涨停 · +1.8万"。</summary>
        public string DetailText
        {
            get
            {
                // Only the exact strings "up" and "down" add a mark. Null, empty or any other
                // value adds nothing.
                string limitMark = Limit == "up" ? " 涨停" : Limit == "down" ? " 跌停" : string.Empty;
                // A plus sign is added for zero and positive Chg, and negative values keep the
                // minus from ToString. Invariant culture keeps the decimal point a dot. For
                // example, Chg -2.5, Limit null and MoneyValue -500000 give "-2.50% · -50.0万".
                return (Chg >= 0 ? "+" : string.Empty) + Chg.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "%" + limitMark
                    + " · " + FormatMoney(MoneyValue);
            }
        }

        /// <summary>把净资金流（元）格式化为带符号的紧凑文字，如 "+1.8万"/"-3200.0万"/"+5.6亿"。</summary>
        public static string FormatMoney(double money)
        {
            double abs = Math.Abs(money);
            // The sign is taken before abs drops it. Zero counts as positive, so 0 formats as
            // "+0.0万".
            string sign = money >= 0 ? "+" : "-";
            // Amounts of 1e8 or more switch to the larger unit, so 250,000,000 gives "+2.5亿".
            // Anything smaller is shown in units of 1e4, so even 300 yields "+0.0万".
            if (abs >= 1e8)
            {
                return sign + (abs / 1e8).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "亿";
            }

            return sign + (abs / 1e4).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + "万";
        }
    }
}
