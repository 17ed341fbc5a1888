/*
 * Holds one row of the A-share block table: the security, kept as data only, plus columns for
 * name, latest price and rise. The two prices start as NaN, so a row that no quote fills shows no
 * number.
 */
using System.ComponentModel;
using Privotec.Core;
using Privotec.Table.Core.Table.DataBase.Cells;

namespace PrefabComponent.Components.AigcAShareBlockTableMini
{
    /// <summary>
    /// One stock row of the A-share block table.
    /// </summary>
    public class AShareBlockStockRow
    {
        [DataOnly]
        public Security Security { get; set; }

        [DisplayName("名称")]
        public string Name { get; set; }

        [DisplayName("最新")]
        public double Latest { get; set; } = double.NaN;

        [DisplayName("涨幅%")]
        public double RisePercentage { get; set; } = double.NaN;
    }
}
