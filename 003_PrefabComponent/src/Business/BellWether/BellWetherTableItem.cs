using System.ComponentModel;
using Privotec.Core;
using Privotec.Table.Core.Table.DataBase.Cells;

namespace PrefabComponent.Business.BellWether;

/// <summary>
/// Row model for the auction alert table. Properties marked DisplayName become visible columns with
/// those headers, and DataOnly properties such as WarnValue, Foreground and Security are carried
/// with the row but not shown. A property added to the colour-and-security region must keep
/// DataOnly as well, as that region's header requires, or it would appear as a column.
/// </summary>
internal class BellWetherTableItem
{
    #region 表格列

    /// <summary>
    /// 代码
    /// </summary>
    [DisplayName("代码")]
    public string Code { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    [DisplayName("名称")]
    public string Name { get; set; }

    /// <summary>
    /// 异动类型
    /// </summary>
    [DisplayName("异动类型")]
    public string WarnType { get; set; }

    /// <summary>
    /// 异动值
    /// </summary>
    [DataOnly]
    public double WarnValue { get; set; }

    /// <summary>
    /// 匹配价
    /// </summary>
    [DisplayName("匹配价")]
    public double BidPrice { get; set; }

    /// <summary>
    /// 竞价涨幅
    /// </summary>
    [DisplayName("竞价涨幅")]
    public double BidZf { get; set; }

    /// <summary>
    /// 涨幅
    /// </summary>
    [DisplayName("涨幅")]
    public double RisePercent { get; set; }

    /// <summary>
    /// 竞价量
    /// </summary>
    [DisplayName("竞价量")]
    public double BidVolume { get; set; }

    /// <summary>
    /// 竞价金额
    /// </summary>
    [DisplayName("竞价金额")]
    public double BidAmount { get; set; }
    /// <summary>
    /// 昨日成交量
    /// </summary>
    [DisplayName("昨日成交量")]
    public double LastVolume { get; set; }

    /// <summary>
    /// 昨日成交额
    /// </summary>
    [DisplayName("昨日成交额")]
    public double LastAmount { get; set; }

    #endregion

    #region 必须设置为DataOnly

    /// <summary>
    ///  单元格颜色
    /// </summary>
    [DataOnly]
    public string Foreground { get; set; }
    /// <summary>
    /// 点击表格副标题使用的证券
    /// </summary>
    [DataOnly]
    public Security Security { get; set; }

    #endregion
}
