/*
 * Renders the cells of an abnormal-fluctuation stock table as styled text. Each provider overrides
 * GetCellContent and returns null when the cell value or row source is not the type it expects.
 * Otherwise it builds an IconTextComboMetaData from one or more text segments, using the column's
 * font size and, in all but the trigger-state provider, the column's text margin. Brush keys come
 * from the Privotec context: the self-stock manager or the color key converter. When the context
 * or service is missing, a fixed fallback key is used.
 */
using Privotec.Context;
using Privotec.Context.DisplayScheme;
using Privotec.Table.Core.ContentProviders;
using Privotec.Table.Core.Rendering.Cell;
using Privotec.Table.Core.Rendering.Engine.Cell;
using Privotec.Table.Core.ViewModels;
using Privotec.Table.Core.ViewModels.Data;
using Privotec.UI;
using MaybeAbnormalFluctuation.Models;
using PrefabComponent.Util;
using System;
using System.Linq;
using System.Windows;

namespace MaybeAbnormalFluctuation.ViewModels
{
    /// <summary>
    /// 涨幅异动 代码名称显示
    /// </summary>
    public class CodeNameContentProvider : TextContentProvider
    {
        public override Privotec.Table.Core.Rendering.Engine.ICellMetaData GetCellContent(CellData cellData, ColumnViewModel column, RowData sourceObject)
        {
            // Only string values are rendered; any other value type gives no content.
            if (cellData.Value is not string str)
                return null;
            var compoundData = new IconTextComboMetaData(true);
            compoundData.AddAttribute(CellProperties.Margin, column.CellTextMargin);

            var fontSize = column.CellFontSize;
            // The self-stock brush is used only when the manager exists, the row source is an
            // AbnormalFluctuationModel and that security is in the self-stock list; every other
            // case falls back to the ordinary name brush.
            var selfStockMgr = PrivotecContextHelper.PrivotecContext?.GetInterface<Privotec.Context.ISelfStockManager>();
            if (selfStockMgr != null && sourceObject?.SourceObject is AbnormalFluctuationModel security && selfStockMgr.Contains(security.ToSecurity()))
            {
                AddTextSegment(compoundData, str, BrushKeys.SelfSecurityName, fontSize, HorizontalAlignment.Left);
            }
            else
            {
                AddTextSegment(compoundData, str, BrushKeys.SecurityName, fontSize, HorizontalAlignment.Left);
            }
            return compoundData;
        }
    }

    public class TriggerConditionContentProvider : TextContentProvider
    {
        public override Privotec.Table.Core.Rendering.Engine.ICellMetaData GetCellContent(CellData cellData, ColumnViewModel column, RowData sourceObject)
        {
            if (cellData.Value is not double value)
                return null;
            var compoundData = new IconTextComboMetaData(true);
            compoundData.AddAttribute(CellProperties.Margin, column.CellTextMargin);

            var fontSize = column.CellFontSize;

            // The prefix, the colored value and the suffix are added in this order, so together
            // they read as one sentence around the value.
            AddTextSegment(compoundData, "收盘涨幅达到", "Brush.Gray8", fontSize, HorizontalAlignment.Left);
            // Two-decimal percentage, with an explicit plus sign for non-negative values: 0.0512
            // gives "+5.12%", -0.031 gives "-3.10%" and 0 gives "+0.00%".
            string valueAsText = value < 0 ? $"{value * 100:0.00}%" : $"+{value * 100:0.00}%";

            // The converter picks the color by comparing the value with zero; without a context or
            // converter, the rise brush is used whatever the sign.
            var brushKey = PrivotecContextHelper.PrivotecContext?.GetInterface<IColorKeyConverter>()?.GetCompareBaseBrush(value, 0) ?? "Brush.DataRise";
            AddTextSegment(compoundData, valueAsText, brushKey, fontSize, HorizontalAlignment.Left);

            AddTextSegment(compoundData, "将触发", "Brush.Gray8", fontSize, HorizontalAlignment.Left);
            return compoundData;
        }
    }

    /// <summary>
    /// 规则是否已触发
    /// </summary>
    public class IsRuleTriggeredContentProvider : TextContentProvider
    {
        public override Privotec.Table.Core.Rendering.Engine.ICellMetaData GetCellContent(CellData cellData, ColumnViewModel column, RowData sourceObject)
        {
            if (cellData.Value is not bool value)
                return null;

            // A single centered text cell with no margin attribute, unlike the other providers.
            var contetnt = new CellMetaData(CellRenderers.Text)
            {
                Value = value ? "已触发" : "未触发",
                HorizontalAlignment = HorizontalAlignment.Center
            };

            var brushKey = value ? "Brush.Red6" : "Brush.Gray9";
            var compoundData = new IconTextComboMetaData(true);
            var fontSize = column.CellFontSize;
            contetnt.AddAttribute(CellProperties.FontSize, fontSize);
            contetnt.AddAttribute(CellProperties.ForegroundKey, brushKey);
            // The cell is added directly rather than through AddTextSegment, so its font size and
            // brush are set above as attributes.
            compoundData.CellMetaDatas.Add(contetnt);
            return compoundData;
        }
    }

    /// <summary>
    /// 涨幅偏离值显示
    /// </summary>
    public class PriceChangeRatioDeviationContentProvider : TextContentProvider
    {
        public override Privotec.Table.Core.Rendering.Engine.ICellMetaData GetCellContent(CellData cellData, ColumnViewModel column, RowData sourceObject)
        {
            // The content comes from the row model rather than cellData.Value, so a null row or
            // any other source type gives null.
            if (sourceObject == null || sourceObject.SourceObject is not AbnormalFluctuationModel model)
            {
                return null;
            }

            var compoundData = new IconTextComboMetaData(true);
            compoundData.AddAttribute(CellProperties.Margin, column.CellTextMargin);

            var fontSize = column.CellFontSize;
            // DayDeviation supplies the day count in the label, e.g. 3 gives "3日偏离值:".
            AddTextSegment(compoundData, $"{model.DayDeviation}日偏离值:", "Brush.Gray8", fontSize, HorizontalAlignment.Left);

            // Unlike the rise column, there is no plus sign, and the DataRise brush is used for
            // any sign.
            var valueAsText = $"{model.RatioDeviation * 100:0.00}%";
            AddTextSegment(compoundData, valueAsText, "Brush.DataRise", fontSize, HorizontalAlignment.Left);

            return compoundData;
        }
    }

    public class RaiseContentProvider : TextContentProvider
    {
        public override Privotec.Table.Core.Rendering.Engine.ICellMetaData GetCellContent(CellData cellData, ColumnViewModel column, RowData sourceObject)
        {
            if (cellData.Value is not double value)
                return null;
            var compoundData = new IconTextComboMetaData(true) { HorizontalAlignment = HorizontalAlignment.Right };
            compoundData.AddAttribute(CellProperties.Margin, column.CellTextMargin);

            var fontSize = column.CellFontSize;
            // The fallback here is the neutral Gray8 brush, not the rise brush used for the
            // trigger condition.
            var brushKey = PrivotecContextHelper.PrivotecContext?.GetInterface<IColorKeyConverter>()?.GetCompareBaseBrush(value, 0) ?? "Brush.Gray8";
            var valueAsText = value < 0 ? $"{value * 100:0.00}%" : $"+{value * 100:0.00}%";
            AddTextSegment(compoundData, valueAsText, brushKey, fontSize, HorizontalAlignment.Right);
            return compoundData;
        }
    }
}
